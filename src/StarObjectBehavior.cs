/*
 * Drives a star that bobs up and down, pulses its scale and faces the main camera. Progress from 0
 * to 1 is shown by the StarFilled child's scale and an Image fill. PercentageUp and PercentageDown
 * take percents, and while the star is not filled, Update removes decreaseRate percent every
 * decreaseTime seconds. Reaching 1 fires "Halo", hides the star and sets filled.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StarObjectBehavior : MonoBehaviour {

	public float bouncyHeight = .2f;
	public float speed = .5f;

	public MagicMessyMe mmeExternal;

	MagicMessyMe mme;

	Vector3 pos, targetPos, originalPos, originalScale;

	BounceStates bs;

    public bool hasParent = true;
	
	GameObject starFilled;
	Image starProgress;

	public float scale;
	[Range(0, 1)]
	public float progress;

	public float decreaseRate = 5f;
	public float decreaseTime = 1f;
	float decreaseTimeCounter;

	public float pulseScale = .1f;
	Pulse starFilledPulse;
	
	public bool filled;

	void Awake () {

        // With hasParent set, the MagicMessyMe comes from the parent object; otherwise it comes
        // from the mmeExternal field.
        if (hasParent)
        {
            mme = transform.parent.gameObject.GetComponent<MagicMessyMe>();
        }
        else
        {
            mme = mmeExternal;
        }
		starFilled = transform.FindChild ("StarFilled").gameObject;
		starFilledPulse = starFilled.GetComponent<Pulse> ();
		starProgress = GetComponentInChildren<Image> ();
		originalPos = transform.position;
		originalScale = transform.localScale;
		decreaseTimeCounter = decreaseTime;

		targetPos = new Vector3 (transform.position.x, transform.position.y + bouncyHeight, transform.position.z);

		// The filled-star scale runs from 0.5 at progress 0 to 1 at progress 1; progress 0.4 gives
		// 0.7.
		starFilled.transform.localScale = new Vector3 (.5f + progress/2, .5f + progress/2, .5f + progress/2);
		starFilledPulse.NewScale = starFilled.transform.localScale;

		if (starProgress) {
			starProgress.fillAmount = progress;
		}
		
		GetComponent<MeshRenderer> ().enabled = false;
		starFilled.SetActive (false);
		
		transform.FindChild ("Canvas").gameObject.SetActive (false);
	}
	
	void Start () {
	
	}

	IEnumerator Jitter (float time, float prog) {
		progress += prog;

		if (starProgress) {
			starProgress.fillAmount = progress;
		}
		starFilled.transform.localScale = new Vector3 (.5f + progress/2, .5f + progress/2, .5f + progress/2);
		starFilledPulse.NewScale = starFilled.transform.localScale;

		// This local shadows the originalScale field and holds the new resting scale for the
		// jitter.
		Vector3 originalScale = starFilled.transform.localScale;
		// The overshoot is a quarter of the change: prog 0.2 adds an extra 0.05, and a negative
		// prog dips below the resting scale.
		Vector3 targetScale = new Vector3 (originalScale.x + (prog*25)/100, originalScale.y + (prog*25)/100, originalScale.z + (prog*25)/100);

		float newFill = progress + (prog*25)/100;

		
		float originalTime = time;
		while (time > 0.0f) {
			time -= Time.deltaTime;
			// time / originalTime falls from 1 to 0, so the star starts at the overshoot and
			// settles back to its resting scale.
			starFilled.transform.localScale = Vector3.Lerp (originalScale, targetScale, time / originalTime);

			starProgress.fillAmount = Mathf.Lerp (progress, newFill, time / originalTime);

			yield return null;
		}

		if (starProgress) {
			starProgress.fillAmount = progress;
		}


	}

	public void Reset () {
		progress = 0;
		GetComponent<MeshRenderer> ().enabled = true;
		starFilled.SetActive (true);
		transform.FindChild ("Canvas").gameObject.SetActive (true);
		starFilled.transform.localScale = new Vector3 (.5f + progress/2, .5f + progress/2, .5f + progress/2);
		starFilledPulse.NewScale = starFilled.transform.localScale;
		starProgress.fillAmount = progress;
	}
	
	public void PercentageUp (float percentage) {
		percentage /= 100;
		// Percents become fractions, so 30 becomes 0.3; reaching 1 fills the star instead of
		// animating.
		if(progress + percentage >= 1) {
			progress = 1;
			GetComponent<Animator> ().SetTrigger ("Halo");
			GetComponent<MeshRenderer> ().enabled = false;
			starFilled.SetActive (false);
			transform.FindChild ("Canvas").gameObject.SetActive (false);
			
			filled = true;
		} else {
			// Stopping the running jitter first keeps two coroutines from writing the scale and
			// fill at once.
			StopAllCoroutines ();
			
			StartCoroutine (Jitter (.5f, percentage));
		}
	}


	public void PercentageDown (float percentage) {
		percentage /= 100;
		
		// When progress would drop to or below 0, it is set to 0 and no jitter runs.
		if(progress - percentage <= 0) {
			progress = 0;
			
		} else {
			filled = false;
			StopAllCoroutines ();
			GetComponent<MeshRenderer> ().enabled = true;
			starFilled.SetActive (true);
			transform.FindChild ("Canvas").gameObject.SetActive (true);
			
			StartCoroutine (Jitter (.5f, -percentage));
		}
		
		
	}
	
	
	void Update () {

		if (filled == false) {
			decreaseTimeCounter -= Time.deltaTime;
			
			// With decreaseRate 5 and decreaseTime 1, an unfilled star loses 0.05 progress each
			// second.
			if (decreaseTimeCounter < 0.0f) {
				decreaseTimeCounter = decreaseTime;
				PercentageDown (decreaseRate);
			}
		}

		transform.localScale = new Vector3 (Mathf.PingPong (0.5f * Time.time, scale) + originalScale.x, Mathf.PingPong (0.5f * Time.time, scale) + originalScale.y, Mathf.PingPong (0.5f * Time.time, scale) + originalScale.z);

		transform.LookAt (Camera.main.transform.position);

		switch (bs) {
		case BounceStates.UP:
			// MoveTowards lands exactly on the target, so the exact != comparison ends each leg
			// and flips the direction.
			if (transform.position != targetPos) {
				transform.position = Vector3.MoveTowards (transform.position, targetPos, speed * Time.deltaTime);
			} else {
				bs = BounceStates.DOWN;
			}
			break;
		case BounceStates.DOWN:
			if (transform.position != originalPos) {
				transform.position = Vector3.MoveTowards (transform.position, originalPos, speed * Time.deltaTime);
			} else {
				bs = BounceStates.UP;
			}
			break;
		}

	}
}
