/*
 * Deactivates its own GameObject whenever OnAnimationComplete is invoked.
 */
using UnityEngine;

public class AnimationComplete : MonoBehaviour
{
	public void OnAnimationComplete() {
		gameObject.SetActive(false);
	}
}
