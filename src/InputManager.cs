using UnityEngine;

/// <summary>
/// Has no behaviour beyond the empty Unity callbacks.
/// </summary>
public class InputManager : MonoBehaviour
{
public InputManager ()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	void Update()
	{
		
	}
}
