/*
 * Moves a pet around a closed loop of sphere-collider waypoints, easing its rotation and position
 * toward the current target every frame. It learns of trigger entries through the EnteredWaypoint
 * broadcast, registered in Awake and removed in OnDestroy; when this pet enters its target
 * waypoint, the target advances to the next entry, wrapping to the first. When the entered
 * waypoint's dependency mount point holds a prop, the pet turns busy for five seconds and eases
 * toward that prop instead.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PetWayPointAI : MonoBehaviour
{
	private float startTime;
	private int m_iCurrentWaypointIndex;
    private Transform targetWaypointTransform;
	private Transform m_lookAtPropTransform;
	public List<SphereCollider> m_waypointList;
	public SphereCollider m_currentWaypoint;
	public SphereCollider m_targetWaypoint;
	public float m_fKeepAwayDistance = 5.0f;
    public float m_maxSpeed = 10.0f;
    public float m_StuckTimeAllowed = 1.0f;
    private float m_fStuckTimer;
	private Transform specialTarget;
	public Animator m_meshAnimator;
	/// <summary>
	/// While true, Update steers toward the prop in specialTarget rather than the waypoint;
	/// MakeUnBusy clears it.
	/// </summary>
	private bool busy;
	public String m_locomoationAnimationName;
	
    // Use this for initialization
    void Awake()
    {
		NUBroadcastMessenger<GameObject, GameObject, string>.AddListener("EnteredWaypoint", new Callback<GameObject, GameObject, string>(EnteredWaypoint));
        m_iCurrentWaypointIndex = 0;
        if(m_waypointList.Count > 0)
	    {
			// A null first entry leaves targetWaypointTransform null, and Update then does nothing
			// each frame.
			if(m_waypointList[m_iCurrentWaypointIndex]!=null)
			{
               targetWaypointTransform=m_waypointList[m_iCurrentWaypointIndex].transform;
			}
           m_iCurrentWaypointIndex =  0;
		}
		
		if(m_meshAnimator==null)
		{
        	m_meshAnimator=gameObject.GetComponent<Animator>();
			if(m_meshAnimator==null)
				m_meshAnimator=gameObject.GetComponentInChildren<Animator>();
		}
        m_fStuckTimer = m_StuckTimeAllowed;
		startTime=Time.time;
		busy=false;
		Debug.Log("Playing to Waypoint:"+m_locomoationAnimationName);
		if(m_waypointList.Count>0 && m_waypointList[0]!=null)
		{
			m_meshAnimator.CrossFade(m_locomoationAnimationName,0.1f,0);
		}
	}
	/// <summary>
	/// Invoked five seconds after a prop interaction; resetting startTime restarts the easing ramp
	/// toward the waypoint from zero.
	/// </summary>
	void MakeUnBusy()
	{
		busy=false;
		startTime=Time.time;
		m_meshAnimator.CrossFade(m_locomoationAnimationName,0.1f,0);
	}
	
    /// <summary>
    /// Runs for every pet on each broadcast, so both branches first check that this pet is the
    /// object that entered.
    /// </summary>
    void EnteredWaypoint(GameObject waypointGO, GameObject driverGO, string type)
    {
        SphereCollider waypointCollider = waypointGO.GetComponent<SphereCollider>();
		// Every pet hears every driver; only the pet that drove in reacts to the prop. The waypoint
		// object must carry WaypointTriggers.
		PropMountPoint mountPoint = waypointGO.GetComponent<WaypointTriggers>().m_dependancyMountPoint;
		if(driverGO == this.gameObject && mountPoint!=null && mountPoint.m_propGO!=null)
		{
			string animatName = m_locomoationAnimationName;
			if(animatName!=null)
			{
			    m_meshAnimator.Play(animatName);
				busy=true;
				Invoke("MakeUnBusy",5); 
				startTime=Time.time;
				m_lookAtPropTransform=mountPoint.m_propGO.transform;
				specialTarget=mountPoint.m_propGO.transform;
			}
		}
		
        if (driverGO == this.gameObject)
        {
            //check if trigger is current travel target
            if(waypointCollider != m_targetWaypoint)
                return;
            // Only reached when the entered collider is m_targetWaypoint, so that field must be
            // assigned for the pet to ever advance.
            startTime = Time.time;
            int nextWaypointIndex = m_iCurrentWaypointIndex + 1;

            // Wraps the loop: with three waypoints, index 2 gives next 3, which exceeds 2, so the
            // target returns to index 0.
            if (nextWaypointIndex > m_waypointList.Count - 1)
            {
                nextWaypointIndex = 0;
            }
            m_currentWaypoint = m_waypointList[m_iCurrentWaypointIndex];
            m_targetWaypoint = m_waypointList[nextWaypointIndex];
            m_iCurrentWaypointIndex = nextWaypointIndex;
            targetWaypointTransform = m_targetWaypoint.gameObject.transform;
        }
    }

    /// <summary>
    /// Calculates a random point on a plane.
    /// </summary>
    /// <returns>The random point.</returns>
    /// <param name="position">Position of center of plane.</param>
    /// <param name="normal">Normal of the plane.</param> 
    /// <param name="radius">Radius.</param>
    Vector3 RandomPointOnPlane(Vector3 position, Vector3 normal, float radius)
    {
        Vector3 point;
        do
        {
            point = Vector3.Cross(UnityEngine.Random.insideUnitSphere, normal);
        }
        while (point == Vector3.zero);

        point.Normalize();
        point *= radius;
        point += position;

        return point;
    }
	void OnDestroy()
	{
		NUBroadcastMessenger<GameObject, GameObject, string>.RemoveListener("EnteredWaypoint", new Callback<GameObject, GameObject, string>(EnteredWaypoint));
	}


    // Update is called once per frame
    void Update()
    {
    
       
        // Easing factor grows with time since the last waypoint or reset: 1 second gives 0.01 per
        // frame, 50 seconds gives 0.5, and from 100 seconds on the Lerp calls clamp it to 1 and
        // snap.
        float timeDif = (Time.time - startTime) / 100f;
		if(targetWaypointTransform==null)
	    	return;
	    
		if(busy)
		{
			Vector3 relativePos = m_lookAtPropTransform.position - transform.position;
	        Quaternion rotation = Quaternion.LookRotation(relativePos);
	        
	        gameObject.transform.rotation = Quaternion.Lerp(
	                transform.rotation,
	                rotation,
	                timeDif);
			transform.position = Vector3.Lerp(transform.position, specialTarget.position, timeDif);
	        return;
		}
        Vector3 relativePos1 = targetWaypointTransform.position - transform.position;
        Quaternion rotation1 = Quaternion.LookRotation(relativePos1);
        
        gameObject.transform.rotation = Quaternion.Lerp(
                transform.rotation,
                rotation1,
                timeDif);
        transform.position = Vector3.Slerp(transform.position, targetWaypointTransform.position, timeDif);
    }


}
