/*
 * Sets the child Animator's "Idle" flag at start, unless a PetWayPointAI is present and already
 * has a target waypoint.
 */
using UnityEngine;

public class SevenBehavior : MonoBehaviour {

	Animator sevenAnim;
	PetWayPointAI petPoints;
	
	void Awake () {
		sevenAnim = transform.GetComponentInChildren<Animator>();
		if(GetComponent<PetWayPointAI>()) {
			petPoints = GetComponent<PetWayPointAI>();
		}
	}
	void Start () {
		if(petPoints != null) {
			if(petPoints.m_targetWaypoint == null) {
				sevenAnim.SetBool("Idle", true);
			}
		} else {
			sevenAnim.SetBool("Idle", true);
		}
	}
}
