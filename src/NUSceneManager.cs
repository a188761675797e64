/*
 * A persistent singleton that loads scenes by trigger name, received through the "LoadScene"
 * broadcast, and maps each trigger to a scene file through the nodes table. It tracks the current
 * and previous trigger names, and on its first Update it starts loading GameLaunchScene
 * asynchronously.
 */
using UnityEngine;
using System;
using System.Collections;

public class NUSceneManager : NUSingletonMonoBehaviour<NUSceneManager>
{
	[Serializable]
	public class NUSceneNode
	{
		public string id;
		public string loadTrigger;
		public string sceneFileRef;
		public string[] assetLoadingList;
	}
	

	public 	NUSceneNode[] 	nodes;
	public Transform[]	destroyOnLoad;
	private bool gameStarted	= false;
	
	int selection = -1;

	public string CurScene;
	public string PrevScene;

	IEnumerator WaitUntilObjectDestroyed( UnityEngine.Object o )
	{
		while (o)
		{
			yield return new WaitForFixedUpdate();
		}
	}
	
	void ChangeControls()
	{
		Application.LoadLevel( nodes[selection].sceneFileRef );
		
		if( nodes[selection].assetLoadingList != null )
		{
	
		}
	}
	
	IEnumerator Start()
	{
		NUBroadcastMessenger<string>.AddListener( "LoadScene"		, LoadScene );
		
		// CurScene stores trigger names, so starting it at GameLaunchScene means a
		// "GameLaunchScene" trigger is ignored until another scene has loaded.
		CurScene = "GameLaunchScene";
		PrevScene = "None";
		
		DontDestroyOnLoad(gameObject);
		yield return null;
	}
	
	void LoadScene( string trigger ){
		if(PrevScene == null){
			PrevScene = "None";
		}
		for(int i =0; i< nodes.Length; i ++){
			// Only the first node whose trigger matches is loaded, and repeating the current
			// trigger does nothing.
			if(nodes[i].loadTrigger == trigger && trigger != CurScene ){
				UnityEngine.Debug.Log ("LOADING LEVEL TRIG:"+trigger + " CUR:" + CurScene + " PREV: " + PrevScene );
				PrevScene = string.Copy ( CurScene );
				CurScene = trigger;
				Application.LoadLevel( nodes[i].sceneFileRef );
				break;
			}
		}
	}
	
	void Update()
	{
		if(!gameStarted ){
			Application.LoadLevelAsync("GameLaunchScene");
			gameStarted = true;
		}
	}
}
