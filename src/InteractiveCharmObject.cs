/*
 * A charm icon in an editor menu. Initialize looks up the item for m_inventoryItemId, instantiates
 * its prop prefab, has the scene's "IconRenderer" object photograph the prop as the icon texture,
 * and then hides the prop. Menu order is a doubly linked list through prev_ICO and next_ICO:
 * AddToMenu links a charm into the list and RemoveFromMenu unlinks it. Ungrouped charms delete
 * themselves on the "DeleteAllButton" editor message and announce their removal when destroyed.
 * Update switches rigidbody constraints with GlobalDataStore's editor mode.
 */
using UnityEngine;

public class InteractiveCharmObject: MonoBehaviour
{
	public Texture iconTexture = null;
	public MeshRenderer charmRenderer = null;
	public Material iconMaterial = null;
	public string m_inventoryItemId;
	
	public bool m_grouped = false;
	public GameObject m_propInstance = null;
	
	public Texture[] Borders;
	
	public GameObject borderObject;

	public Animator m_iconAnimator = null;
	private NUItem m_item = null;

	public GameObject RendererSet = null;
	public GameObject Prop = null;
	public bool IsInMenu = true;
	public CharmColorEnum IconColor = CharmColorEnum.RED;
	public InteractiveCharmObject prev_ICO = null;
	public InteractiveCharmObject next_ICO = null;
	public ChainLinkObject current_CLO = null;

	public bool m_isBeingDragged = false;
	
	void Awake()
	{
		// The Animator may be missing from the charmRenderer object, which is why SetCharmState
		// checks for null. charmRenderer itself must be assigned before Awake.
		m_iconAnimator = charmRenderer.gameObject.GetComponent<Animator>();
	}
	
	/// <summary>
	/// Joins the neighbours to each other; for example, A&lt;-&gt;B&lt;-&gt;C with B removed gives
	/// A.next_ICO = C and C.prev_ICO = A. A neighbour's link is only rewritten if it was non-null.
	/// This charm's own links and chain link are then cleared.
	/// </summary>
	public void RemoveFromMenu()
	{
		if(prev_ICO != null)
		{
			if(prev_ICO.next_ICO != null)
			{
				prev_ICO.next_ICO = this.next_ICO;
			}
		}
		if(next_ICO != null)
		{
			if(next_ICO.prev_ICO != null)
			{
				next_ICO.prev_ICO = this.prev_ICO;
			}
		}
		prev_ICO = null;
		next_ICO = null;
		current_CLO = null;
		IsInMenu = false;
	}

	public void SetCharmState(bool selected)
	{
		if(m_iconAnimator != null)
		{
			m_iconAnimator.SetBool("Selected", selected);
		}
	}
	
	/// <summary>
	/// Places this charm between prev and next by overwriting prev.next_ICO and next.prev_ICO. The
	/// old neighbours of prev and next are not relinked.
	/// </summary>
	public void AddToMenu(InteractiveCharmObject prev, InteractiveCharmObject next, ChainLinkObject clo)
	{
		if(prev != null && prev != this)
		{
			prev.next_ICO = this;
			this.prev_ICO = prev;
		}
		
		if(next != null && next != this)
		{
			next.prev_ICO = this;
			this.next_ICO = next;
		}
		
		// Passing this charm as its own prev or next skips the linking above and leaves that side
		// null, so the list gets no self-loop.
		if(this == prev)
		{
			prev_ICO = null	;
		}

		if(this == next)
		{
			next_ICO = null;
		}

		current_CLO = clo;
		
		IsInMenu = true;
	}
	
	
	
	public void Initialize()
	{
		
		// The same flag gates the unsubscribe and the "Removed" broadcast in OnDestroy, so
		// m_grouped must not change between Initialize and destruction.
		if(!m_grouped)
		{

			NUBroadcastMessenger<string>.AddListener("EditorClicked",MsgHdl);
		}

		if(iconTexture != null)
		{
			this.gameObject.GetComponent<MeshRenderer>().materials[0].SetTexture("_MainTex", iconTexture);
		}
		// (int)IconColor indexes Borders, so the array order must follow CharmColorEnum and have
		// an entry for each color in use.
		borderObject.GetComponent<MeshRenderer>().materials[0].SetTexture("_MainTex", Borders[(int)IconColor]);
		
		// m_item has to be fetched before CreatePropInstance, which walks its assets. RenderIcon
		// needs the prop, which is hidden only after its picture is taken.
		m_item = NUSingleton<NUItemDatabase>.Instance.GetItemById(m_inventoryItemId);
		
		CreatePropInstance();
		
		RenderIcon();
		
		m_propInstance.SetActive(false);
		
		// For example, the id "hazel" names the object "hazelCharm".
		this.gameObject.name = m_inventoryItemId+"Charm";
	}
	
	public void MsgHdl(string msg)
	{
		if("DeleteAllButton" == msg)
		{
			GameObject.Destroy(this.gameObject);
		}
	}

	
	/// <summary>
	/// The "Removed" broadcast is sent before the listener is removed, and only for ungrouped
	/// charms.
	/// </summary>
	void OnDestroy()
	{
		if(!m_grouped)
		{
			NUBroadcastMessenger<string,GameObject>.Broadcast("PhysicsObjectAction","Removed",this.gameObject);
			NUBroadcastMessenger<string>.RemoveListener("EditorClicked",MsgHdl);
		}
	}
	
	void Update()
	{
		// apparently, if an Instantiated object has physics on it and there was already a physical object where you put the instantiated object,
		// we need to ignore all care and just go. 
		
		if(this.gameObject.rigidbody != null)
		{
			// In editor mode only Y position stays free: X and Z position and all rotations are
			// frozen. Outside editor mode every constraint is removed. Each branch checks the
			// current constraints, so a value is only written when the mode and constraints
			// disagree.
			if(GlobalDataStore.Instance.m_EditorMode && this.gameObject.rigidbody.constraints == RigidbodyConstraints.None)
			{
				this.gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
			} else if(!GlobalDataStore.Instance.m_EditorMode && this.gameObject.rigidbody.constraints != RigidbodyConstraints.None)
			{
				this.gameObject.rigidbody.constraints = RigidbodyConstraints.None;
			}
		}
		
	}
	
	void CreatePropInstance()
	{
		// If the item has several Prefab assets, each one is instantiated, and only the last is
		// kept in m_propInstance; the earlier ones are destroyed.
		foreach(NUAssetContainer asset in m_item.assets)
		{
			if(asset.id == NUAssetContainer.Identifier.Prefab)
			{
				if(m_propInstance != null)
				{
					Destroy(m_propInstance);
				}
				m_propInstance=(GameObject)Instantiate(Resources.Load(asset.assetRef, typeof(GameObject)));
			}
		}
	}
	
	/// <summary>
	/// Looks up the "IconRenderer" object by name on every call. The color index and the item's
	/// first category id go to TakePicture, so the item needs at least one category.
	/// </summary>
	void RenderIcon()
	{
		Debug.Log("Rendering the icon.");
		
		GameObject cameraGO = GameObject.Find("IconRenderer");
		
		IconRenderer iRenderer = cameraGO.GetComponent<IconRenderer>();
		NUItem item = NUSingleton<NUItemDatabase>.Instance.GetItemById(m_inventoryItemId);
		
		
		Texture2D render = iRenderer.TakePicture(m_propInstance, (int)IconColor, item.categories[0].id);
		
		charmRenderer.material.SetTexture("_MainTex", render);
	}
	
}
