/*
 * Plays "CameraStartToGames" on the assigned animator when a "ClickableObject" broadcast reports
 * "Clicked" for the object whose m_objectID is "StartButton"; the listener is added in Awake and
 * removed in OnDestroy.
 */
using UnityEngine;

public class MenuCameraController : MonoBehaviour {

	public Animator m_cameraAnimator;

	// Use this for initialization
	void Awake () {
		NUBroadcastMessenger<string,ClickableObject>.AddListener("ClickableObject",MsgHdl);
	}

	public void MsgHdl(string msg, ClickableObject co)
	{
		if(msg == "Clicked" && co.m_objectID =="StartButton")
		{
			m_cameraAnimator.Play("CameraStartToGames");
		}
	}

	void OnDestroy()
	{
		NUBroadcastMessenger<string,ClickableObject>.RemoveListener("ClickableObject",MsgHdl);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
