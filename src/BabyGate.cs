/*
 * Gates an action behind a random two-finger swipe. OnEnable registers a TouchKit recognizer for
 * all directions and picks a direction, which is shown as a prompt in m_txtRef. HandleSwipe
 * compares the completed direction with the chosen one. Either way the gate closes through the
 * Animator's "Next" trigger and all recognizers are removed, but only a match invokes
 * m_hdlrMethodSigniture on m_hdlrCObj. OnBabyGateFadeOut then deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class BabyGate : MonoBehaviour
{
    public Text m_txtRef;
    TKSwipeDirection m_tkDir;

    public MonoBehaviour m_hdlrCObj;
    public string m_hdlrMethodSigniture;

    /// <summary>
    /// Last chosen direction index, 0 to 3; it is -1 before the first pick, so any first roll is
    /// accepted.
    /// </summary>
    int m_swipeDirection = -1;

    void OnEnable()
    {
        var recognizer = new TKSwipeRecognizer( TKSwipeDirection.All );
        recognizer.minimumNumberOfTouches = 2;
        recognizer.maximumNumberOfTouches = 2;
        recognizer.gestureRecognizedEvent += HandleSwipe;

        TouchKit.addGestureRecognizer( recognizer );


        SetupSwipeChallenge();
    }

    public void SetupSwipeChallenge()
    {
        int nDir = UnityEngine.Random.Range(0, 4);

        // Rerolls until the direction differs from the previous challenge, so two prompts in a row
        // never ask for the same swipe.
        while (nDir == m_swipeDirection)
        {
            nDir = UnityEngine.Random.Range(0, 4);
        }

        m_swipeDirection = nDir;

        switch (nDir)
        {
            case 0:
                {
                    m_tkDir = TKSwipeDirection.Up;
                    m_txtRef.text = "Please swipe up with 2 fingers to continue.";
                }
                break;
            case 1:
                {
                    m_tkDir = TKSwipeDirection.Down;
                    m_txtRef.text = "Please swipe down with 2 fingers to continue.";
                }
                break;
            case 2:
                {
                    m_tkDir = TKSwipeDirection.Left;
                    m_txtRef.text = "Please swipe left with 2 fingers to continue.";
                }
                break;
            case 3:
                {
                    m_tkDir = TKSwipeDirection.Right;
                    m_txtRef.text = "Please swipe right with 2 fingers to continue.";
                }
                break;
        }
    }

    public void OnCloseBabyGate()
    {
        NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Sound/sfxButtonClick");
        Animator anim = gameObject.GetComponent<Animator>();
        anim.SetTrigger("Next");
   		// Removes every TouchKit recognizer, not only this gate's, so no further swipe reaches
   		// HandleSwipe.
   		TouchKit.removeAllGestureRecognizers();
    }
    public void OnBabyGateFadeOut()
    {
        NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Sound/sfxToolReplace");
        gameObject.SetActive(false);
    }

    public void HandleSwipe( TKSwipeRecognizer r )
    {


        if (m_tkDir == r.completedSwipeDirection)
        {
            OnCloseBabyGate();
            // Invoke calls by name after a 0.01 s delay, so the named method must exist on
            // m_hdlrCObj.
            m_hdlrCObj.Invoke(m_hdlrMethodSigniture, 0.01f);
        }
        else
        {
            OnCloseBabyGate();
        }

        Debug.Log( "swipe recognizer fired: " + r );
    }
}
