/*
 * Cast spawns the spell prefab at source's position, renames it, and hands target to the prefab's
 * SpellTrailBehavior as DefineObj, so the prefab must carry that component.
 */
using UnityEngine;

public class CastSpell : MonoBehaviour {
	
	public GameObject spell;
	public GameObject source;
		
	public GameObject target;
	// Use this for initialization
	void Start () {
	
	}
	
	
	public void Cast()
	{
		GameObject trail = Instantiate(spell, source.transform.position, Quaternion.identity) as GameObject;
		trail.name = "SpellTrailGood"; 
		trail.GetComponent<SpellTrailBehavior>().DefineObj = target;
	}
}
