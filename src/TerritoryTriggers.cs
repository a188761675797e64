/*
 * On every collider entry, broadcasts EnteredTerritory with this trigger, the entering object and
 * obstacleType.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TerritoryTriggers : MonoBehaviour {
	
	public string obstacleType;
	
	void Awake() {
	}
	void OnTriggerEnter(Collider other)
	{
	  NUBroadcastMessenger<GameObject, GameObject, string>.Broadcast("EnteredTerritory",this.gameObject, other.gameObject,obstacleType);
	}
	
	void Update() {
	}
	void OnDestroy()
	{
	}
	
}
