/*
 * Shows the viewfinder and hides every object in Off at start. It also keeps the stage camera's
 * GyroCamera enabled only while this component is enabled.
 */
using UnityEngine;

public class CameraViewfinderMain : MonoBehaviour
{
	public GameObject Viewfinder;
	public GameObject[] Off;
	
	public Camera StageCamera;
	
	void Start ()
	{
		Viewfinder.SetActive(true);
		
		for(int i=0; i<Off.Length; i++){
			Off[i].SetActive(false);
		}
	}
	
    void OnEnable() {
		GyroCamera moveCam = StageCamera.GetComponent<GyroCamera>();
		moveCam.enabled = true;
	}
	
	void OnDisable() {
		GyroCamera moveCam = StageCamera.GetComponent<GyroCamera>();
		moveCam.enabled = false;
	}
}
