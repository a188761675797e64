/*
 * A palette cell for one editor item: it shows the item's icon and how many more may be placed,
 * and lets the user drag a copy of the icon out to place the item in the 3D scene. It implements
 * no drag interfaces itself; its public OnBeginDrag, OnDrag and OnEndDrag are driven by
 * DragViewFromScrollView. Initialize must run first, since it subscribes to "PhysicsObjectAction"
 * and sets m_EditorItem, which the handler and OnEndDrag read. A successful drop broadcasts
 * "Added" on that same channel, so the matching cell recounts its remaining amount and fades out
 * when none are left.
 */
using System;
using NinjaUtilityExtensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class EditorPanelScrollViewCell : MonoBehaviour {

    /// <summary>
    /// Upper limit for this item; the shown count is this minus the number already placed, as
    /// reported by GlobalDataStore.
    /// </summary>
    public int availableAmount = 0;
    GameObject m_DraggingIcon;
    RectTransform m_DraggingPlane;
    public Image m_IconImage, m_DragIconImage;
    
    public UnityEngine.UI.Text amountLabel;
    public Image AmountAvailableIcon;
    
    public NUItem m_EditorItem; 
    public bool dragOnSurfaces = true;
    /// <summary>
    /// Cleared when nothing remains; DragViewFromScrollView drops a cell whose canDrag is false.
    /// </summary>
    public bool canDrag = true;
	
    public void Initialize(NUItem editorItem) {
        NUBroadcastMessenger<string,GameObject>.AddListener("PhysicsObjectAction",PhysicsObjectAction);
        m_EditorItem = editorItem;
        // The first label shows the full limit, before any placed objects are counted.
        amountLabel.text = ""+availableAmount;
        
        // Both icon images get the sprite from each Textr asset, so if several exist the last one
        // wins.
        foreach(var asset in editorItem.assets) {
            if(asset.id == NUAssetContainer.Identifier.Textr) {
                var iconSprite = (Sprite)Instantiate(Resources.Load(asset.assetRef,typeof(Sprite)));
                m_IconImage.sprite = iconSprite;
                m_DragIconImage.sprite = iconSprite;
            }
            
        }                
    }
    void OnDestroy() {
        // Unsubscribes so a destroyed cell is no longer called by later broadcasts.
        NUBroadcastMessenger<string,GameObject>.RemoveListener("PhysicsObjectAction",PhysicsObjectAction);
        
    }
    /// <summary>
    /// Ignores objects with no PStoreObject or with another prefabID. Example: limit 3 with two
    /// placed shows 1 and stays draggable; with three placed it shows 0, canDrag goes false, the
    /// icon fades to half alpha and the amount icon fades to red.
    /// </summary>
    void PhysicsObjectAction(string action, GameObject go) {
        if(go == null)
            return;
        PStoreObject storeObj = go.GetComponent<PStoreObject>();
        if(storeObj == null)
            return;
        if(storeObj.prefabID != m_EditorItem.id)
            return;
        var NumberAvailable = availableAmount - GlobalDataStore.Instance.GetNumberOfEditorObjectsforID(m_EditorItem.id);
        amountLabel.text = ""+NumberAvailable;
        
        //Toggle it on or off if it is greater than 0
        if(NumberAvailable > 0) {
            canDrag = true;
            
            // Keeps the icon's RGB and changes only alpha, so the cross-fade (0.5 s, alpha
            // included) just restores full opacity.
            var iconcolor = new Color(m_IconImage.color.r,m_IconImage.color.g,m_IconImage.color.b,1);
            var amountColor = new Color(75f/255f, 227f/255f, 0f/255f,1);
            AmountAvailableIcon.CrossFadeColor(amountColor,0.5f,false,true);
            m_IconImage.CrossFadeColor(iconcolor,0.5f,false,true);
        }
        else {
            canDrag = false;

            var iconcolor = new Color(m_IconImage.color.r,m_IconImage.color.g,m_IconImage.color.b,0.5f);
            m_IconImage.CrossFadeColor(iconcolor,0.5f,false,true);

            var amountColor = new Color(227f / 255f, 25f / 255f, 25f / 255f, 1f);
            AmountAvailableIcon.CrossFadeColor(amountColor, 0.5f, false, true);
        }
        
    }
    public void OnBeginDrag (PointerEventData eventData) {
        // Without a parent Canvas no icon is made, and OnDrag then skips positioning because
        // m_DraggingIcon is null.
        var canvas = FindInParents<Canvas>(gameObject);
        if (canvas == null)
            return;
        
        // We have clicked something that can be dragged.
        // What we want to do is create an icon for this.
        m_DraggingIcon = new GameObject("icon");
		
        m_DraggingIcon.transform.SetParent (canvas.transform, false);
        // Last sibling draws above the rest of the canvas.
        m_DraggingIcon.transform.SetAsLastSibling();
		
        Image image = m_DraggingIcon.AddComponent<Image>();
        CanvasGroup canvasGroup = m_DraggingIcon.AddComponent<CanvasGroup>();
        // The icon must not block raycasts, so OnEndDrag's pointer raycast reports what lies under
        // it rather than the icon.
        canvasGroup.blocksRaycasts = false;
        // The drag icon copies this cell's own required Image sprite and is then drawn at half
        // scale.
        image.sprite = GetComponent<Image>().sprite;
        
        image.transform.localScale = image.transform.localScale*0.5f;
        
        if (dragOnSurfaces)
            m_DraggingPlane = transform as RectTransform;
        else
            m_DraggingPlane = canvas.transform as RectTransform;
        
        SetDraggedPosition(eventData);
    }

    public void OnDrag (PointerEventData data) {
        if (m_DraggingIcon != null)
            SetDraggedPosition(data);
    }

    void SetDraggedPosition(PointerEventData data) {
        // With dragOnSurfaces, the plane follows whatever UI rect the pointer is over, so the icon
        // also takes that rect's rotation.
        if (dragOnSurfaces && data.pointerEnter != null && data.pointerEnter.transform as RectTransform != null)
            m_DraggingPlane = data.pointerEnter.transform as RectTransform;

        var rt = m_DraggingIcon.GetComponent<RectTransform>();
        Vector3 globalMousePos;
        
        // The icon only moves when the screen point meets the plane; otherwise it stays where it
        // was.
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle(m_DraggingPlane, data.position, data.pressEventCamera, out globalMousePos)) {
            rt.position = globalMousePos;
            rt.rotation = m_DraggingPlane.rotation;
        }
    }

    /// <summary>
    /// Dropping over anything under a ScrollRect cancels placement. Otherwise, for each Prefab
    /// asset, a ray from the main camera through the pointer picks the target: a clothing mount
    /// equips the item; a prop mount gets a loaded instance on a random free mount point. A hit
    /// with neither component, or no free mount point, places nothing.
    /// </summary>
    public void OnEndDrag (PointerEventData eventData) {
        if(m_DraggingIcon != null)
            Destroy(m_DraggingIcon);
        //Place Object
        var scrollRect = FindInParents<ScrollRect>(eventData.pointerCurrentRaycast.gameObject);
        if(scrollRect != null)
            return;
        foreach(var asset in m_EditorItem.assets) {
            if(asset.id == NUAssetContainer.Identifier.Prefab) {
                Vector3 screenpos = new Vector3(eventData.position.x,eventData.position.y,0);
                Ray ray = Camera.main.ScreenPointToRay(screenpos);
                RaycastHit hit;
                
                if(Physics.Raycast(ray,out hit)) {
                    var hitController = hit.transform.gameObject.GetComponent<ClothingMountPointController>();
                    if(hitController != null) {
                        // Equipping neither instantiates nor broadcasts, so the available count is
                        // not recounted here.
                        hitController.EquipOutfitItem(m_EditorItem);
                        return;
                    }
                    var hitPropMount = hit.transform.gameObject.GetComponent<PropMountPointController>();
                    if(hitPropMount == null) {
                        return;
                    }
                    GameObject freeMount = hitPropMount.GetRandomMountPoint();
                    if(freeMount == null) {
                        return;
                    }
                    PropMountPoint mountPoint = freeMount.GetComponent<PropMountPoint>();
                    var anObject = (GameObject)Instantiate(Resources.Load(asset.assetRef,typeof(GameObject)));
                    // Tagging with the item id lets PhysicsObjectAction match this object to its
                    // cell when counting.
                    anObject.AddComponent<PStoreObject>().prefabID = m_EditorItem.id;
                    
                    Debug.Log("HitTransform: "+hit.transform.name);
                    Debug.Log("HitTransformPosition: "+hit.transform.position);
                    // Marks the mount point taken before the "Added" broadcast, which makes the
                    // matching cell recount its remaining amount.
                    mountPoint.m_isTaken = true;
                    anObject.transform.position = mountPoint.transform.position;
                    NUBroadcastMessenger<string,GameObject>.Broadcast("PhysicsObjectAction","Added",anObject);
                }
                Debug.Log("Screen Position: "+screenpos);
            }
        }
    }

    /// <summary>
    /// Same lookup as DragViewFromScrollView.FindInParents: go first, then each parent upward, null
    /// if none has T.
    /// </summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null) return null;
        var comp = go.GetComponent<T>();

        if (comp != null)
            return comp;
        
        Transform t_ = go.transform.parent;
        while (t_ != null && comp == null)
        {
            comp = t_.gameObject.GetComponent<T>();
            t_ = t_.parent;
        }
        return comp;
    }
}
