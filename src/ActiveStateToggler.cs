using UnityEngine;

// Simple button that toggles its own gameobject active state back and forth. 
// *****************************
// IMPORTANT: For correct toggling, monobehaviour that registered this function is assumed active. If not, 
//			  the state will not be toggled. Activate object from editor to toggle properly. 
public class ActiveStateToggler : MonoBehaviour
{
	/// <summary>
	/// Called on an inactive object this still activates it, but an inactive button cannot be
	/// clicked to call it.
	/// </summary>
	public void ToggleActive()
	{
        gameObject.SetActive(!gameObject.activeSelf);
	}
}
