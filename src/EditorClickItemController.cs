/*
 * Turns pointer input in the editor into world actions: taps on world objects trigger their
 * interactions, and clicks on charm icons pick up a prop and then place it on a matching mount
 * point. UI clicks and drags arrive through the UIEvent broadcast; a first click selects a charm
 * with StartPlacing, and the next click runs FinishPlacing. A successful placement updates the
 * mount, the prop and the saved level inventory, and after 0.3 seconds HandleSelectedObject hides
 * the charm and broadcasts Placed; a failed one broadcasts Cancelled at once.
 * m_ObjectBeingDragged, m_EditorItem and isSelected carry the held charm between these calls.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EditorClickItemController : MonoBehaviour , IPointerUpHandler
{
    GameObject m_DraggingIcon;

    RectTransform m_DraggingPlane;
    bool multipleTouches = false;

    public bool isDraggingWorldObject = true;
    public float m_scrollUpEverySec = 1.0f;
    bool m_draggingInGamePropObject = false;
    NUItem m_EditorItem;

    /// <summary>
    /// The charm picked by StartPlacing; cleared once its placement is reported as Placed or
    /// Cancelled.
    /// </summary>
    public GameObject m_ObjectBeingDragged;

    public Camera m_workingCamera;
    public Camera m_worldCamera;

    public bool m_returnedProp = false;
    public float deltaScrollTime = 0;
    bool scrollUp = false;
    bool scrollDown = false;
    /// <summary>
    /// Cleared by every drag event except OnEndDrag, which sets it again; while it is false, clicks
    /// neither pick up nor place a charm.
    /// </summary>
    bool clickEnabled = true;
    /// <summary>
    /// True between picking a charm and the next click, and it decides whether that click goes to
    /// StartPlacing or FinishPlacing.
    /// </summary>
    bool isSelected = false;
    bool selectedAgain = false;

    void Awake()
    {
        if (m_workingCamera == null)
        {
            m_workingCamera = Camera.main;
        }
        NUBroadcastMessenger<string, string, PointerEventData>.AddListener("UIEvent", UIEventHandler);
    }

    public void Initialize(NUItem editorItem)
    {
    }

    public void UIEventHandler(string eventType, string eventState, PointerEventData data)
    {
        // While levels are being chosen, every UI event is swallowed and only ToggleBackToProps is
        // broadcast.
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
                    clickEnabled = false;
                    DeselectCharms();
                    break;
                case "OnEndDrag":
                    clickEnabled = true;
                    DeselectCharms();
                    break;

                default:
                    clickEnabled = false;
                    DeselectCharms();
                    break;
            }
        }

        // A click with no charm held picks one up; a click with one held tries to place it.
        if (eventType == "ClickHandler")
        {
            if (eventState == "OnPointerClick" && !isSelected && clickEnabled)
            {
                StartPlacing(data);
            }
            
            else if (eventState == "OnPointerClick" && isSelected && clickEnabled)
            {
                FinishPlacing(data);
            }
        }
    }

    /// <summary>
    /// Handles taps on the 3D scene: a raycast from m_workingCamera through the pointer triggers
    /// each interaction component found on the hit object, not just the first one.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {

        Vector3 point = new Vector3(eventData.position.x, eventData.position.y, 0);

        Ray ray = m_workingCamera.ScreenPointToRay(point);

        RaycastHit hit;
 
        if (Physics.Raycast(ray, out hit))
        {
            MagicMe script = hit.collider.gameObject.GetComponent<MagicMe>();
            MagicMessyMe messyScript = hit.collider.gameObject.GetComponent<MagicMessyMe>();
            // MagicMessyMe takes precedence; MagicMe runs only when the messy variant is absent.
            if (messyScript) {
                messyScript.CastMagic();
            } else if (script) {
                script.CastMagic();
            }



            MusicTouch musicScript = hit.collider.gameObject.GetComponent<MusicTouch>();
            if (musicScript) {
                musicScript.Interact();
            }

            SoundList clickSoundList = hit.collider.gameObject.GetComponent<SoundList>();
            if (clickSoundList)
            {
                clickSoundList.PlaySound(SoundList.eSoundType.TOUCHED);
            }

            ClickableObject controller = hit.collider.gameObject.GetComponent<ClickableObject>();


            if (controller != null)
            {
                controller.Clicked();
            }

            ClothingMountPointController cmpc = hit.collider.gameObject.GetComponent<ClothingMountPointController>();

            // Tapping a character changes its outfit unless a charm is both selected and held.
            if (cmpc && (!isSelected || m_ObjectBeingDragged == null))
            {
                cmpc.EquipRandomOutfit();
            }

            Debug.Log("HitTransform: " + hit.transform.name);
            Debug.Log("HitTransformPosition: " + hit.transform.position);
        }
    }

    /// <summary>
    /// Drops the selection and switches the held charm's state off, but keeps m_ObjectBeingDragged
    /// so a later placement or cancel still sees it.
    /// </summary>
    public void DeselectCharms()
    {
        isSelected = false;
        if (m_ObjectBeingDragged != null)
        {
            InteractiveCharmObject ico = m_ObjectBeingDragged.GetComponent<InteractiveCharmObject>();
            ico.SetCharmState(false);
        }
    }

    /// <summary>
    /// Tries to place the held charm's prop where the pointer is. A click on another charm switches
    /// to that charm instead; otherwise the scene is raycast from Camera.main, and the prop is
    /// placed only on a PropMountPointController whose m_category equals the item's first category
    /// id and which yields a mount point.
    /// </summary>
    public void FinishPlacing(PointerEventData eventData)
    {
        isSelected = false;
        bool haveRoomForProp = true;

        if (m_ObjectBeingDragged != null)
        {
            InteractiveCharmObject ico = m_ObjectBeingDragged.GetComponent<InteractiveCharmObject>();
            ico.SetCharmState(false);

            // A held charm outside the menu ends the click here, with the selection already
            // dropped.
            if (!ico.IsInMenu)
            {
                return;
            }
        }

        GameObject ObjectClicked = eventData.pointerEnter;

        //Start place a different Charm if touched on charm object
        if (ObjectClicked != null)
        {
            InteractiveCharmObject clickedIco = ObjectClicked.GetComponent<InteractiveCharmObject>();
            if (clickedIco != null)
            {
                StartPlacing(eventData);
                return;
            }
        }

        // Both are needed from here on: the held charm supplies the prop instance and the item
        // supplies the assets and category.
        if (m_ObjectBeingDragged == null || m_EditorItem == null)
        {
            return;
        }

        foreach (NUAssetContainer asset in m_EditorItem.assets)
        {
            // Each prefab asset raycasts the same pointer position; once haveRoomForProp is false
            // it stays false for the rest of the call.
            if (asset.id == NUAssetContainer.Identifier.Prefab)
            {
                Vector3 point = new Vector3(eventData.position.x, eventData.position.y, 0);

                Ray ray = UnityEngine.Camera.main.ScreenPointToRay(point);

                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    ClothingMountPointController cmpc = hit.transform.gameObject.GetComponent<ClothingMountPointController>();

                    if (cmpc != null)
                    {
                        // Dropping an item on a character equips it as an outfit and then counts
                        // as no room, so the charm is cancelled rather than placed.
                        cmpc.EquipOutfitItem(m_EditorItem);
                        haveRoomForProp = false;
                    }

                    PropMountPointController pmpc = hit.transform.gameObject.GetComponent<PropMountPointController>();
                    PropMountPoint propMountPoint = null;

                    // Example: an item whose first category id matches pmpc.m_category gets a
                    // random mount point; a mismatch, no mount point, or a mount without
                    // PropMountPoint all lead to a cancel.
                    if (pmpc != null && pmpc.m_category == m_EditorItem.categories[0].id)
                    {
                        GameObject propMount = pmpc.GetRandomMountPoint();
                        if (propMount != null)
                        {
                            propMountPoint = propMount.GetComponent<PropMountPoint>();
                            if(propMountPoint == null)
                            {
                                haveRoomForProp = false;
                            }
                        }
                        else
                        {
                            haveRoomForProp = false;
                        }
                    }
                    else
                    {
                        haveRoomForProp = false;
                    }

                    if (haveRoomForProp)
                    {
                        GameObject propItem = m_ObjectBeingDragged.GetComponent<InteractiveCharmObject>().m_propInstance;
                        propItem.SetActive(true);

                        Debug.Log("HitTransform: " + hit.transform.name);
                        Debug.Log("HitTransformPosition: " + hit.transform.position);

                        SoundList propSoundList = propItem.GetComponent<SoundList>();
                        if (propSoundList)
                        {
                            propSoundList.PlaySound(SoundList.eSoundType.PLACED);
                        }

                        propMountPoint.m_propGO = propItem;

                        if (propItem == null || propMountPoint == null)
                        {
                            Debug.Log ("Error in prop");
                        }
                        Animator animator = propItem.GetComponent<MagicMe> ().animator;

                        if (animator != null)
                        {
                            if (propMountPoint.m_allowSitting)
                            {
                                animator.SetBool("AllowSitting", true);
                            }
                            else
                            {
                                animator.SetBool("AllowSitting", false);
                            }
                        }

                        // The prop's old mount, if it still holds a prop, is freed before the prop
                        // is linked to the new mount and to the charm that spawned it.
                        PropController pc = propItem.GetComponent<PropController>();

                        if (pc != null)
                        {
                            Debug.Log("CLICK PC");
                            if (pc.m_currentMountPoint != null && pc.m_currentMountPoint.m_propGO != null)
                            {
                                pc.m_currentMountPoint.m_propGO = null;
                                pc.m_currentMountPoint.m_isTaken = false;
                            }
                            pc.m_currentMountPoint = null;
                            pc.m_currentMountPoint = propMountPoint;
                            propMountPoint.m_propGO = propItem;
                            pc.m_spawnerCharm = m_ObjectBeingDragged;

                        }

                        // The mount is marked taken and the prop is snapped to its position and
                        // rotation before the placement is written to the level inventory and
                        // saved.
                        propMountPoint.m_isTaken = true;
                        propItem.transform.position = propMountPoint.transform.position;
                        propItem.transform.rotation = propMountPoint.transform.rotation;

						NUSingleton<EditorLevelInventory>.Instance.PlaceItem (Application.loadedLevelName, m_EditorItem.id, propMountPoint.m_mountPointId, 0);
						NUSingleton<EditorLevelInventory>.Instance.SavePersistentItems();

						m_returnedProp = false;


                    }
                }
                else
                {
                    haveRoomForProp = false;
                }
                Debug.Log("Screen Position: " + point);
            }
        }

        // Runs for both outcomes, so the charm and any group it carries leave their selected
        // state.
        if (m_ObjectBeingDragged != null)
        {
            InteractiveCharmObject ico = m_ObjectBeingDragged.GetComponent<InteractiveCharmObject>();
            if (ico != null)
            {
                ico.SetCharmState(false);
            }
            EditableGroupObject groupObject = m_ObjectBeingDragged.GetComponent<EditableGroupObject>();
            if (groupObject != null)
            {
                groupObject.DeselectObejctFromEdit();
            }
        }

        //Allow going back to MenuChoice
        NUSingleton<GlobalDataStore>.Instance.m_WorldItemInteration = false;

        //Sequence of event handling on prop placed and not placed
        if (!haveRoomForProp)
        {
            // On a failed placement the charm is released at once; the Cancelled broadcast carries
            // its category and the charm itself.
            NUBroadcastMessenger<string, string, GameObject>.Broadcast("PropItemAction", "Cancelled", m_EditorItem.categories[0].id, m_ObjectBeingDragged);
            m_ObjectBeingDragged = null;
            return;
        }

        // Invoke looks the method up by name; StartPlacing cancels this and runs it early if a new
        // charm is picked within the delay.
        Invoke("HandleSelectedObject", 0.3f);
    }

    /// <summary>
    /// Finishes a placement: the charm is moved to layer 9, hidden, reported as Placed and
    /// released. It returns at once when no charm is held.
    /// </summary>
    void HandleSelectedObject()
    {
        if (m_ObjectBeingDragged == null)
        {
            return;
        }

        m_ObjectBeingDragged.layer = 9; //BuildingProp;
        m_ObjectBeingDragged.SetActive(false);

        NUBroadcastMessenger<string, string, GameObject>.Broadcast("PropItemAction", "Placed", m_EditorItem.categories[0].id, m_ObjectBeingDragged);
        m_ObjectBeingDragged = null;
    }

    void Update()
    {
    }

    void OnDestroy()
    {
        NUBroadcastMessenger<string, string, PointerEventData>.RemoveListener("UIEvent", UIEventHandler);
    }

    //Only when selected a charm
    public void StartPlacing(PointerEventData eventData)
    {
        // Set before anything under the pointer is checked, so the next click goes to
        // FinishPlacing even if no charm was hit.
        isSelected = true;
        Debug.Log("Dragger Started");
        if (eventData.pointerEnter != null)
        {
            NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Sound/sfxToolTake");

            GameObject newPoped = eventData.pointerEnter;
            InteractiveCharmObject ico = newPoped.GetComponent<InteractiveCharmObject>();

            if (ico != null)
            {
                // A placement still waiting on its delay is finished first, so that charm is the
                // one hidden and reported, not the newly picked one.
                if (IsInvoking("HandleSelectedObject"))
                {
                    CancelInvoke("HandleSelectedObject");
                    HandleSelectedObject();
                }
                if (!ico.IsInMenu)
                {
                    return;
                }
                m_ObjectBeingDragged = eventData.pointerEnter;
                ico.SetCharmState(true);
                Animator anim = m_ObjectBeingDragged.GetComponent<Animator>();
                if (anim != null)
                {
                    anim.enabled = false;
                }

                // Marks that a world item is being handled; FinishPlacing clears it again.
                NUSingleton<GlobalDataStore>.Instance.m_WorldItemInteration = true;

                m_EditorItem = NUSingleton<NUItemDatabase>.Instance.GetItemById(ico.m_inventoryItemId);

                if (m_EditorItem != null)
                {
                    // Reset is broadcast before Placing, and both only when the charm's inventory
                    // id resolves to an item.
                    NUBroadcastMessenger<string, string, GameObject>.Broadcast("PropItemAction", "Reset", m_EditorItem.categories[0].id, m_ObjectBeingDragged);
                }

                if (m_EditorItem != null)
                {
                    NUBroadcastMessenger<string, string, GameObject>.Broadcast("PropItemAction", "Placing", m_EditorItem.categories[0].id, m_ObjectBeingDragged);
                }
            }
        }
    }

    /// <summary>
    /// Returns the first T found on go or its nearest ancestor, or null. Example: with go under
    /// parent P under root R and only R having T, it checks go, then P, then R and returns R's
    /// component.
    /// </summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }
        var comp = go.GetComponent<T>();

        if (comp != null)
        {
            return comp;
        }

        Transform t = go.transform.parent;
        while (t != null && comp == null)
        {
            comp = t.gameObject.GetComponent<T>();
            t = t.parent;
        }

        return comp;
    }
}
