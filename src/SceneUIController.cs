/*
 * Switches between the game and camera UI on UIMode broadcasts; other states change nothing, nor
 * does any state while GameUI is unassigned.
 */
using System;
using UnityEngine;



public class SceneUIController : MonoBehaviour
{
public GameObject GameUI;
	public GameObject CameraUI;
	
	
	void Awake()
	{
		NUBroadcastMessenger<string>.AddListener("UIMode", new Callback<string>(ChageUIMode));
	}
	
	public void ChageUIMode(String state)
	{
		if(GameUI!=null)
		{
			if(state=="GameUI")
			{
				GameUI.SetActive(true);
				CameraUI.SetActive(false);
			}
			else if(state=="CameraUI")
			{
				GameUI.SetActive(false);
				CameraUI.SetActive(true);
			}
			
		}
		
	}
	void OnDestroy()
	{
		NUBroadcastMessenger<string>.RemoveListener("UIMode", new Callback<string>(ChageUIMode));
	}
}
