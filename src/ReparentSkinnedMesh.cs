using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ReparentSkinnedMesh : MonoBehaviour
{

    [SerializeField]
    public List<string> m_boneNames;
    public SkinnedMeshRenderer parentSkinnedMesh;
    public SkinnedMeshRenderer originalSkinnedMeshToBakeFrom;
    public GameObject skeletonRoot;

    void Awake() { }

    /// <summary>
    /// Records the bone names of originalSkinnedMeshToBakeFrom so they can be matched by name
    /// later. It replaces any earlier list.
    /// </summary>
    public void BakeSomeBones()
    {
        m_boneNames = new List<string>();
        if (originalSkinnedMeshToBakeFrom != null)
        {
            foreach (Transform t in originalSkinnedMeshToBakeFrom.bones)
            {
                Debug.Log("Baking Bone:" + t.name);
                m_boneNames.Add(t.name);

            }
        }
    }
    /// <summary>
    /// The search includes gameObject itself. With duplicate names, the first in hierarchy order
    /// wins.
    /// </summary>
    public static GameObject FindInChildrenRecursive(GameObject gameObject, string name)
    {
        foreach (Transform t in gameObject.GetComponentsInChildren<Transform>())
        {
            if (t.name == name)
            {
                return t.gameObject;
            }
        }

        return null;
    }


    /// <summary>
    /// Reparent a SkinnedMesh to a Skeleton.
    /// How it works: First make a copy of the skinnedmesh you want to reparent, whill include all bones. Then this iterates thru the list of strings of bonenames (hopefully built at bake time) and finds all the right bones in the new skeleton and put into bonearray.
    /// </summary>
    /// <param name="smr">The Skinned Mesh whose root bone is used</param>
    public void ReParentSkeletonToMeshBones(SkinnedMeshRenderer smr)
    {
        parentSkinnedMesh = smr;
        SkinnedMeshRenderer skinnedMesh = originalSkinnedMeshToBakeFrom;
        // This changes originalSkinnedMeshToBakeFrom itself, not a copy.
        skinnedMesh.rootBone = smr.rootBone;
        List<Transform> skeletonBones = new List<Transform>();

        // Names not found under skeletonRoot are dropped, so the bones array can be shorter than
        // the baked list, shifting indices.
        foreach (string boneName in m_boneNames)
        {
            GameObject boneObject = FindInChildrenRecursive(skeletonRoot, boneName);
            if (boneObject != null)
            {
                Transform boneWeNeed = boneObject.transform;

                Debug.Log("Baking Added:" + boneWeNeed);
                skeletonBones.Add(boneWeNeed);

            }
        }
        skinnedMesh.bones = skeletonBones.ToArray();

    }



    // Use this for initialization
    void Start()
    {
    }
}
