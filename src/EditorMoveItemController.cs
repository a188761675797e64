/*
 * Lets the player drag level props and their charms in the editor and drop them onto mount points.
 * Drag events arrive as UIEvent broadcasts and are routed to the begin, drag and end handlers.
 * Picking up a placed prop swaps it for its spawner charm and removes it from the level inventory.
 * Dropping on a mount point of the item's first category reactivates the prop there and records
 * the placement. Each drop is settled 0.3 s later by a deferred call, and input is ignored until
 * that call runs. Dragging over a chain-link menu rotates the menu from Update instead.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// This class contains methods which are called when dragged or normal clicked objects are being in- or activated by the player.
/// Those objects will be removed from the inventory and will replaced by the dragged object.
/// </summary>
public class EditorMoveItemController : MonoBehaviour
{
    private GameObject					m_DraggingIcon;
    private RectTransform				m_DraggingPlane;
    private bool						multipleTouches				= false;
	/// <summary>
	/// True when the drag began on a placed prop in the world and false when it began on a charm.
	/// DefferedReturn only sends the prop back to the inventory in the first case.
	/// </summary>
	private	bool						m_draggingInGamePropObject	= false;
	/// <summary>
	/// Database entry for the dragged item. Its first category ID goes with every PropItemAction
	/// broadcast about the drag, and its Prefab containers decide whether a drop is tried.
	/// </summary>
	private NUItem						m_EditorItem;

	public bool							isDraggingWorldObject		= true;
	/// <summary>
	/// Object following the pointer, or null when nothing is held; it is cleared once a drag has
	/// been settled.
	/// </summary>
	public GameObject					m_ObjectBeingDragged;
	/// <summary>
	/// Camera used to place the dragged object under the pointer; Awake sets it to Camera.main if
	/// it is unset.
	/// </summary>
	public Camera						m_workingCamera;
    public Camera                       m_worldCamera;
    /// <summary>
    /// Set when a drag began with a ray hit in the world. If that drop then fails, OnEndDrag sends
    /// the prop straight back instead of deferring.
    /// </summary>
    public bool                         m_returnedProp;

    private float                       deltaScrollTime;
    private bool                        scrollUp;
    private bool                        scrollDown;
    private float                       coolDownTimer;
    private float                       scrollTimeAcc;
    private bool                        dragging;
    /// <summary>
    /// Set while a deferred DefferedReturn (defCall1) or HandleSelectedObject (defCall2) is
    /// pending; the event handlers return early until it clears.
    /// </summary>
    private bool                        defCall1;
    private bool                        defCall2;
    private Vector2                     m_scrollDelta;
    /// <summary>
    /// Set once an object has followed the pointer and reset in OnEndDrag; while it is set, OnDrag
    /// does not pick a new scroll direction.
    /// </summary>
    private bool                        draggedOut;
	public float						m_scrollUpEverySec          = 0.3f;
      

    public void Initialize(NUItem editorItem)
    {

    }
    /// <summary>
    /// Both cameras fall back to the main camera, and the listener added here is removed in
    /// OnDestroy so broadcasts never reach a destroyed object.
    /// </summary>
    void Awake()
    {
        if (m_workingCamera == null)
            m_workingCamera = Camera.main;

        if (m_worldCamera == null)
            m_worldCamera = Camera.main;
        NUBroadcastMessenger<string, string, PointerEventData>.AddListener("UIEvent", UIEventHandler);
    }
    public void UIEventHandler(string eventType, string eventState, PointerEventData data)
    {
        // A deferred call still pending after a drop sets one of these flags, so input waits until
        // it has run.
        if (defCall2 || defCall1)
            return;
        // While levels are being picked, every UI event only asks to switch back to the props view
        // and is not handled as a drag.
        if (NUSingleton<GlobalDataStore>.Instance.m_isSelectingLevels)
        {
            NUBroadcastMessenger.Broadcast("ToggleBackToProps");
            return;
        }
        if (eventType == "DragHandler")
        {
            switch (eventState)
            {
                case "OnBeginDrag":
                    // A begin or end over a charm that is still in the menu is not treated as a
                    // prop drag.
                    if (!IsInMenu(data))
                        OnBeginDrager(data);
                    break;
                case "OnDrag":
                    OnDrag(data);
                    break;
                case "OnEndDrag":
                    if (!IsInMenu(data))
                        OnEndDrag(data);
                   // The reset and the scroll stop run on every end of drag, even over the menu,
                   // so the menu does not keep rotating after release.
                   NUBroadcastMessenger<string, string, GameObject>.Broadcast("PropItemAction", "Reset", null, null);
                   scrollUp = false;
                   scrollDown = false;
                    break;
                default:
                    break;
            }
        }
        else if (eventType == "ClickHandler")
        {
            if (eventState == "OnPointerClick")
            {
                
            }
        }
    }
    /// <summary>
    /// The dragged object's charm takes precedence over the charm under the pointer. With no charm
    /// on either, or nothing under the pointer, the result is false.
    /// </summary>
    bool IsInMenu(PointerEventData data)
    {
        if (data.pointerEnter != null)
        {
            var enteredCharm = data.pointerEnter.GetComponent<InteractiveCharmObject>();
            InteractiveCharmObject charmob = null;
            if (m_ObjectBeingDragged != null)
                charmob = m_ObjectBeingDragged.GetComponent<InteractiveCharmObject>();
            if (charmob != null)
            {
                return charmob.IsInMenu;
            }
            if (enteredCharm != null)
            {
                return enteredCharm.IsInMenu;
            }
        }
        return false;
    }

    void OnDestroy()
    {
        NUBroadcastMessenger<string, string, PointerEventData>.RemoveListener("UIEvent", UIEventHandler);
    }

    
    /// <summary>
    /// Forwards to OnBeginDrager, which holds the logic shared with the UIEvent path.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        OnBeginDrager(eventData);
    }
    public void OnBeginDrager(PointerEventData eventData)
    {
        if (defCall2 || defCall1)
            return;
        dragging = true;
        Debug.Log("Dragger Started");
        if (eventData.pointerEnter != null)
        {
            NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Sound/sfxToolTake");
            GameObject currentObject = eventData.pointerEnter;


            InteractiveCharmObject currentCharm = currentObject.GetComponent<InteractiveCharmObject>();
            PropController hitProp = null;
            // Anything that is not a charm is looked up in the world with a ray from the main
            // camera through the touch point.
            if (currentCharm == null)
            {
                Vector3 pos= new Vector3(eventData.position.x,eventData.position.y,0);
                Debug.Log("Cast Position:" + eventData);
                Ray r = Camera.main.ScreenPointToRay(pos);
                RaycastHit hit;
                if (Physics.Raycast(r, out hit))
                {
                    currentObject = hit.collider.gameObject;
                    hitProp = currentObject.GetComponent<PropController>();
                    // Set on any ray hit, even one on a non-prop; a charm drag clears it again.
                    m_returnedProp = true;
                }
            }
            // To pick up a placed prop, its spawner charm is shown and dragged in its place and
            // the prop is hidden. The prop's item is then removed from the level inventory, which
            // is saved right away.
            if (hitProp != null)
            {
                if (hitProp.m_spawnerCharm == null)
                    Debug.LogError("NO CHARM ERror");
                hitProp.m_spawnerCharm.SetActive(true);
                m_ObjectBeingDragged = hitProp.m_spawnerCharm;
                NUSingleton<GlobalDataStore>.Instance.m_WorldItemInteration=true;
				string itemID =hitProp.m_spawnerCharm.GetComponent<InteractiveCharmObject>().m_inventoryItemId;
				m_EditorItem = NUSingleton<NUItemDatabase>.Instance.GetItemById(itemID);
                m_draggingInGamePropObject=true;
                hitProp.gameObject.SetActive(false);
                NUSingleton<EditorLevelInventory>.Instance.RemoveItem(Application.loadedLevelName, itemID);
                NUSingleton<EditorLevelInventory>.Instance.SavePersistentItems();
            }
            else if (currentCharm!= null && !currentCharm.IsInMenu)
            {
                m_ObjectBeingDragged = eventData.pointerEnter;
                m_draggingInGamePropObject=false;
                m_returnedProp=false;
                m_ObjectBeingDragged.GetComponent<Collider>().enabled = false;
                Animator anim = m_ObjectBeingDragged.GetComponent<Animator>();
                if(anim != null)
                    anim.enabled = false;
                NUSingleton<GlobalDataStore>.Instance.m_WorldItemInteration=true;
                m_EditorItem = NUSingleton<NUItemDatabase>.Instance.GetItemById(currentCharm.m_inventoryItemId);
            }
        }
		// m_EditorItem must have at least one category here, because its first category ID goes
		// with both messages.
		if(m_ObjectBeingDragged != null)
		{
			NUBroadcastMessenger<string, string, GameObject>.Broadcast ("PropItemAction", "Reset",m_EditorItem.categories[0].id, m_ObjectBeingDragged);
		}
		if(m_ObjectBeingDragged != null)
		{
			NUBroadcastMessenger<string, string, GameObject>.Broadcast ("PropItemAction", "Placing", m_EditorItem.categories[0].id, m_ObjectBeingDragged);

		}

		// In delete mode the picked object is destroyed instead of dragged; the prop and inventory
		// changes above have already happened.
		if(NUSingleton<GlobalDataStore>.Instance.m_EditorDeleteMode && m_ObjectBeingDragged != null)
		{
			DestroyImmediate(m_ObjectBeingDragged);
			m_ObjectBeingDragged = null;
		}


    }

    public void OnDrag(PointerEventData data)
    {
        if (defCall2 || defCall1)
            return;
        m_scrollDelta = data.scrollDelta;
        // Menu scrolling applies only when the press began on a ChainLinkMenu and nothing is held.
        ChainLinkMenu currentCharmMenu = data.pointerPress.GetComponent<ChainLinkMenu>();
        

        if (currentCharmMenu != null && m_ObjectBeingDragged == null)
        {
            var posDelta = new Vector2(data.pressPosition.x - data.position.x,
                                       data.pressPosition.y - data.position.y);
            // Atan2 gives the direction of this frame's movement in (-180, 180], which is shifted
            // to (0, 360]. Moving straight up, delta (0, 5), gives 90 + 180 = 270 and scrolls up.
            // Moving straight down gives -90 + 180 = 90 and scrolls down. A purely rightward move
            // gives 180 and also counts as down.
            var angle = Mathf.Rad2Deg * Mathf.Atan2(data.delta.y, data.delta.x) + 180.0f;
            Debug.Log("Drag Andgle:" + angle);
            if (!draggedOut)
            {
                scrollUp = false;
                scrollDown = false;
                if (angle > 180.0f && angle <= 360.0f)
                {
                    dragging = true;
                    Debug.Log("Rotate Up");
                    scrollUp = true;
                    NUBroadcastMessenger<string, string, GameObject>.Broadcast("PropItemAction", "Reset", null, null);
                }
                else if (angle >= 0.0f && angle <= 180.0f)
                {
                    
                    dragging = true;
                    scrollDown = true;
                    NUBroadcastMessenger<string, string, GameObject>.Broadcast("PropItemAction", "Reset", null, null);
                }
            }
        }
        else
        {
            dragging = false;
            scrollDown = false;
            scrollUp = false;
        }


        if (m_ObjectBeingDragged != null && !scrollDown && !scrollUp)
        {
            draggedOut = true;
            Vector3 pos = new Vector3( -data.position.x, (data.position.y), 0);
            {

                Debug.Log("Layer:" + m_ObjectBeingDragged.layer);
                pos = m_workingCamera.ScreenToViewportPoint(pos);
                // Puts the object under the pointer, 128 units in front of the working camera.
                m_ObjectBeingDragged.transform.position = m_workingCamera.ScreenToWorldPoint(new Vector3(data.position.x,data.position.y, 128));
            }

        }
        else if(m_ObjectBeingDragged != null)
            OnEndDrag(data);


    }
    void Update()
    {
        multipleTouches = false;
        deltaScrollTime += Time.deltaTime;
        // Rotation steps are limited to one per m_scrollUpEverySec seconds. With the default 0.3,
        // a held scroll sends RotateMenu about three times a second: +30 for up and -30 for down.
        if (scrollUp || scrollDown)
        {
            Debug.Log("Sec Scroll" + m_scrollUpEverySec);
            if (deltaScrollTime >= m_scrollUpEverySec)
            {
                deltaScrollTime = 0;
                float scrollFaster = Mathf.Clamp(deltaScrollTime, 0.3f, 2.0f);
                if (scrollUp)
                    NUBroadcastMessenger<float, float, float>.Broadcast("RotateMenu", 30, 0.75f, scrollFaster);
                else if (scrollDown)
                    NUBroadcastMessenger<float, float, float>.Broadcast("RotateMenu", -30, 0.75f, scrollFaster);

               
            }
        }
        else
        {
            // Preloading the full interval makes the first frame of a new scroll rotate at once
            // instead of waiting.
            deltaScrollTime = m_scrollUpEverySec;
        }
    }

    void SetDraggedPosition(PointerEventData data)
    {
    }
	public void OnEndDrag(PointerEventData eventData)
    {
        m_scrollDelta = eventData.scrollDelta;
        dragging = false;
        draggedOut = false;
        // success starts true, so an item with no Prefab container goes straight to the deferred
        // HandleSelectedObject.
        bool success = true;
        int mountsourceMax =2;
		if(m_ObjectBeingDragged == null)
			return;
		// Each Prefab container triggers a raycast at the drop point. The drop only counts when
		// the ray hits a mount point controller whose category equals the item's first category
		// and that yields a PropMountPoint.
		foreach(NUAssetContainer container in m_EditorItem.assets)
		{
			if(container.id == NUAssetContainer.Identifier.Prefab)
			{
                Vector3 pos = new Vector3(eventData.position.x, eventData.position.y, 0);
                Ray r = Camera.main.ScreenPointToRay(pos);
                RaycastHit hit;
                if (Physics.Raycast(r, out hit))
                {
                    PropMountPointController mpC = hit.transform.gameObject.GetComponent<PropMountPointController>();
                    PropMountPoint mountPoint =null;
                    if (mpC != null && mpC.m_category == m_EditorItem.categories[0].id)
                    {
                        GameObject mountGO = mpC.GetRandomMountPoint();
                        if (mountGO != null)
                            mountPoint = mountGO.GetComponent<PropMountPoint>();
                        if (mountPoint == null)
                            success = false;

                    }
                    else
                    {
                        success=false;
                    }
                    if (success)
                    {

                        // What gets placed is the prop instance stored on the charm, not the charm
                        // itself.
                        GameObject itemInstance = m_ObjectBeingDragged.GetComponent<InteractiveCharmObject>().m_propInstance;
                        itemInstance.SetActive(true);
                        Debug.Log("HitTransform: " + hit.transform.name);
                        Debug.Log("HitTransformPosition: " + hit.transform.position);
                        SoundList SoundMap = itemInstance.GetComponent<SoundList>();
                        if (SoundMap)
                        {
                            SoundMap.PlaySound(SoundList.eSoundType.PLACED);
                        }

                        mountPoint.m_propGO = itemInstance;

                        Animator anim = itemInstance.GetComponent<MagicMe>().animator;
                        if (anim != null)
                        {
                            if (mountPoint.m_allowSitting)
                                anim.SetBool("AllowSitting", true);
                            else
                                anim.SetBool("AllowSitting", false);

                        }
                        PropController pcSource = itemInstance.GetComponent<PropController>();
                        if (pcSource != null)
                        {
                            Debug.Log("MOVE PC");
                            // The prop's previous mount point is freed before the prop moves, so
                            // the old slot does not stay marked as taken.
                            if (pcSource.m_currentMountPoint != null && pcSource.m_currentMountPoint.m_propGO != null)
                            {
                                pcSource.m_currentMountPoint.m_propGO = null;
                                pcSource.m_currentMountPoint.m_isTaken = false;
                            }


                            pcSource.m_currentMountPoint = null;
                            pcSource.m_currentMountPoint = mountPoint;
                            mountPoint.m_propGO = itemInstance;
                            pcSource.m_spawnerCharm = m_ObjectBeingDragged;
                        }
                        mountPoint.m_isTaken = true;
                        itemInstance.transform.position = mountPoint.transform.position;
                        itemInstance.transform.rotation = mountPoint.transform.rotation;

                        // The placement is recorded by mount point ID and saved at once. The
                        // PhysicsObjectAction broadcast lets GlobalDataStore count the object if
                        // it carries a PStoreObject.
                        NUSingleton<EditorLevelInventory>.Instance.PlaceItem(Application.loadedLevelName, m_EditorItem.id, mountPoint.m_mountPointId, 0);
                        NUSingleton<EditorLevelInventory>.Instance.SavePersistentItems();
                        NUBroadcastMessenger<string, GameObject>.Broadcast("PhysicsObjectAction", "Added", itemInstance);
                        m_returnedProp=false;
                    }
                }
                else
                {
                    success = false;
                }
                Debug.Log("Screen Position: " + pos + "");

			}
		}
		if(m_ObjectBeingDragged != null)
		{
			EditableGroupObject obj = m_ObjectBeingDragged.GetComponent<EditableGroupObject>();
			if(obj != null)
			{
				obj.DeselectObejctFromEdit();
			}
			else
			{
				InteractiveCharmObject control = m_ObjectBeingDragged.GetComponent<InteractiveCharmObject>();
			}
		}
		NUSingleton<GlobalDataStore>.Instance.m_WorldItemInteration=false;
        // A failed drop of a prop picked up from the world is undone at once: the menu is told the
        // item returned, the old mount point is freed and the prop stays hidden.
        if(m_returnedProp && !success)
        {
            NUBroadcastMessenger<string, string, GameObject>.Broadcast("PropItemAction", "Returned", m_EditorItem.categories[0].id, m_ObjectBeingDragged);
            m_returnedProp=false;
            GameObject itemInstance = m_ObjectBeingDragged.GetComponent<InteractiveCharmObject>().m_propInstance;
            PropController pcSource = itemInstance.GetComponent<PropController>();
            if (pcSource != null)
            {
                Debug.Log("MOVE PC");
                if (pcSource.m_currentMountPoint != null && pcSource.m_currentMountPoint.m_propGO != null)
                {
                    pcSource.m_currentMountPoint.m_propGO = null;
                    pcSource.m_currentMountPoint.m_isTaken = false;
                }
                pcSource.m_currentMountPoint = null;
            }
            itemInstance.SetActive(false);
            m_ObjectBeingDragged = null;
            return;
        }
        // Other failed drops are settled 0.3 s later, with defCall1 blocking input meanwhile.
        // Invoke finds the method by its string name, so renaming DefferedReturn would stop this
        // call.
        if (!success)
        {

            defCall1 = true;
            Invoke("DefferedReturn",0.3f);
            return;
        }

        Animator anim2 = m_ObjectBeingDragged.GetComponent<Animator>();
        if (anim2 != null)
        {
        }
        // A successful drop hides and releases the charm 0.3 s later in HandleSelectedObject, with
        // defCall2 blocking input until then.
        defCall2 = true;
        Invoke("HandleSelectedObject", 0.3f);
    }

    /// <summary>
    /// A prop picked up from the world and dropped outside the menu is returned the same way as in
    /// OnEndDrag. Any other drop is reported as Cancelled, with the object still attached to the
    /// message. Both paths clear defCall1 and release the dragged object.
    /// </summary>
    void DefferedReturn()
    {
        if (!m_ObjectBeingDragged.GetComponent<InteractiveCharmObject>().IsInMenu &&
            m_draggingInGamePropObject)
        {
            NUBroadcastMessenger<string, string, GameObject>.Broadcast("PropItemAction", "Returned", m_EditorItem.categories[0].id, m_ObjectBeingDragged);
            GameObject itemInstance = m_ObjectBeingDragged.GetComponent<InteractiveCharmObject>().m_propInstance;
            PropController pcSource = itemInstance.GetComponent<PropController>();
            if (pcSource != null)
            {
                Debug.Log("MOVE PC");
                if (pcSource.m_currentMountPoint != null && pcSource.m_currentMountPoint.m_propGO != null)
                {
                    pcSource.m_currentMountPoint.m_propGO = null;
                    pcSource.m_currentMountPoint.m_isTaken = false;
                }
                pcSource.m_currentMountPoint = null;
            }
            itemInstance.SetActive(false);
            m_ObjectBeingDragged = null;

        }
        else
            NUBroadcastMessenger<string, string, GameObject>.Broadcast("PropItemAction", "Cancelled", m_EditorItem.categories[0].id, m_ObjectBeingDragged);
        defCall1 = false;
        m_ObjectBeingDragged = null;
    }
    void DestoryDragObject()
    {
        DestroyImmediate(m_ObjectBeingDragged);
        m_ObjectBeingDragged = null;
        NUBroadcastMessenger<string, GameObject>.Broadcast("PhysicsObjectAction", "Moved", m_ObjectBeingDragged);
        NUBroadcastMessenger<string, string, GameObject>.Broadcast("PropItemAction", "Placed", m_EditorItem.categories[0].id, m_ObjectBeingDragged);
    }

    /// <summary>
    /// defCall2 is cleared first, so input is re-enabled even when nothing is held anymore.
    /// </summary>
    void HandleSelectedObject()
    {
        defCall2 = false;
        if (m_ObjectBeingDragged == null)
        {
            return;
        }

            // A charm dragged from the world is unparented, together with every sibling under its
            // parent, through DetachChildren; a prop's spawner charm is not detached here.
            if (!m_draggingInGamePropObject)
                m_ObjectBeingDragged.transform.parent.DetachChildren();
		m_ObjectBeingDragged.layer = 9;

        m_ObjectBeingDragged.SetActive(false);
        NUBroadcastMessenger<string, string, GameObject>.Broadcast("PropItemAction", "Placed", m_EditorItem.categories[0].id, m_ObjectBeingDragged);
        m_ObjectBeingDragged = null;

    }

    /// <summary>
    /// Returns the first T found on go itself or, walking upward, on its nearest ancestor. Returns
    /// null when go is null or no ancestor has one.
    /// </summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        var comp = go.GetComponent<T>();

        if (comp != null)
            return comp;

        Transform t = go.transform.parent;
        while (t != null && comp == null)
        {
            comp = t.gameObject.GetComponent<T>();
            t = t.parent;
        }

        return comp;
    }
}
