/*
 * Awake finds the PoofSpawn child and loads the poof prefab that matches character; SpawnParticle
 * instantiates that prefab at the child's position.
 */
using UnityEngine;

public class PoofChange : MonoBehaviour {
	
	private GameObject spawn; 
	
	private GameObject particle;
	
	public Characters character;
	// Use this for initialization
	void Start () {
		
	}
	
	void Awake () {
		
		spawn = transform.FindChild("PoofSpawn").gameObject;
		
		if(character == Characters.HAZEL)
		particle = Resources.Load("Particles/HazelPoofChange") as GameObject;
		
		if(character == Characters.POSIE)
		particle = Resources.Load("Particles/PosiePoofChange") as GameObject;	 
				
		// A character other than these three leaves particle unset, so SpawnParticle then has no
		// prefab to instantiate.
		if(character == Characters.LAVENDER)
		particle = Resources.Load("Particles/LavenderPoofChange") as GameObject;		
	}
	
	public void SpawnParticle()
	{
		Instantiate (particle, spawn.transform.position, Quaternion.identity);
	}
}
