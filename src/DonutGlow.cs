/*
 * Switches the renderer between two materials on a mode change. ToggleMode records the target mode
 * and fires the Animator's "Collapse" trigger, and SwitchMaterial applies the matching material.
 */
using UnityEngine;

public class DonutGlow : MonoBehaviour {

	public Material LevelMaterial;
	public Material PropMaterial;

    Animator mAnim;

    ModeToggle.ModeToggleStateEnum mSwitchTo;

    public void ToggleMode(ModeToggle.ModeToggleStateEnum state)
    {
        mSwitchTo = state;
        mAnim.SetTrigger("Collapse");
    }

	// Use this for initialization
	void Start () {
        mAnim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Any other mSwitchTo value leaves the material unchanged.
    /// </summary>
    public void SwitchMaterial()
    {
        if (mSwitchTo == ModeToggle.ModeToggleStateEnum.SwitchToLevel)
        {
            renderer.material = LevelMaterial;
        }
        else if (mSwitchTo == ModeToggle.ModeToggleStateEnum.SwitchToProps)
        {
            renderer.material = PropMaterial;
        }
    }
}
