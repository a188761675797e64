using UnityEngine;

public class RotateObject : MonoBehaviour {
	
	public float angle;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Spins in place around world Z at angle degrees per second.
		transform.RotateAround(transform.position, Vector3.forward, angle * Time.deltaTime);
	}
}
