/*
 * Marks a scene object for level saving and supplies its prefab id.
 */
using UnityEngine;

public class PStoreObject : MonoBehaviour
{
	public string prefabID;
	public bool CanSave;
}
