/*
 * Waypoint trigger broadcasting EnteredWaypoint with itself, the entering object and obstacleType;
 * listeners read m_dependancyMountPoint to find a prop to approach.
 */
using System;
using UnityEngine;

[System.Serializable]
public class WaypointTriggers : MonoBehaviour {
    public string obstacleType;
    public string interactionAction;
    public float hangOutTime;
    public float travelTime;
    public PropMountPoint m_dependancyMountPoint;
    public Collider m_dependancyCollider;
    void Awake() { }
    void OnTriggerEnter(Collider other)
    {
        NUBroadcastMessenger<GameObject, GameObject, string>.Broadcast("EnteredWaypoint", this.gameObject, other.gameObject, obstacleType);
    }
    void Update() { }
    void OnDestroy() { }

}
