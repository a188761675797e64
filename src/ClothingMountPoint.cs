/*
 * Inspector data for a clothing attach point: its controller, character, type, primary socket,
 * whether it is taken, and which sockets it replaces.
 */
using UnityEngine;

public class ClothingMountPoint : MonoBehaviour {

	public GameObject m_clothingController;
	public string character;
	public string type;
	public string m_primarySocket;
	public bool m_isTaken;

	public bool m_replacesHatSocket;
	public bool m_replacesHairSocket;
	public bool m_replacesChestSocket;
	public bool m_replacesDressSocket;
	public bool m_replacesLeftArmSocket;
	public bool m_replacesRightArmSocket;
	public bool m_replacesPantsSocket;
	public bool m_replacesLeftLegSocket;
	public bool m_replacesRightLegSocket;
	
	private void Awake() {
	}
	
	private void Start() {
	}
	
}
