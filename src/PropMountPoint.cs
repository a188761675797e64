using UnityEngine;
using System.Collections.Generic;

public class PropMountPoint : MonoBehaviour
{
	public GameObject m_mountPointController;
	public string m_mountPointId;
	public string m_type;
	public bool m_isTaken;
	public GameObject m_propGO;
	public List<string> m_supportedPropStates;
	public List<GameObject> m_mountPointDependency;
	public bool m_allowSitting;
    
	void Awake()
	{
	}
	
    /// <summary>
    /// Only the first dependency counts. It returns the second supported state when that mount
    /// point holds a prop, otherwise the first, so the list needs at least two entries. With no
    /// dependencies it returns null.
    /// </summary>
    public string GetAnimationAction()
    {
         

         //is there a dependency
        if(m_mountPointDependency.Count>0)
        {
            //check if obj exist
            GameObject mountPointGo=m_mountPointDependency[0];
            if(mountPointGo!=null)
            {
                PropMountPoint mountPoint=mountPointGo.GetComponent<PropMountPoint>();
                if(mountPoint!=null && mountPoint.m_propGO!=null)
                {
                     return m_supportedPropStates[1];
                }
            }
            //if not exist then return option 1 default
            return m_supportedPropStates[0];
        }
        return null;
        
    }

    /// <summary>
    /// Null when there is no dependency, the dependency is missing or has no prop, or the prop
    /// has no PropController.
    /// </summary>
    public string GetSupportAninationState()
    {
        if(m_mountPointDependency.Count>0 && m_mountPointDependency[0]!=null)
        {
            PropMountPoint dependentPropMountPoint=m_mountPointDependency[0].GetComponent<PropMountPoint>();
            if(dependentPropMountPoint!=null && dependentPropMountPoint.m_propGO!=null)
            {
                PropController dependentPropController=dependentPropMountPoint.m_propGO.GetComponent<PropController>();
                if(dependentPropController!=null)
                {
                    return dependentPropController.m_supportedAnimationState;
                }
            }
                
                
        }
        return null;
    }
	

	void Start ()
	{
	}
}
