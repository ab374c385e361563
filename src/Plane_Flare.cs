using UnityEngine;

public class Plane_Flare : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Looks up Points_Sound by name every frame; if it is missing, Find returns null and this
		// throws.
		transform.LookAt(GameObject.Find("Points_Sound").transform);
	}
}
