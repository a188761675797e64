/*
 * Each frame, while mounted on a mount point, sets AllowSitting and AllowSittingDown on the
 * MagicMe animator from the animation state the mount point's dependency reports; its collider is
 * switched off for 0.2 seconds whenever it is enabled.
 */
using UnityEngine;


public class PropController : MonoBehaviour
{
	public PropMountPoint m_currentMountPoint;
	public GameObject m_spawnerCharm;
	public Animator m_propAnimator;
	public string m_supportedAnimationState;
    public Collider prop_Collider;

    /// <summary>
    /// Awake runs before OnEnable, so the collider is cached before OnEnable disables it.
    /// </summary>
    void Awake()
    {
        prop_Collider = this.GetComponent<Collider>();
    }
    void OnEnable()
    {
        prop_Collider.enabled = false;
        Invoke("DelayInteractionEnabled", 0.2f);
    }
    void DelayInteractionEnabled()
    {
        prop_Collider.enabled = true;
    }

	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
		if(m_currentMountPoint==null)
			return;
		MagicMe magicMeComponent=this.GetComponent<MagicMe>();
		if(magicMeComponent!=null)
		{
			Animator charAnim=magicMeComponent.animator;
			if(charAnim!=null)
			{
				// At most one bool is true; a null state clears both.
				if(m_currentMountPoint.GetSupportAninationState()=="Sitting")
				{
					charAnim.SetBool("AllowSitting",true);
					
				}
				else
				{
					charAnim.SetBool("AllowSitting",false);
				}
				
				if(m_currentMountPoint.GetSupportAninationState()=="SittingDown")
				{
					//we are preparing to sit down lets allow char to do so.
					charAnim.SetBool("AllowSittingDown",true);
					
				}
				else
				{
					charAnim.SetBool("AllowSittingDown",false);
				}
				
			}
		}
	}
}
