using UnityEngine;

public class Deactivate : MonoBehaviour {
	
	public float duration = 5;
	
	private float timer;
	
	// Use this for initialization
	void Start () {
		timer = duration;
	}
	
	// Update is called once per frame
	void Update () {
		
		timer -= Time.deltaTime;

		if(timer < 0)
		{
			Debug.Log("Hit");
			// The script disables itself, so reactivating the object alone will not start another
			// countdown.
			gameObject.SetActive(false);
			timer = duration;
			this.enabled = false;
		}
	}
}
