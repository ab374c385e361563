/*
 * Keeps one persistent gamepad pointer that follows the UI element currently selected in the
 * EventSystem. Start keeps the first instance, clones the scene's Pointer as a template copy and
 * hides both. Each frame, while a gamepad is connected, the copy is parented to the selected
 * object and centred on it, or hidden and returned under this object when nothing is selected.
 * Hide and Show toggle both the pointer and this component, so Update stops while hidden.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PointFocus : MonoBehaviour
{
    static internal PointFocus Instance;
    public RectTransform Pointer;
    private GameObject pref;
    /// <summary>
    /// Hide and Show need Start to have set Instance first.
    /// </summary>
    static internal void Hide()
    {
        Instance.Pointer.gameObject.SetActive(false);
        Instance.enabled = false;
    }
    static internal void Show()
    {
        Instance.Pointer.gameObject.SetActive(true);
        Instance.enabled = true;
    }
    // Start is called before the first frame update
    void Start()
    {
        // A second copy, for example from reloading the scene, destroys itself so only the first
        // stays.
        if (Instance)
        {
            DestroyImmediate(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        pref = Pointer.gameObject;
        // The scene's Pointer becomes the template, and the live pointer is a clone parented under
        // this persistent object.
        GameObject obj = Instantiate(pref, transform);
        Pointer = obj.transform as RectTransform;
        Pointer.gameObject.SetActive(false);
     
        pref.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (!GamePadService.GamePadConnected)
            return;

        // The pointer may be destroyed along with a selected object it was parented to, so a new
        // one is cloned from the template.
        if (!Pointer)
        {
            GameObject obj = Instantiate(pref, transform);
            Pointer = obj.transform as RectTransform;
            Pointer.gameObject.SetActive(false);
        }

        if (EventSystem.current)
        {
                Pointer.gameObject.SetActive(EventSystem.current.currentSelectedGameObject);
            if (EventSystem.current.currentSelectedGameObject)
            {
                Pointer.SetParent(EventSystem.current.currentSelectedGameObject.transform);
                Pointer.localPosition = Vector3.zero;
                // The inverse scale cancels the parent's scale, so a button scaled 2 gives the
                // pointer 0.5 and its size stays the same.
                Pointer.localScale = new Vector3(1 / EventSystem.current.currentSelectedGameObject.transform.localScale.x,1/ EventSystem.current.currentSelectedGameObject.transform.localScale.y,1/ EventSystem.current.currentSelectedGameObject.transform.localScale.z);
            }
            else
            {
                Pointer.gameObject.SetActive(false);
                Pointer.SetParent(transform);
            }
        }
        else
        {
            Pointer.gameObject.SetActive(false);
            Pointer.SetParent(transform);
        }

    }
}
