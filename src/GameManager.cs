using UnityEngine;

/// <summary>
/// Has no behaviour beyond the empty Unity callbacks.
/// </summary>
public class GameManager : MonoBehaviour {
    public GameManager () { }


    // Use this for initialization
    void Start () { 
    }
	
	// Update is called once per frame
	void Update () {
	}



}
