/*
 * Lets a placed physics object take part in editing: it wears an editing material while selected,
 * is held to vertical motion only in editor mode, and is destroyed on delete-all. Objects with
 * m_grouped set neither listen for editor clicks nor announce their own removal, leaving that to a
 * containing object such as EditableGroupObject.
 */
using UnityEngine;

public class EditablePhysicsObject : MonoBehaviour
{
    public Material EditingObjectMaterial;
    public Texture iconTexture;
    public Material iconMaterial;
    public string m_inventoryItemId;
    public bool m_grouped;
    /// <summary>
    /// Material captured on select and put back on deselect; it is only set when both select checks
    /// pass.
    /// </summary>
    Material m_originalMaterial;
    void Awake()
    {
        if (!m_grouped)
        {
            NUBroadcastMessenger<string>.AddListener("EditorClicked", MsgHdl);
        }

        if (iconTexture != null)
        {
            // Reading materials gives this renderer its own material copies, so the icon texture
            // changes this object only.
            gameObject.GetComponent<MeshRenderer>().materials[0].SetTexture("_MainTex", iconTexture);
        }
    }

    public void MsgHdl(string msg)
    {
        if ("DeleteAllButton" == msg)
        {
            Destroy(gameObject);
        }

    }

    void OnDestroy()
    {
        if (!m_grouped)
        {
            NUBroadcastMessenger<string, GameObject>.Broadcast("PhysicsObjectAction", "Removed", gameObject);
            NUBroadcastMessenger<string>.RemoveListener("EditorClicked", MsgHdl);
        }
    }

    void Update()
    {
        if(gameObject.rigidbody != null)
        {
            // Constraints are compared before being written, so they are only set when editor mode
            // flips; in editor mode only vertical movement stays free.
            if (NUSingleton<GlobalDataStore>.Instance.m_EditorMode && gameObject.rigidbody.constraints != (RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation))
            {
                gameObject.rigidbody.constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;   
            }
            else if (!NUSingleton<GlobalDataStore>.Instance.m_EditorMode && gameObject.rigidbody.constraints != RigidbodyConstraints.None)
            {
                gameObject.rigidbody.constraints = RigidbodyConstraints.None;
            }
        }
    }

    public void SelectObjectForEdit()
    {
        if (EditingObjectMaterial == null)
        {
            return;
        }

        if (gameObject.GetComponent<MeshRenderer>() == null)
        {
            return;
        }

        m_originalMaterial = gameObject.GetComponent<MeshRenderer>().sharedMaterial;
        gameObject.GetComponent<MeshRenderer>().material = EditingObjectMaterial;

        if (gameObject.rigidbody != null)
        {
            // A kinematic body is not moved by physics while the object is being edited.
            gameObject.rigidbody.isKinematic = true;
        }
    }

    public void DeselectObejctFromEdit()
    {
        if (EditingObjectMaterial == null)
        {
            return;
        }

        if (gameObject.GetComponent<MeshRenderer>() == null)
        {
            return;
        }

        // This destroys the renderer's instanced editing material and restores the one saved on
        // select. Kinematic is reverted only when the same early-return checks pass as on select.
        DestroyImmediate(renderer.material);
        renderer.material = m_originalMaterial;

        if (gameObject.rigidbody != null)
        {
            gameObject.rigidbody.isKinematic = false;
        }
    }
}
