/*
 * Spawns goodParticle once when MagicMessyMe's current casts reach the required count, then spawns
 * badParticle if the count later falls below it, moving between the two through the WAITING state.
 */
using UnityEngine;

public class ObjectParticleBehavior : MonoBehaviour {
	// prefabs 
	public GameObject goodParticle;
	public GameObject badParticle;
	
	public GameObject spawnPoint;
	
	private MagicMessyMe mmm;
	private ObjectParticleStates ops;
	
	private bool doneParticle;
	void Awake()
	{
		mmm = GetComponent<MagicMessyMe>();		
	}
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch(ops)
		{
		
			case ObjectParticleStates.WAITING:
				// doneParticle records which particle fired last, so each one plays only once each
				// time the count crosses the threshold.
				if(!doneParticle)
				{
					if( mmm.currentMagicCasts == mmm.requiredMagicCasts )
					{
						ops = ObjectParticleStates.GOOD;
					}
					
				}
				else{
					if(mmm.currentMagicCasts < mmm.requiredMagicCasts)
					{
						ops = ObjectParticleStates.BAD;
					}
				}			
				break;
			
			// Each spawn state runs for a single frame and then returns to WAITING.
			case ObjectParticleStates.GOOD:
					
				Instantiate(goodParticle, spawnPoint.transform.position, spawnPoint.transform.rotation);
				doneParticle = true;
				
				ops = ObjectParticleStates.WAITING;

				break;
				
			case ObjectParticleStates.BAD:
					
				Instantiate(badParticle, spawnPoint.transform.position, spawnPoint.transform.rotation);
			
				doneParticle = false;
				
				ops = ObjectParticleStates.WAITING;
				
				break;
				
		}
	}
}
