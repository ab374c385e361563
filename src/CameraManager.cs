/*
 * Keeps one registered RaceCamera active and moves the RCC_Camera pivot under it on every switch.
 * AddCamera depends on Start having set the static Instance and list, and switching runs only
 * while the static Target is set.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CameraManager : MonoBehaviour
{
    internal static CameraManager Instance;
    internal static Transform Target;
    private List<RaceCamera> list;
    private RaceCamera CurCam;
    private void Start()
    {
        Instance = this;
        list = new List<RaceCamera>();
    }
    internal static void AddCamera(RaceCamera cam)
    {
        // Duplicates are kept, and calling this before Start runs fails because Instance or the
        // list is still unset.
        Instance.list.Add(cam);
    }
    
    private void Update()
    {
        if (!Target)
            return;
        foreach (var cam in list)
        {
            if (cam != CurCam)
            {
                // Switches to each other camera whose Distance is less than the target's distance
                // from it, in registration order, so the last of them holds the view each frame.
                if (cam.Distance < Vector3.Distance(cam.transform.position, Target.position))
                {
                    // Deactivating the previous camera leaves only the new one enabled; CurCam is
                    // unset on the first switch.
                    if (CurCam)
                        CurCam.gameObject.SetActive(false);
                    CurCam = cam;
                    CurCam.gameObject.SetActive(true);

                    if (CurCam.Type == CameraType.MANAGED)
                    {
                        RCC_Camera.Instance.pivot.transform.SetParent(CurCam.transform);
                        // Zeroing local position and rotation snaps the pivot onto its new parent.
                        RCC_Camera.Instance.pivot.transform.localPosition = Vector3.zero;
                        RCC_Camera.Instance.pivot.transform.localRotation = Quaternion.identity;
                    }
                    else
                    {
                        // Non-MANAGED cameras put the pivot under the drone's camera position
                        // instead of the race camera itself.
                        RCC_Camera.Instance.pivot.transform.SetParent(DroneCamera.Instance.CameraPos);
                        RCC_Camera.Instance.pivot.transform.localPosition = Vector3.zero;
                        RCC_Camera.Instance.pivot.transform.localRotation = Quaternion.identity;
                    }
                }
            }
        }
    }
}
