/*
 * Caches the length of roomObjects in Awake and exposes it as Size.
 */
using UnityEngine;

public class RoomObjects : MonoBehaviour {
	
	public GameObject[] roomObjects;
	
	private int size;
	void Awake()
	{
		size = roomObjects.Length;
	}
	
	public int Size
	{
		get{ return size; }
	}
}
