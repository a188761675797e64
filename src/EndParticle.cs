using UnityEngine;

public class EndParticle : MonoBehaviour {
	
	private ParticleSystem ps;
	
	public bool destroy = true;
	// Use this for initialization
	void Start () {
		ps = GetComponent<ParticleSystem>();
	}
	
	// Update is called once per frame
	void Update () {
		// Without a ParticleSystem nothing happens. Otherwise, once every particle has died, the
		// object is destroyed or only deactivated for reuse.
		if(ps && !ps.IsAlive())
		{
			if(destroy)
			{
				Destroy(gameObject);
			}
			
			else{
					gameObject.SetActive(false);
				}
		}
	}
}
