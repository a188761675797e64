/*
 * Holds one menu slot: the charm object it shows, its neighbouring slots, and whether it is the
 * anchor.
 */
using UnityEngine;

public class ChainLinkObject : MonoBehaviour {

	// Member Vars
	public GameObject m_linkObject;
	public ChainLinkObject m_next_clo;
	public ChainLinkObject m_prev_clo;
	public bool isAnchor;
	// Methods
	private void Awake() {
		
	}
	private void Update() {
		
	}
	void OnDestroy() {

	}
	
}
