using UnityEngine;

/// <summary>
/// Drives the animator from has each frame. It wanders randomly inside walkArea, casts on a timer,
/// and spins to face the camera.
/// </summary>
public class HazelMovement : MonoBehaviour {
	
	public GameObject walkArea;
	public GameObject wand;
	
	public float speed = 0.1f;
	public float rotTimer = 1;
	public float castTime = 5;
	public bool randomCasting = true;
	
	private float mRotationSpeed = 2; 
	private float castTCounter;
	private float rotCounter;
	
	private Quaternion qTo;	
	private Animator anim;
	private Vector3 origin;
		
	public HazelAnimationStates has;
	private Vector3 random;
	
	private GameObject target;
	
	private GameObject goodParticle;
	
	
	public GameObject Target
	{
		get{ return target; }
		set{ target = value; }
	}
	// Use this for initialization
	void Awake()
	{
		goodParticle = Resources.Load("Particles/SpellTrailGood") as GameObject;
	}
	
	void Start () {
		origin = transform.position;
		castTCounter = castTime;
		
		anim = GetComponentInChildren<Animator>();
		
	}
	
	void Turn(Vector3 waypoint)
	{
		// Callers pass a point at the character's own height, so the turn stays level.
		var q = Quaternion.LookRotation(waypoint - transform.position, Vector3.up);
		
		transform.rotation = Quaternion.Slerp(transform.rotation, q, Time.deltaTime * 1f);
		
	}
	
	void Move(Vector3 waypoint)
	{
		transform.Translate(Vector3.forward * speed * Time.deltaTime);
	}
	
	// Update is called once per frame
	void Update () {


			// Flag-setting states repeat every frame while has stays put. CAST sets the Casting
			// trigger on every frame.
			switch(has)
				{	
					case HazelAnimationStates.IDLE: // charactor is idle looking around.
							anim.SetBool("Walking", false);
						break;
					case HazelAnimationStates.SURPRISE: // charactor is idle surprised.
							anim.SetBool("SurpriseBool", true);
						break;
					case HazelAnimationStates.WALK:// charactor is walking
							anim.SetBool("SurpriseBool", false);
							anim.SetBool("Walking", true);
						
						// check to see if we are within the walk area....
						
						if(walkArea.renderer.bounds.Contains(transform.position))
						{
							// rotCounter starts at 0, so a heading is picked on the first walking
							// frame and then every rotTimer seconds.
							rotCounter -= Time.deltaTime;
							// keep the movement somewhat random.
					
							if(rotCounter <= 0)
							{
								rotCounter = rotTimer;
								// The heading is an absolute yaw between -180 and 180; the Slerp
								// below eases toward it at mRotationSpeed.
								qTo = Quaternion.Euler(new Vector3(0, Random.Range(-180f, 180f), 0));
							}
															
							// move the gameobject forward and do the rotation.
							transform.Translate(Vector3.forward * speed * Time.deltaTime);
							transform.rotation = Quaternion.Slerp(transform.rotation, qTo,
								Time.deltaTime * mRotationSpeed);
							
							// starts a cast every castTime counter
							
							if(randomCasting)
							{
								// Casting time only counts down inside the walk area.
								castTCounter -= Time.deltaTime;
								
								if(castTCounter < 0)
								{
									castTCounter = castTime;
									anim.SetTrigger("Casting");
								}
							
							}
						}
						
					// otherwise, 
						else
						{
						
							// Outside the area, the character steers toward the area's centre at
							// its own height until it is back inside.
							Turn(new Vector3(walkArea.renderer.bounds.center.x, transform.position.y, walkArea.renderer.bounds.center.z));
						
							Move(new Vector3(walkArea.renderer.bounds.center.x, transform.position.y, walkArea.renderer.bounds.center.z));
						}
						
						break;
					case HazelAnimationStates.CAST: 
						anim.SetTrigger("Casting");
						// Requires a CastSpell somewhere in the children.
						GetComponentInChildren<CastSpell>().target = Target;
						break;
					case HazelAnimationStates.SPIN: // once the camera is close enough to the charactor, in the charactor view.
							
							// stop walking and look at camera.
							// then spin!
						transform.LookAt(Camera.main.transform.position);
						anim.SetBool("Walking", false);
						
						anim.SetTrigger("Spinning");
							// WAITING does nothing, so has stays there until something sets it,
							// since it is public.
							has = HazelAnimationStates.WAITING;
						break;
					
					case HazelAnimationStates.WAITING: // wait for the spin to finish.
							
						break;
				}
				
		

		}
}
