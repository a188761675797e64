using UnityEngine;

[System.Serializable ()]
public class ObstacleTriggers : MonoBehaviour {

	public string obstacleType;

	// Use this for initialization
	void Awake () {
	
	}

	/// <summary>
	/// Reports whatever enters this trigger, tagged with obstacleType, and does no filtering of its
	/// own.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		NUBroadcastMessenger<GameObject,string>.Broadcast("EnteredObstacle",other.gameObject, obstacleType);
	}
	// Update is called once per frame
	void Update () {

	}

	void OnDestroy()
	{

	}
}
