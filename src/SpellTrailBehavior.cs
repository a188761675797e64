/*
 * Moves a spell trail that wanders inside the SpellBounds renderer for timer seconds and then
 * homes in on a room object. Awake counts the non-null RoomObjects entries, and Start copies them
 * into roomObjects and picks a random index. DefineObj, when set, overrides that pick. On arrival
 * a good spell casts magic, or for the last entry enables its Explode child; a bad spell casts a
 * negative of 1. Both spawn spellExplode and destroy the trail.
 */
using UnityEngine;

public class SpellTrailBehavior : MonoBehaviour {

	public float speed = 2f;
	public float timer = 3f;
	public float rotTimer = 1f;

	float timerCounter;
	float rotCounter;
	
	Quaternion qTo;
	
	public bool goodSpell;
	
	GameObject spellBounds;
	GameObject[] roomObjects;
	SpellStates spellStates;

	public GameObject spellExplode;
	
	int randomObj;
	
	GameObject defineObj;
	GameObject badSpell;

	int index = 0;
	int size = 0;

	/// <summary>
	/// Static, so it is shared by every trail: the bad-spell sound plays at most once per 0.5 s,
	/// however many trails spawn together.
	/// </summary>
	static float lastSound;
	
	void Awake () {
		spellBounds = GameObject.Find("SpellBounds");
		FindSize ();
	}

	void Start () {

		badSpell = Resources.Load("Particles/SpellTrailBad") as GameObject;
	
		if(goodSpell) {
			NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Sound/sfxGoodSpell");
			roomObjects = new GameObject[size];
		} else {
			if (Time.time > lastSound + 0.5f) {
                NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Sound/sfxBadSpell");
                lastSound = Time.time;
			}
			// Bad spells leave out the last non-null entry, so with 5 entries they choose among
			// indices 0 to 3 and never pick the exploding object at random.
			roomObjects = new GameObject[size - 1];
		}
		// Integer Random.Range excludes the maximum, so randomObj is a valid index into
		// roomObjects.
		randomObj = Random.Range(0, roomObjects.Length);
		Populate ();
		timerCounter = timer;
		rotCounter = rotTimer;
		qTo = Quaternion.Euler (new Vector3 (Random.Range (-180f, 180f), Random.Range (-180f, 180f), Random.Range (-180f, 180f)));
		spellStates = SpellStates.RANDOM;
	}

	/// <summary>
	/// Adds one to size for each non-null entry in the first Size slots of RoomObjects.roomObjects;
	/// size is never reset here.
	/// </summary>
	public void FindSize () {
		for(int i = 0; i < spellBounds.GetComponent<RoomObjects>().Size; i++) {
			if(spellBounds.GetComponent<RoomObjects>().roomObjects[i] != null) {
				size++;
			}
		}
	}

	/// <summary>
	/// Copies the non-null entries in order, so roomObjects holds them packed together; a bad spell
	/// stops after size − 1 entries, dropping the last one.
	/// </summary>
	public void Populate () {
		for(int i = 0; i < spellBounds.GetComponent<RoomObjects>().Size; i++) {
			if(spellBounds.GetComponent<RoomObjects>().roomObjects[i] != null) {
				if(goodSpell == false) {
					if(index < size - 1) {
						roomObjects[index] = spellBounds.GetComponent<RoomObjects>().roomObjects[i];
						index++;
					}
				} else {
					roomObjects[index] = spellBounds.GetComponent<RoomObjects>().roomObjects[i];
					index++;
				}
			}
		}
	}

	public GameObject DefineObj {
		get { return defineObj;}
		set { defineObj = value;}
	}

