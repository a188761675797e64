/*
 * Sets the attached rigidbody's center of mass from the inspector value in Awake.
 */
using UnityEngine;

[System.Serializable]
public class RigidBodyProperties : MonoBehaviour {

    public Vector3 m_centerOfMass;

	void Awake() {
        this.rigidbody.centerOfMass = m_centerOfMass;
	}
}
