/*
 * Plays Crash and knocks this rigidbody up and away when a layer 8 object hits it; Start gives
 * each child renderer a ConusVis linked back here.
 */
using UnityEngine;

public class ConusBlocker : MonoBehaviour
{
    private Rigidbody rb;
    public float BampMaxSpeed = 5;
    public PlaySound Crash;
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        var rs = GetComponentsInChildren<Renderer>();
        foreach (var r in rs)
        {
            var vis = r.gameObject.AddComponent<ConusVis>();
            vis.parent = transform;
        }
    }
    public void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer != 8) return;

        Crash.Play();
        var force = collision.contacts[0].normal;
        force.y = 1;
        // Impulse 1.5 scales the force by 3; impulse 4 gives 8, capped at BampMaxSpeed 5.
        force *= Mathf.Min(collision.impulse.magnitude * 2, BampMaxSpeed);
        rb.AddForce(force, ForceMode.Impulse);
    }
}
