/*
 * Records the parent's starting pose. After a child renderer leaves all cameras' view, it waits 20
 * seconds and moves the parent back with zero velocity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConusVis : MonoBehaviour
{
    private GameObject pos;
    internal Transform parent;
    private bool backOn = false;
    void Start()
    {
        pos = new GameObject();
        pos.transform.position = parent.position;
        pos.transform.rotation = parent.rotation;
    }
    public void OnBecameInvisible()
    {
        // Coroutines cannot start on an inactive object.
        if (!gameObject.activeInHierarchy) return;
        StartCoroutine(BackPlace());
    }
    IEnumerator BackPlace()
    {
        // Keeps this component from queuing a second restore while one waits.
        if (backOn) yield break;
        backOn = true;
        yield return new WaitForSeconds(20);
        parent.position = pos.transform.position;
        parent.rotation = pos.transform.rotation;
        parent.GetComponent<Rigidbody>().velocity = Vector3.zero;
        backOn = false;
    }
}
