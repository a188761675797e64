/*
 * A dial that switches the editor between its Props and Levels menus. OnClick acts only in a
 * settled state: it collapses the current ChainLinkMenu, passing OnCollapsed so the other is
 * opened after the collapse, and sets a switching state. Update then rotates the dial along
 * SpinRate until the curve reaches 1. The shared GlobalDataStore.m_isSelectingLevels flag is set
 * on entering Levels and cleared half a second after leaving them, and a "ToggleBackToProps"
 * broadcast clicks back only while it is set.
 */
using NinjaUtilityExtensions;
using UnityEngine;
using UnityEngine.EventSystems;

public class ModeToggle : MonoBehaviour {

    public enum ModeToggleStateEnum
    {
        SwitchToLevel,
        Level,
        SwitchToProps,
        Props
    };
    
    public AnimationCurve SpinRate;
    public ChainLinkMenu Level, Props;
    public DonutGlow Donut;
    public AudioClip ClickSound;

    /// <summary>
    /// Progress goes from 0 to 1 in one second at this rate.
    /// </summary>
    float mRotSpeed = 1.0f;

    float mRotProps = 180.0f;
    float mRotLevel = 0.0f;

    float mProgress = 0.0f;

    /// <summary>
    /// Starts in Props; Start sets both menus' modes from this.
    /// </summary>
    ModeToggleStateEnum mState = ModeToggleStateEnum.Props;

    void Start()
    {
        var levelState = (mState == ModeToggleStateEnum.Level);
        var propState = (mState == ModeToggleStateEnum.Props);

        Debug.Log("levelState "+levelState);
        Debug.Log("propState "+propState);

        Level.SetMode(levelState);
        Props.SetMode(propState);
        
        NUBroadcastMessenger.AddListener("ToggleBackToProps",TogglePropsHandler);
    }

    void Update()
    {
        //if we're switching to level mode, spin the dial towards the levels panel
        if (mState == ModeToggleStateEnum.SwitchToLevel)
        {
            mProgress = Mathf.Clamp01(mProgress + Time.deltaTime * mRotSpeed);

            float rot = SpinRate.Evaluate(mProgress);

            Vector3 currentRot = transform.rotation.eulerAngles;
            currentRot.y = Mathf.Lerp(mRotProps, mRotLevel, rot);
            transform.rotation = Quaternion.Euler(currentRot);

            // The state settles only once the evaluated curve equals exactly 1.
            if (rot == 1.0f)
            {
                NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Hints/010 VO LCH");
                mState = ModeToggleStateEnum.Level;
                NUBroadcastMessenger<string, GameObject>.Broadcast("TutorialEvent","TouchedLevel",this.gameObject,MessengerMode.DONT_REQUIRE_LISTENER);
                
            }
        }

        //if we're switching to props mode, spin the dial towards the props panel
        else if (mState == ModeToggleStateEnum.SwitchToProps)
        {
            mProgress = Mathf.Clamp01(mProgress + Time.deltaTime * mRotSpeed);

            float rot = SpinRate.Evaluate(mProgress);

            Vector3 currentRot = transform.rotation.eulerAngles;
            // Lerping from 360 down to 180, like 180 down to 0 when going to Levels, turns the
            // dial the same way both times.
            currentRot.y = Mathf.Lerp(mRotLevel + 360.0f, mRotProps, rot);
            transform.rotation = Quaternion.Euler(currentRot);

            if (rot == 1.0f)
            {
                mState = ModeToggleStateEnum.Props;
            }
        }
    }

    public void TogglePropsHandler()
    {
        if (GlobalDataStore.Instance.m_isSelectingLevels)
        {
            OnClick(null);    
        }
    }

    public void OnClick(BaseEventData data)
    {
       NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play(ClickSound);
       if (mState == ModeToggleStateEnum.Level || mState == ModeToggleStateEnum.Props)
        {

            mProgress = 0.0f; //Reset progress when we release the button

            if (mState == ModeToggleStateEnum.Level)
            {

                mState = ModeToggleStateEnum.SwitchToProps;

                // The switching state is passed as an int so OnCollapsed knows which menu to open.
                Level.ToggleMode(false,OnCollapsed,(int)mState);
                Props.ToggleMode(true,null,0);


                // Restarts the half-second timer, dropping any earlier pending call.
                CancelInvoke();
                Invoke("DelayedSelectionFlagDisable", 0.5f);
            }
            else if (mState == ModeToggleStateEnum.Props)
            {
                mState = ModeToggleStateEnum.SwitchToLevel;

                Props.ToggleMode(false,OnCollapsed,(int)mState);
                Level.ToggleMode(true,null,0);

                GlobalDataStore.Instance.m_isSelectingLevels = true;
            }

            if (Donut != null) 
                Donut.ToggleMode(mState);
        }
    }

    void DelayedSelectionFlagDisable()
    {
        GlobalDataStore.Instance.m_isSelectingLevels = false;
    }

    /// <summary>
    /// Receives the state value given to ToggleMode and opens the menu being switched to; other
    /// values do nothing.
    /// </summary>
    void OnCollapsed(int intSwitchState)
    {
        switch ((ModeToggleStateEnum)intSwitchState)
        {
            case ModeToggleStateEnum.SwitchToProps:
                Props.ToggleMode(true,null,0);
                break;
            case ModeToggleStateEnum.SwitchToLevel:
                Level.ToggleMode(true,null,0);
                break;
        }
    }
}
