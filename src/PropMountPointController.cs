/*
 * Holds the mount points for one prop category and shows its drop-zone indicator and collider only
 * while a matching prop is being placed and a point is free. It reacts to PropItemAction
 * broadcasts, registered in Awake and removed in OnDestroy, and hands out a free mount point at
 * random.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class PropMountPointController : MonoBehaviour
{
	
	public List<PropMountPoint> m_mountPoints;
	public GameObject m_DropZoneIndicator;
	public String m_category;
	public Collider MountPointCollider;
	
	void Awake()
	{
		NUBroadcastMessenger<string,string,GameObject>.AddListener("PropItemAction", new Callback<string,string,GameObject>(PropActionHDLR));
		//drop zone collider lets enable/disable only
		if(MountPointCollider==null)
		{
			MountPointCollider=gameObject.GetComponent<Collider>();
		}
		// Starts disabled until a matching Placing action enables it.
		MountPointCollider.enabled=false;
	}
	
	void Start ()
	{
	}
	
	/// <summary>
	/// Null entries are never counted as taken, so with three entries, one null and two taken, this
	/// still returns true.
	/// </summary>
	public bool CanStillBePlaced()
	{
		int iTakenCount=0;
		foreach(PropMountPoint mountPoint in m_mountPoints)
		{
			if(mountPoint!=null)
			{
				if(mountPoint.m_isTaken==true)
				{
					iTakenCount++;
				}
			}
		}
		if(iTakenCount<m_mountPoints.Count)
		{
			return true;
		}
		return false;
	}
	// Update is called once per frame
	void Update ()
	{
		
	}
	public void PropActionHDLR(String action, String category,GameObject charmGO)
	{
		
		// Without an indicator every action is ignored, including the Placed cast.
		if(m_DropZoneIndicator==null)
			return;
		
		// After casting, a Placed action also falls to the final else and hides the indicator.
		if(action=="Placed" && category=="Character")
		{
			charmGO.GetComponent<InteractiveCharmObject>().m_propInstance.GetComponent<MagicMe>().CastMagic();
		}
			if(action=="Placing")
		{
			//check if it still has a mount point left
			//check if category is correct
			if(m_category==category && CanStillBePlaced())
			{
			m_DropZoneIndicator.SetActive(true);
		    MountPointCollider.enabled=true;
          
			}
			else
			{
				MountPointCollider.enabled=false;
			m_DropZoneIndicator.SetActive(false);
			}
		}
		else
		{
			m_DropZoneIndicator.SetActive(false);
			MountPointCollider.enabled=false;
		}
	}
	/// <summary>
	/// Tries up to twice the list count of random draws, for example eight with four points, then
	/// scans in order for the first free point; null entries are skipped by both passes.
	/// </summary>
	public GameObject GetRandomMountPoint()
	{
		
		if(CanStillBePlaced()!=true)
		{
			return null;
		}
		
		PropMountPoint mountPoint=null;
		//attempt to pick out an open mountpoint
		
		for(int i=0;mountPoint==null && i<(m_mountPoints.Count*2);i++)
		{
			int iRand=UnityEngine.Random.Range(0,m_mountPoints.Count);
			mountPoint=m_mountPoints[iRand];
			if(mountPoint!=null)
			{
				if(mountPoint.m_isTaken==true)
				{
					mountPoint=null;
				}
			}
		}
		//random picks missed: take the first open mountpoint
		for(int i=0;mountPoint==null && i<m_mountPoints.Count;i++)
		{
			if(m_mountPoints[i]!=null && m_mountPoints[i].m_isTaken!=true)
			{
				mountPoint=m_mountPoints[i];
			}
		}
		if(mountPoint!=null)
		{
			return mountPoint.gameObject;
		}
		//if not found return null
		return null;
	}
	void OnDestroy()
	{
		NUBroadcastMessenger<String, String,GameObject>.RemoveListener("PropItemAction", new Callback<String, String,GameObject>(PropActionHDLR));
	}
	public GameObject GetClosestMountPoint(Vector3 position)
	{
		PropMountPoint closestMountPoint=null;
		
		closestMountPoint=m_mountPoints[0];
		
		foreach(PropMountPoint mountPoint in m_mountPoints)
		{
			
		}
		
		return closestMountPoint.gameObject;
	}
}
