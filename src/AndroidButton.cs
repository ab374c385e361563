/*
 * Presses a Button from the keyboard: when the configured key (Escape by default) goes down, the
 * button's click fires, unless its platform flags removed the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class AndroidButton : MonoBehaviour {
    public bool AndroidOnly;
    public bool IPhoneOnly;
    public bool PCOnly;
    public KeyCode key = KeyCode.Escape;

    private Button btn;

    private void Start() {
        if (IPhoneOnly) {
            Destroy(gameObject);
            return;
        }

        if (Application.isMobilePlatform && PCOnly) {
            Destroy(gameObject);
            return;
        }


        btn = GetComponent<Button>();
        // Without a Button only this component goes, so Update never calls into a missing btn.
        if (!btn) Destroy(this);
    }

    private void Update() {
        if (Input.GetKeyDown(key)) {
            btn.onClick.Invoke();
        }
    }
}
