/*
 * Listens for clicked objects. For a level button, it plays the UseCharm animation and loads the
 * scene named by the button's data 0.8 s later.
 */
using UnityEngine;

public class GameMenuController : MonoBehaviour 
{
	public string m_gameName;

    public Animator GameSelectObjectAnimator;
    public Animator LevelMenuObjectAnimator;
    ClickableObject lastClickedObject;
    void Awake()
    {
        NUBroadcastMessenger<string, ClickableObject>.AddListener("ClickableObject", MsgHdl);
    }

    public void MsgHdl(string msg, ClickableObject co)
    {
        if (msg == "Clicked")
        {
            if (co.m_objectID == m_gameName)
            {

            }
            else if (co.m_objectID == "LevelButton")
            {
                co.gameObject.GetComponent<Animator>().Play("UseCharm");               
                Invoke("LoadLevelDelayed", .8f);
                // Kept for the delayed load. A second level click within 0.8 s replaces it, so
                // both pending loads open the last level clicked.
                lastClickedObject = co;
            }
           



        }
    }

    void LoadLevelDelayed()
    {
        // The level button's m_data is used as the scene name to load.
        Application.LoadLevel(lastClickedObject.m_data);
    }
    void OnDestroy()
    {
        NUBroadcastMessenger<string, ClickableObject>.RemoveListener("ClickableObject", MsgHdl);
    }
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
