/*
 * Shrinks each axis of the starting local scale by PingPong(0.5·time, Scale), so with Scale 0.25
 * the object dips 0.25 below NewScale at 0.5 seconds and is back to full size at 1 second.
 */
using UnityEngine;

public class Pulse : MonoBehaviour {
	
	private Vector3 newScale;
	private float scale = 0.25f;
	public float Scale
	{
		get{ return scale; }
		
		set{ scale = value; }
	}
	
	public Vector3 NewScale
	{
		get{ return newScale; }
		
		set{ newScale = value; }
	}
	
	void Awake()
	{
		newScale = transform.localScale;
	}
	// Update is called once per frame
	void Update () {
		
			transform.localScale = new Vector3 (newScale.x - Mathf.PingPong(0.5f*Time.time, scale),
				newScale.y - Mathf.PingPong(0.5f*Time.time, scale), 
				newScale.z - Mathf.PingPong(0.5f*Time.time, scale)) ;
	}
}
