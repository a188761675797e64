/*
 * Root object kept across scene loads; its Awake initializes the global data store, then reloads
 * placed items from disk.
 */
using UnityEngine;


public class RootGameController : MonoBehaviour
{
	public RootGameController ()
	{
	}
	
	
	
	void Awake ()
	{
		
		DontDestroyOnLoad (this.gameObject);
        NUSingleton<GlobalDataStore>.Instance.Initialize();
        NUSingleton<EditorLevelInventory>.Instance.LoadPersistentItems();

	}
	
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
}
