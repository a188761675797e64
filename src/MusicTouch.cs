/*
 * Interact plays the configured animation state and audio source. It then broadcasts
 * "TouchedMusic" as a TutorialEvent with this object attached, sent even if nobody is listening.
 */
using UnityEngine;

public class MusicTouch : MonoBehaviour 
{
    public Animator musicObjectAnimator;
    public string touchStateAnimationName;
    public AudioSource soundSource;

	// Use this for initialization
	void Start () 
    {

	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void Interact()
    {
        musicObjectAnimator.Play(touchStateAnimationName);
        soundSource.Play();
        NUBroadcastMessenger<string, GameObject>.Broadcast("TutorialEvent", "TouchedMusic", gameObject, MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