	void Update () {

		switch (spellStates) {

		case SpellStates.RANDOM:

			timerCounter -= Time.deltaTime;

			// After timer seconds of wandering, the trail switches to TARGET; randomObj is not
			// changed afterwards.
			if (timerCounter <= 0) {
				timerCounter = timer;
				spellStates = SpellStates.TARGET;
			} else {
				// Inside the bounds the trail flies forward while easing toward a random rotation
				// that is rerolled every rotTimer seconds; outside, it turns straight at the
				// bounds' center.
				if (spellBounds.renderer.bounds.Contains (transform.position)) {

					rotCounter -= Time.deltaTime;

					if (rotCounter <= 0) {
						rotCounter = rotTimer;
						qTo = Quaternion.Euler (new Vector3 (Random.Range (-180f, 180f), Random.Range (-180f, 180f), Random.Range (-180f, 180f)));
					}
					
					transform.Translate (Vector3.forward * speed * Time.deltaTime);
					// Slerp with Time.deltaTime as t covers a fraction of the remaining angle each
					// frame, so the turn slows as it nears qTo.
					transform.rotation = Quaternion.Slerp (transform.rotation, qTo, Time.deltaTime);
				} else {
					transform.LookAt (spellBounds.renderer.bounds.center);
					transform.Translate (Vector3.forward * speed * Time.deltaTime);
				}
			}
			break;
		case SpellStates.TARGET:
			if (!defineObj) {
				Vector3 target;
				// Objects without a renderer are aimed at by their transform position and count as
				// reached within 0.1 units; objects with one use their bounds center and bounds
				// containment.
				if(roomObjects[randomObj].renderer == null) {
					target = roomObjects[randomObj].transform.position;
				} else {
					target = roomObjects[randomObj].renderer.bounds.center;
				}
				transform.LookAt (target);
				transform.Translate (Vector3.forward * speed * Time.deltaTime);

				if (roomObjects [randomObj].renderer != null) {
					if (roomObjects [randomObj].renderer.bounds.Contains (transform.position) == true) {
						spellStates = SpellStates.DIE;
					}
				} else {
					if (Vector3.Distance (roomObjects [randomObj].transform.position, transform.position) < .1f) {
						spellStates = SpellStates.DIE;
					}
				}
			}	
			else {
				Vector3 target;
				if(defineObj.renderer == null) {
					target = defineObj.transform.position;
				} else {
					target = defineObj.renderer.bounds.center;
				}
				transform.LookAt (target);
				transform.Translate (Vector3.forward * speed * Time.deltaTime);

				if (defineObj.renderer != null) {
					if (defineObj.renderer.bounds.Contains (transform.position) == true) {
						spellStates = SpellStates.DIE;
					}
				} else {
					if (Vector3.Distance (defineObj.transform.position, transform.position) < .1f) {
						spellStates = SpellStates.DIE;
					}
				}
			}
			break;

		case SpellStates.DIE:
			if (goodSpell == true) {

				if (defineObj) {
					// The last non-null RoomObjects entry holds the object that plays its Explode
					// child instead of casting magic.
					if (defineObj == roomObjects[roomObjects.Length-1]) {
						defineObj.transform.FindChild("Explode").gameObject.SetActive(true);
						defineObj.transform.FindChild("Explode").GetComponent<Deactivate>().enabled = true;
						defineObj.transform.FindChild("Explode").GetComponent<CreateParticle>().enabled = true;


					} else if (defineObj.GetComponent<MagicMessyMe>()) {
						defineObj.GetComponent<MagicMessyMe>().CastMagic();
					}
					else {
						// When the hit object has no MagicMessyMe, its parent's component is used.
						defineObj.transform.parent.GetComponent<MagicMessyMe>().CastMagic();
					}
				}
				else {
					if (randomObj == roomObjects.Length - 1) {
						roomObjects [randomObj].transform.FindChild("Explode").gameObject.SetActive(true);
						roomObjects [randomObj].transform.FindChild("Explode").GetComponent<Deactivate>().enabled = true;
						roomObjects [randomObj].transform.FindChild("Explode").GetComponent<CreateParticle>().enabled = true;



					} else if (randomObj < roomObjects.Length - 1) { 
						if (roomObjects [randomObj].GetComponent<MagicMessyMe> ()) {
							roomObjects [randomObj].GetComponent<MagicMessyMe> ().CastMagic ();
						}
						else {
							roomObjects [randomObj].transform.parent.GetComponent<MagicMessyMe> ().CastMagic ();
						}
					}
				}

			} else {
				if (defineObj) {
					if (defineObj.GetComponent<MagicMessyMe>()) {
						// Bad spells call CastNegative with a fixed amount of 1, again falling
						// back to the parent's MagicMessyMe.
						defineObj.GetComponent<MagicMessyMe>().CastNegative(1);
					}
					else {
						defineObj.transform.parent.GetComponent<MagicMessyMe>().CastNegative(1);
					}
				}
				else {
					if (roomObjects [randomObj].GetComponent<MagicMessyMe> ()) {
						roomObjects [randomObj].GetComponent<MagicMessyMe> ().CastNegative (1);
					}
					else {
						roomObjects [randomObj].transform.parent.GetComponent<MagicMessyMe> ().CastNegative (1);
					}
				}
			}
			Instantiate(spellExplode, transform.position, Quaternion.identity);
			Destroy(gameObject);
			break;
		}
	}

}
