/*
 * Pushes a Player-tagged rigidbody along that body's own axes when something collides with this
 * object. It also keeps a timer that runs only outside editor mode and is zeroed whenever the
 * "ResetPhysicsObjects" broadcast fires.
 */
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
public class ApplyForceOnCollision : MonoBehaviour 
{
    public Vector3 m_applyForce;
    public bool m_playOnTrigger;
    public bool m_playOnBodyCollision = true;
    public float m_applyOverTime;

    private float applyTimer;
    private float m_initialFreezeTimer;

    void Awake()
    {
        NUBroadcastMessenger.AddListener("ResetPhysicsObjects", ResetFreezeTimer);
        applyTimer = 0.0f;
    }

    void OnCollisionEnter(Collision collision)
    {
        Debug.Log("HILL ENTERED");
        
        // The rigidbody is looked up from the collided object upward through its parents, so a hit
        // on a child collider still reaches the body above it.
        Rigidbody rigidbody = collision.gameObject.GetComponentInParent<Rigidbody>();
        if (rigidbody.gameObject.tag == "Player")
        {
            // Each component of m_applyForce is applied along the body's own axis: z on forward, y
            // on up, x on right. Acceleration mode ignores mass, so (0, 5, 10) adds 10 forward and
            // 5 up to any player body.
            rigidbody.AddForce(rigidbody.transform.forward * m_applyForce.z, ForceMode.Acceleration);
            rigidbody.AddForce(rigidbody.transform.up * m_applyForce.y, ForceMode.Acceleration);
            rigidbody.AddForce(rigidbody.transform.right * m_applyForce.x, ForceMode.Acceleration);
            Debug.Log("FORCE APPLIED");
        }
        foreach (ContactPoint contact in collision.contacts)
        {
            Debug.DrawRay(contact.point, contact.normal, Color.white);
        }
    }

    void ResetFreezeTimer()
    {
        m_initialFreezeTimer = 0.0f;
    }

    void OnTriggerEnter(Collider other)
    {
        if(m_playOnTrigger)
        {
        }
    }

    void Update()
    {
        if (true != NUSingleton<GlobalDataStore>.Instance.m_EditorMode)
        {
            // The timer counts up only while the global store is not in editor mode.
            m_initialFreezeTimer += Time.deltaTime;
        }
    }

    void OnDestroy()
    {
        // Removes the listener that Awake registered, so the messenger no longer calls into a
        // destroyed object.
        NUBroadcastMessenger.RemoveListener("ResetPhysicsObjects", ResetFreezeTimer);
    }
}
