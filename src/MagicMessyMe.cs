/*
 * Extends MagicMe with a progress count: each positive cast raises currentMagicCasts toward
 * requiredMagicCasts, moves the progressStar and repeats the cast on m_lMessyChildren. A negative
 * cast resets the count, flashes the material and resets the star. Once the count reaches the
 * goal, positive casts and CastMagic(int, bool) do nothing, but CastNegative still works until
 * HazelMemoryGameManager reports the stage complete. Update moves the shader's "_Progress" down
 * toward 1 - casts/required and runs the swirl transition using "_ToColorTex" and "_ColorTex".
 * These methods hide the base ones rather than override them, so a call through a MagicMe-typed
 * reference runs the MagicMe version.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable()]
public class MagicMessyMe : MagicMe
{
	public int currentMagicCasts = 0;
	public int requiredMagicCasts = 4;
	public float progress = 0.0f;
	public int currentMagicIndex = 0;
	public float toOriginTransitionAmount;

	public StarObjectBehavior progressStar = null;

	public List<MagicMessyMe> m_lMessyChildren = null;

	/// <summary>
	/// For example, with 4 required and 3 done, amount 1 gives 4 and progress 1.0. That plays the
	/// good sound and fills the star. Because the count is already raised, the CastMagic(-1,true)
	/// that follows returns early and starts no transition. A larger amount can overshoot: 3 + 2
	/// gives progress 1.25.
	/// </summary>
	public void CastPositive(int amount)
	{
		if(ProgressStateComplete())
		{
			return;
		}

		currentMagicCasts += amount;
		progress = (float)currentMagicCasts / (float) requiredMagicCasts;
		NUBroadcastMessenger<string,GameObject>.Broadcast("GPEvent","CastMagic",this.gameObject,MessengerMode.DONT_REQUIRE_LISTENER);
		if(ProgressStateComplete())
		{
            NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Sound/sfxGoodMagic");
			if(progressStar != null && progressStar.progress < 1.0f)
			{
				progressStar.PercentageUp(100);
			}
		}

		if(progressStar !=null)
		{
			// Raises the star only by the gap between its own progress and this object's progress,
			// given in percent.
			progressStar.PercentageUp((progress-progressStar.progress)*100);
		}
		
		CastMagic(-1,true);

		if(m_lMessyChildren!=null)
		{
			foreach(MagicMessyMe mm in m_lMessyChildren)
			{
				// Each child takes the parent's goal before the cast, so both count toward the
				// same number; a child that has already reached it stops at its own guard.
				mm.requiredMagicCasts = requiredMagicCasts;

				mm.CastPositive(amount);
				
			}
		}
	}

	/// <summary>
	/// Guarded by stage completion instead of ProgressStateComplete, so a finished object can still
	/// be reset while the stage is open.
	/// </summary>
	public void CastNegative(int amount)
	{
		if(NUSingletonMonoBehaviour<HazelMemoryGameManager>.Instance.IsStageComplete())
		{
			return;
		}
		if(replaceMaterialRef != null)
		{
			// Setting "_Progress" to 1 restarts the count-down in Update. With the count now 0 the
			// target is 1, so the value stops just under it, at 0.99.
			replaceMaterialRef.SetFloat("_Progress",1);
			replaceMaterialRef.SetFloat("_Flash",1);
		}
		
		Debug.Log(this.gameObject.name+" flash on");
		
		if(progressStar != null )
		{
			progressStar.Reset();
		}
		
		currentMagicCasts = 0;
		
		progress = (float)currentMagicCasts / (float) requiredMagicCasts;
		
		// The reset count lets this cast pass the completion guard, so the transition runs unless
		// one is already in progress.
		CastMagic(-1,true);
		NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Sound/sfxBadMagic");
		if(m_lMessyChildren!=null)
		{
			foreach(MagicMessyMe mm in m_lMessyChildren)
			{
				mm.requiredMagicCasts = requiredMagicCasts;

				mm.CastNegative(amount);
			}
		}
	}

	/// <summary>
	/// Does the same as CastPositive(1), except that the star moves before the completion check
	/// rather than after it.
	/// </summary>
	public void CastMagic()
	{
		if(ProgressStateComplete())
		{
			return;
		}

		currentMagicCasts ++;
		progress = (float)currentMagicCasts / (float) requiredMagicCasts;
		NUBroadcastMessenger<string,GameObject>.Broadcast("GPEvent","CastMagic",this.gameObject,MessengerMode.DONT_REQUIRE_LISTENER);

		if(progressStar !=null)
		{
			progressStar.PercentageUp((progress-progressStar.progress)*100);
		
			Debug.Log(progress+", "+progressStar.progress);
		}

		if(ProgressStateComplete())
		{
            NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Sound/sfxGoodMagic");
			if(progressStar != null && progressStar.progress < 1.0f)
			{
				progressStar.PercentageUp(100);
			}
		}

		CastMagic(-1,true);

		if(m_lMessyChildren!=null)
		{
			foreach(MagicMessyMe mm in m_lMessyChildren)
			{
				mm.requiredMagicCasts = requiredMagicCasts;

				mm.CastMagic();
			}
		}
	}


	public void CastMagicForMemoryGame()
	{
		// CastMagic already forwards the cast to the children, so they are not cast again here.
		CastMagic();

		if(m_lMessyChildren!=null)
		{
			foreach(MagicMessyMe mm in m_lMessyChildren)
			{
				mm.requiredMagicCasts = requiredMagicCasts;
			}
		}
	}


	public void SetMagicResponceState(int index)
	{
		MagicResponce mr = magicGroup[index];
		currentAppliedMagic = magicGroup[index];
		
		transitionTimer = 0.0f;
		
		if(replaceMaterialRef!=null)
		{
			replaceMaterialRef.SetTexture("_ColorTex", mr.transitionTexture);
		}
		
		doMagic = true;
	}

	/// <summary>
	/// Complete once the count reaches the goal; a requiredMagicCasts of 0 or less counts as
	/// complete from the start.
	/// </summary>
	public bool ProgressStateComplete()
	{
		if(requiredMagicCasts<=currentMagicCasts)
		{
			return true;
		}
		return false;
	}
	
	
	void Update ()
	{
		// For example, with 2 of 4 casts the target is 0.5. Starting from 1.0, "_Progress" drops
		// by 0.01 each frame while it is still at or above 0.5, and stops at about 0.49.
		toOriginTransitionAmount = 1.0f - (float)currentMagicCasts / (float) requiredMagicCasts;

		float currentAnimAmount = (replaceMaterialRef != null) ? replaceMaterialRef.GetFloat("_Progress") : 0.0f;

		if(replaceMaterialRef != null && toOriginTransitionAmount <= currentAnimAmount )
		{
			currentAnimAmount-=0.01f;
			
			replaceMaterialRef.SetFloat("_Progress",currentAnimAmount);

			if(currentMagicCasts>0)
			{
				// The flash stays on until the value falls under 0.05, which only happens when the
				// target is near 0, that is, near completion.
				replaceMaterialRef.SetFloat("_Flash",  (currentAnimAmount<0.05f)?0.0f:1.0f);
			} else
			{
				replaceMaterialRef.SetFloat("_Flash", 0 );
			}
		}


		if(replaceMaterialRef != null)
		{
			string swirlAmounVariableName = "_Transition";
			
			
			float currentSwirlAmount = replaceMaterialRef.GetFloat(swirlAmounVariableName);

			// This is where we turn the magic into the target transition texture

			if(doMagic && currentSwirlAmount < 1.0)
			{
				currentSwirlAmount = Mathf.Lerp(0.0f,1.0f,transitionTimer);
				
				replaceMaterialRef.SetFloat(swirlAmounVariableName,currentSwirlAmount);
			}
			
			if(currentSwirlAmount >= 1.0 && doMagic)
			{
				replaceMaterialRef.SetTexture("_ColorTex", currentAppliedMagic.transitionTexture);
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
			doMagic = false;
		}
		
		transitionTimer += 0.04f;
	}
	
	/// <summary>
	/// Unlike the base version, this checks completion before anything else, so a finished object
	/// neither toggles its animator nor broadcasts the tutorial event.
	/// </summary>
	public void CastMagic(int index, bool animate = true)
	{
		if(ProgressStateComplete())
		{
			return;
		}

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

		NUBroadcastMessenger<string,GameObject>.Broadcast("TutorialEvent","CastMagic",this.gameObject,MessengerMode.DONT_REQUIRE_LISTENER);

		if(doMagic || !magicResponceAvailable)
		{
			return;
		}
	
		int randomMagicIndex = Random.Range(0,magicGroup.Count);
		MagicResponce mr = magicGroup[randomMagicIndex];
		
		Invoke("InvokeColliderEnabled",0.2f);
		// Make sure we aren't doing the same magic twice
		for(int i = 0; currentAppliedMagic.Id == mr.Id && i < 5; i++)
		{
			
			randomMagicIndex = Random.Range(0,magicGroup.Count);
			mr = magicGroup[randomMagicIndex];
			
		}
		
		if(index > -1)
		{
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
			// This shader takes the target texture as "_ToColorTex", and Update commits it to
			// "_ColorTex".
			replaceMaterialRef.SetTexture("_ToColorTex", currentAppliedMagic.transitionTexture);
		}

		NUSingleton<EditorLevelInventory>.Instance.PlaceItem(Application.loadedLevelName,this.gameObject.name, null, randomMagicIndex);
	}

}
