/*
 * Shows an on or off star sprite depending on whether the watched MagicMe's currentMRIndex is
 * zero. In RandomMagic mode, Start shows the off sprite. Update swaps the two sprites only when
 * the index crosses to or from zero. Any other mode hides both sprites.
 */
using UnityEngine;

public class StarChangeIndicator : MonoBehaviour
{
	public MagicMe.eMagicMode mode = MagicMe.eMagicMode.RandomMagic;
    public GameObject m_oOffSpriteIndicator;
	public GameObject m_oOnSpriteIndicator;
    public MagicMe m_sMagicState;
    
    private bool m_bIndicatorState = false;

	private int m_currentTap = 0;
	public int m_iTapsRequired = 3;

	// Use this for initialization
	void Start () 
	{
		if(MagicMe.eMagicMode.RandomMagic == mode)
		{
			StartStarMode();
		}
		else
		{
			StartProgressMode();
		}
	}
	
	void StartStarMode()
	{
		m_oOffSpriteIndicator.SetActive(true);
		m_oOnSpriteIndicator.SetActive(false);
	}

	void StartProgressMode()
	{
		m_oOffSpriteIndicator.SetActive(false);
		m_oOnSpriteIndicator.SetActive(false);

		m_currentTap = 0;
	}

	// Update is called once per frame
	void Update () 
	{
		if(MagicMe.eMagicMode.RandomMagic == mode)
		{
			UpdateStarMode();
		}
		else
		{
			UpdateProgressMode();
		}
	}

	void UpdateStarMode()
	{
        // m_bIndicatorState records which sprite is showing, so SetActive is called only on a
        // change rather than every frame.
        if (m_sMagicState.currentMRIndex != 0 && m_bIndicatorState)
        {
            m_oOffSpriteIndicator.SetActive(true);
            m_oOnSpriteIndicator.SetActive(false);
            m_bIndicatorState = false;
        }
        else if (m_sMagicState.currentMRIndex == 0 && !m_bIndicatorState)
        {
            m_oOffSpriteIndicator.SetActive(false);
            m_oOnSpriteIndicator.SetActive(true);
            m_bIndicatorState = true;
        }
	}

	void UpdateProgressMode()
	{
		if(m_sMagicState.currentMRIndex == 0)
		{
		}
	}
}
