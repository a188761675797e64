/*
 * Deletes a group of editable objects when the editor reports the delete-all button, and passes
 * edit selection and deselection on to its child objects that carry EditablePhysicsObject. On
 * destruction it announces its removal and drops its listener.
 */
using UnityEngine;

public class EditableGroupObject : MonoBehaviour
{

    void Awake()
    {
        NUBroadcastMessenger<string>.AddListener("EditorClicked", MsgHdl);
    }

    public void MsgHdl(string msg)
    {
        if ("DeleteAllButton" == msg)
        {
            DestroyImmediate(gameObject);
        }
    }

    /// <summary>
    /// Only immediate children are visited; deeper descendants are not reached.
    /// </summary>
    public void SelectObjectForEdit()
    {
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            GameObject child = gameObject.transform.GetChild(i).gameObject;
            EditablePhysicsObject epo = child.GetComponent<EditablePhysicsObject>();
            if (epo != null)
            {
                epo.SelectObjectForEdit();
            }
        }
    }

    public void DeselectObejctFromEdit()
    {
        for (int i = 0; i < gameObject.transform.childCount; i++)
        {
            GameObject child = gameObject.transform.GetChild(i).gameObject;
            EditablePhysicsObject epo = child.GetComponent<EditablePhysicsObject>();
            if (epo != null)
            {
                epo.DeselectObejctFromEdit();
            }
        }
    }

    /// <summary>
    /// Removal is broadcast as the PhysicsObjectAction Removed with this group as the object, and
    /// the listener added in Awake is then removed.
    /// </summary>
    void OnDestroy()
    {
        NUBroadcastMessenger<string, GameObject>.Broadcast("PhysicsObjectAction", "Removed", gameObject);
        NUBroadcastMessenger<string>.RemoveListener("EditorClicked", MsgHdl);
    }
}
