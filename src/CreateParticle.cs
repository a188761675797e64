using UnityEngine;

public class CreateParticle : MonoBehaviour {
	
	public string particleName;
	public float time;
	
	private GameObject particle;
	
	private float timeCounter;
	// Use this for initialization
	void Awake () {
		// particleName must be set before Awake. The prefab is spawned once, time seconds after
		// enabling, and then this script disables itself.
		particle = Resources.Load("Particles/" + particleName) as GameObject;
		timeCounter = time;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(this.gameObject.activeSelf)
		{
			timeCounter -= Time.deltaTime;
			
			
			// once timer hits, create the gameobject, then disable this script
			if(timeCounter < 0)
			{	
				GameObject particleObj = Instantiate(particle, transform.position, Quaternion.identity) as GameObject;
				particleObj.name = "SpellTrailBad"; 
				// The reset means re-enabling the script waits the full time again.
				timeCounter = time;
				this.enabled = false;
			}		
		}
	}
}
