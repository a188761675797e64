using UnityEngine;

/// <summary>
/// Icon that broadcasts "ClickableObject" with "Clicked" and itself when Clicked is called, and
/// m_broadcastMessage, when set, as a "TutorialEvent" with its game object.
/// </summary>
public class ClickableObject : MonoBehaviour {

	// Member Vars
	public Texture iconTexture;
	public string m_objectID;
	public string m_broadcastMessage;
	public string m_data;
	// Methods
	private void Awake() {
		if (iconTexture != null) {
		   // The icon goes on the second material slot, so the mesh needs at least two materials
		   // when a texture is set.
		   gameObject.GetComponent<MeshRenderer>().materials[1].SetTexture("_MainTex",iconTexture);
		}
	}
	public void MsgHdl(string msg) {
	}
	public void Clicked() {
		NUBroadcastMessenger<string, ClickableObject>.Broadcast ("ClickableObject", "Clicked",this);
		if (!string.IsNullOrEmpty(m_broadcastMessage)) {
			NUBroadcastMessenger<string, GameObject>.Broadcast("TutorialEvent", m_broadcastMessage, gameObject, MessengerMode.DONT_REQUIRE_LISTENER);
		}
		Debug.Log ("ClickableObject CLICKED!");
	}
	void OnDestroy() {

	}
	private void Update() {
		
	}
}
