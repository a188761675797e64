/*
 * MagicResponce holds one look that an object can change into: a target texture, an animator state
 * or trigger, a sparkle animation and an optional particle system. MagicMe.CastMagic picks a
 * response, either at random (rerolling up to five times to avoid the current one) or by explicit
 * index. It starts the animation and particles, sets the shader's "_ToColor" texture and raises
 * doMagic. Update then ramps a shader transition value from 0 to 1 and commits the texture to
 * "_Color". While doMagic is set, further casts are ignored. Every cast broadcasts "TutorialEvent"
 * "CastMagic" and saves the chosen index with EditorLevelInventory.PlaceItem.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MagicResponce
{
    [SerializeField]
    public string Id;
    [SerializeField]
    public Texture transitionTexture = null;
    [SerializeField]
    public string objectAnimation;
    [SerializeField]
    public bool useAsObjectAnimationTrigger;
    [SerializeField]
    public bool pauseAnimation;
    [SerializeField]
    public float pauseAnimationAfterSeconds;
    [SerializeField]
    public string particleAnimation;
    [SerializeField]
    public ParticleSystem externalParticlesOnPlay = null;
}

[System.Serializable()]
public class MagicMe : MonoBehaviour
{
	[SerializeField]
	public List<MagicResponce> magicGroup;

	
	public Texture txtr = null;

	public GameObject sparkleMagic = null;

	public Animator animator = null;
	
	
	
	
	public MeshRenderer magicMeshRenderer = null;

	public SkinnedMeshRenderer skinnedMagicMeshRenderer = null;
	public MagicResponce currentAppliedMagic = null;

	/// <summary>
	/// -1 means no cast at Start; any other value is cast with animation in Start, which also saves
	/// that index.
	/// </summary>
	public int startAnimationStateIndex = -1;

	public bool doMagic = false;
	
	/// <summary>
	/// Set only in Awake, and only when magicGroup has entries; with none, CastMagic returns before
	/// choosing anything.
	/// </summary>
	public bool magicResponceAvailable;

	public bool allowFreezeFrameMagic = false;

	public float transitionTimer = 0.0f;

	public Material replaceMaterialRef = null;

	
	public bool overideDefaultClickParticles = false;

	public int currentMRIndex;

	void Awake()
	{
		doMagic = false;
		
		if(magicGroup.Count > 0)
		{
			magicResponceAvailable = true;
		}
		
		if(magicResponceAvailable)
		{
			currentAppliedMagic = magicGroup[0];
		}
		
		// Without an assigned material, the first material of the mesh renderer is used, or else
		// of the skinned renderer; .materials gives this renderer's own instances, so changes stay
		// on this object.
		if(replaceMaterialRef == null && magicMeshRenderer != null)
		{
			replaceMaterialRef = magicMeshRenderer.materials[0];
		} else if(replaceMaterialRef == null && skinnedMagicMeshRenderer != null)
		{
			replaceMaterialRef = skinnedMagicMeshRenderer.materials[0];
		}
	}
	
	public enum eMagicMode
	{
		RandomMagic = 0,
		ProgressMagic = 1,
	};
	

	
	/// <summary>
	/// Starts the same transition to a chosen response as a cast, but with no animation, broadcast
	/// or saved index.
	/// </summary>
	public void SetMagicResponceState(int index)
	{
		MagicResponce mr = magicGroup[index];
		currentAppliedMagic = magicGroup[index];

		transitionTimer = 0.0f;

		if(replaceMaterialRef!=null)
		{
			replaceMaterialRef.SetTexture("_ToColor", mr.transitionTexture);
		}
		
		doMagic = true;
	}

	void Start()
	{
		if(startAnimationStateIndex>-1)
		{
			CastMagic(startAnimationStateIndex,true);
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// The transition value lives in "_TransitionAmount" on the overlay shader and in
		// "_Transition" on any other shader.
		if(replaceMaterialRef != null)
		{
			string swirlAmounVariableName = "_TransitionAmount";
			
			if(replaceMaterialRef.shader.name !="Bramevan/Blendmode_Overlay")
			{
				swirlAmounVariableName = "_Transition";
			}
			
			float currentSwirlAmount = replaceMaterialRef.GetFloat(swirlAmounVariableName);
			
			if(doMagic && currentSwirlAmount < 1.0)
			{
				// transitionTimer grows by 0.04 per frame, not per second, so the ramp reaches 1
				// after about 25 frames.
				currentSwirlAmount = Mathf.Lerp(0.0f,1.0f,transitionTimer);
				
				replaceMaterialRef.SetFloat(swirlAmounVariableName,currentSwirlAmount);
			}
			
			// At full transition the target texture becomes the base "_Color" and the value drops
			// to 0, so the new look stays without a visible jump.
			if(currentSwirlAmount >= 1.0 && doMagic)
			{
				replaceMaterialRef.SetTexture("_Color", currentAppliedMagic.transitionTexture);
				replaceMaterialRef.SetFloat(swirlAmounVariableName, 0.0f);
				transitionTimer = 0;
				
				if(sparkleMagic!=null)
				{
					sparkleMagic.SetActive(false);
				}
				
				
				doMagic = false;
			}
		} else
		{
			// With no material there is nothing to animate, so doMagic is cleared every frame and
			// casts are never blocked.
			doMagic = false;
		}
		
		transitionTimer += 0.04f;
	}
	
	public void CastMagic()
	{
		// -1 asks for a random response; CastMagicToDefault instead forces index 0 without playing
		// the animator.
		CastMagic(-1);
	}
	
	public void CastMagicForMemoryGame()
	{
		CastMagic ();
	}
	
	public void CastMagicToDefault()
	{
		CastMagic(0, false);
	}
	
	public void CastMagic(int index, bool animate = true)
	{
		// The freeze-frame toggle runs before the doMagic guard, so even an ignored cast pauses or
		// resumes the animator.
		if(animator != null && allowFreezeFrameMagic)
		{
			if(animator.speed == 0)
			{
				animator.speed = 1;
			} else
			{
				animator.speed = 0;
			}
		}
		
		// The tutorial hears about every cast, including those the guard below ignores.
		NUBroadcastMessenger<string,GameObject>.Broadcast("TutorialEvent","CastMagic",this.gameObject,MessengerMode.DONT_REQUIRE_LISTENER);
		
		if(doMagic || !magicResponceAvailable)
		{
			return;
		}
		
		
	
		// Random.Range with int arguments excludes the maximum, so the index is from 0 to Count -
		// 1.
		int randomMagicIndex = Random.Range(0,magicGroup.Count);
		MagicResponce mr = magicGroup[randomMagicIndex];
		if(this.collider != null)
		{
			this.collider.enabled = false;
		}
		
		// The collider stays off for 0.2 seconds after the cast.
		Invoke("InvokeColliderEnabled",0.2f);
		// Make sure we aren't doing the same magic twice
		for(int i = 0; currentAppliedMagic.Id == mr.Id && i < 5; i++)
		{
			
			
			// With a single response the loop makes five rerolls and then keeps the repeated pick.
			randomMagicIndex = Random.Range(0,magicGroup.Count);
			mr = magicGroup[randomMagicIndex];
			
		}
		
		if(index > -1)
		{
			// An explicit index overrides the random pick, and currentMRIndex and the saved index
			// below record it.
			randomMagicIndex = index;
			mr = magicGroup[index];
		}
		
		currentMRIndex = randomMagicIndex;
		currentAppliedMagic = mr;
		// Setup the animation
		if(animator != null && animate)
		{
			animator.enabled = true;
			if(mr.useAsObjectAnimationTrigger)
			{
				animator.SetTrigger(mr.objectAnimation);
			} else
			{
				animator.Play(mr.objectAnimation);
			}
		}
		
		if(currentAppliedMagic.externalParticlesOnPlay != null)
		{
			currentAppliedMagic.externalParticlesOnPlay.gameObject.SetActive(true);
			currentAppliedMagic.externalParticlesOnPlay.Play();
		}
		
		if(sparkleMagic != null)
		{
			sparkleMagic.SetActive(true);
			sparkleMagic.GetComponent<Animator>().Play(mr.particleAnimation);
		}
		
		doMagic = true;
		
		transitionTimer = 0.0f;
		
		if(replaceMaterialRef!=null)
		{
			replaceMaterialRef.SetTexture("_ToColor", mr.transitionTexture);
		}
		
		// Saves the applied index under the scene name and this object's name.
		NUSingleton<EditorLevelInventory>.Instance.PlaceItem(Application.loadedLevelName,this.gameObject.name, null, randomMagicIndex);
	}
	
	void InvokeColliderEnabled()
	{
		if(this.collider != null)
		{
			this.collider.enabled = true;
		}
	}
	
	void OnDestroy()
	{
		
	}
}
