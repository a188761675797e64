using UnityEngine;

public class InputSettings : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Input.multiTouchEnabled = false;
	
	}
	
	// Update is called once per frame
	void Update () {
		// Escape is the Android back button, so on Android it quits the app.
		if(Input.GetKey(KeyCode.Escape) && Application.platform == RuntimePlatform.Android)
		{
			Application.Quit();
		}
	}
}
