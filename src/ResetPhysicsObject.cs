/*
 * Remembers an object's local position, rotation and scale and restores them when
 * ResetPhysicsObjects is broadcast, clearing rigidbody velocities first. The remembered transform
 * is taken in Awake and again whenever a PhysicsObjectAction reports this object as Added or
 * Moved. Objects carrying EditablePhysicsObject shake around that transform while the global
 * editor delete mode is on.
 */
using UnityEngine;

[System.Serializable]
public class ResetPhysicsObject : MonoBehaviour {

    public Vector3 originalPositions;
    public Quaternion originalRotation;
    public Vector3 originalScale;
    public bool m_IsEditable;

	void Awake() 
    {
        NUBroadcastMessenger.AddListener("ResetPhysicsObjects", new Callback(ResetTransformToOriginal));
        NUBroadcastMessenger<string, GameObject>.AddListener("PhysicsObjectAction", new Callback<string, GameObject>(PhysicsObjectAction));
        SetOriginTransform();
        if (this.gameObject.GetComponent<EditablePhysicsObject>() != null)
            m_IsEditable = true;
	}
    void PhysicsObjectAction(string action, GameObject go)
    {
        // Every listener gets every action, so other objects' actions are ignored.
        if (go != this.gameObject)
            return;
        if (action == "Added")
            SetOriginTransform();
        else if (action == "Moved")
            SetOriginTransform();
    }
	void SetOriginTransform () 
    {
        originalPositions = this.gameObject.transform.localPosition;
        originalRotation = this.gameObject.transform.localRotation;
        originalScale = this.gameObject.transform.localScale;
	}
    void Update()
    {
        if (NUSingleton<GlobalDataStore>.Instance.m_EditorDeleteMode && m_IsEditable)
        {
            // Offsets come from the stored position each frame, so the shake stays within 0.25 on
            // x and z and never drifts; y is held.
            this.gameObject.transform.localPosition = new Vector3(originalPositions.x + Random.Range(-.25f, .25f), originalPositions.y, originalPositions.z + Random.Range(-.25f, .25f));
        }
    }
    void ResetTransformToOriginal()
    {
        Rigidbody rb = this.gameObject.GetComponent<Rigidbody>();
        // Objects without a Rigidbody are left untouched by a reset.
        if (rb != null)
        {
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
            this.gameObject.transform.localPosition = originalPositions;
            this.gameObject.transform.localRotation = originalRotation;
            this.gameObject.transform.localScale = originalScale;
        }
    }
    void OnDestroy()
    {
        NUBroadcastMessenger.RemoveListener("ResetPhysicsObjects", new Callback(ResetTransformToOriginal));
        NUBroadcastMessenger<string, GameObject>.RemoveListener("PhysicsObjectAction", new Callback<string, GameObject>(PhysicsObjectAction));
    }
        
}
