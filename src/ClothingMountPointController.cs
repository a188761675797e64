/*
 * Dresses a character by swapping the skinned meshes on a set of body sockets for prefabs listed
 * in outfit items. Awake loads the items whose category is Outfit and whose tag is m_characterId,
 * and finds the child Animator. EquipRandomOutfit plays a spin, and one second later DelayedChange
 * steps to the next outfit in list order and hands it to EquipOutfitItem, which other code can
 * also call directly with any item. EquipOutfitItem destroys the objects it spawned on its last
 * call before spawning the new set, so at most one outfit's prefabs exist at a time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ClothingMountPointController : MonoBehaviour
{
    public string m_characterId;

    public GameObject m_hatSocket;
    public GameObject m_hairSocket;
    public GameObject m_chestSocket;
    public GameObject m_dressSocket;
    public GameObject m_leftArmSocket;
    public GameObject m_rightArmSocket;
    public GameObject m_pantsSocket;
    public GameObject m_leftLegSocket;
    public GameObject m_rightLegSocket;
    public GameObject m_skeletonRoot;
    public GameObject m_socketParent;

    [SerializeField]
    public List<NUItem> m_Outfits;
    /// <summary>
    /// Instances spawned by the last EquipOutfitItem call; they are destroyed and the list is
    /// cleared at the start of the next call.
    /// </summary>
    public List<GameObject> m_EquippedDressGOs;
    public string m_currentOutfitId;
    Animator anim;

    /// <summary>
    /// Position in m_Outfits of the outfit last picked by DelayedChange; it starts at 0, so the
    /// first change equips index 1.
    /// </summary>
    private int outfitIndex;

    private void Awake()
    {
        m_Outfits = NUSingleton<NUItemDatabase>.Instance.GetItemsByCategoryAndTag("Outfit", m_characterId);
        m_EquippedDressGOs = new List<GameObject>();
        m_currentOutfitId = "default";
        anim = GetComponentInChildren<Animator>();
    }
	public void EquipRandomOutfit()
	{
		anim.SetTrigger("Spin");
		// Invoke finds the method by its name string, so renaming DelayedChange breaks this call
		// without a compile error; the one-second delay lets the spin start before the clothes
		// change.
		Invoke("DelayedChange", 1);

	}
    public void DelayedChange()
    {
        NUItem nextOutfit = m_Outfits[0];

        // Advances with wrap-around: with three outfits, outfitIndex goes from 0 to 1, from 1 to
        // 2, then from 2 to 0, because 3 - 1 > 2 is false.
        if (m_Outfits.Count - 1 > outfitIndex)
        {
            outfitIndex++;
        }
        else
        {
            outfitIndex = 0;
        }
        nextOutfit = m_Outfits[outfitIndex];
        m_currentOutfitId = nextOutfit.id;
        EquipOutfitItem(nextOutfit);

    }

    /// <summary>
    /// Sockets left unassigned are skipped rather than touched.
    /// </summary>
    public void SetAllSocketsActive(bool state)
    {
        if (m_hatSocket != null)
        {
            m_hatSocket.SetActive(state);
        }

        if (m_hairSocket != null)
        {
            m_hairSocket.SetActive(state);
        }

        if (m_chestSocket != null)
        {
            m_chestSocket.SetActive(state);
        }

        if (m_dressSocket != null)
        {
            m_dressSocket.SetActive(state);
        }

        if (m_leftArmSocket != null)
        {
            m_leftArmSocket.SetActive(state);
        }

        if (m_rightArmSocket != null)
        {
            m_rightArmSocket.SetActive(state);
        }

        if (m_pantsSocket != null)
        {
            m_pantsSocket.SetActive(state);
        }

        if (m_leftLegSocket != null)
        {
            m_leftLegSocket.SetActive(state);
        }

        if (m_rightLegSocket != null)
        {
            m_rightLegSocket.SetActive(state);
        }
    }

    public void EquipOutfitItem(NUItem oufit)
    {
        // On an inactive object nothing is destroyed or spawned, and the previous outfit stays in
        // place.
        if (!gameObject.activeSelf)
        {
            return;
        }

        // All sockets are shown first so that slots the new outfit doesn't mention fall back to
        // their base mesh; the loop below then hides each slot it replaces.
        SetAllSocketsActive(true);

        foreach (GameObject equippedDressGO in m_EquippedDressGOs)
        {
            DestroyImmediate(equippedDressGO);
        }
        m_EquippedDressGOs.Clear();

        foreach (NUAssetContainer asset in oufit.assets)
        {
            if (asset.id == NUAssetContainer.Identifier.Prefab)
            {
                Debug.Log("Equiping: " + asset.tag);
                SkinnedMeshRenderer renderer = null;
                // The asset's tag picks which body socket's SkinnedMeshRenderer is replaced; only
                // these nine lowercase names select a socket.
                switch (asset.tag)
                {
                    case "pants":
                        renderer = m_pantsSocket.GetComponent<SkinnedMeshRenderer>();
                        break;
                    case "hat":
                        renderer = m_hatSocket.GetComponent<SkinnedMeshRenderer>();
                        break;
                    case "hair":
                        renderer = m_hairSocket.GetComponent<SkinnedMeshRenderer>();
                        break;
                    case "chest":
                        renderer = m_chestSocket.GetComponent<SkinnedMeshRenderer>();
                        break;
                    case "dress":
                        renderer = m_dressSocket.GetComponent<SkinnedMeshRenderer>();
                        break;
                    case "leftarm":
                        renderer = m_leftArmSocket.GetComponent<SkinnedMeshRenderer>();
                        break;
                    case "rightarm":
                        renderer = m_rightArmSocket.GetComponent<SkinnedMeshRenderer>();
                        break;
                    case "leftleg":
                        renderer = m_leftLegSocket.GetComponent<SkinnedMeshRenderer>();
                        break;
                    case "rightleg":
                        renderer = m_rightLegSocket.GetComponent<SkinnedMeshRenderer>();
                        break;
                    default:
                        break;
                }
                renderer.gameObject.SetActive(false);
                // "default" and "off" end only this asset; the assets listed after them are
                // still equipped.
                if (asset.assetRef == "default")
                {
                    renderer.gameObject.SetActive(true);
                    continue;
                }
                if (asset.assetRef == "off")
                {
                    renderer.gameObject.SetActive(false);
                    continue;
                }

                // Any other assetRef is loaded as a prefab from Resources; its ReparentSkinnedMesh
                // gets m_skeletonRoot and the socket's renderer, and the instance is parented
                // under m_socketParent.
                GameObject go = (GameObject)Instantiate(Resources.Load(asset.assetRef, typeof(GameObject)));
                m_EquippedDressGOs.Add(go);
                ReparentSkinnedMesh reparent = go.GetComponent<ReparentSkinnedMesh>();
                reparent.skeletonRoot = m_skeletonRoot;
                reparent.ReParentSkeletonToMeshBones(renderer);
                go.transform.parent = m_socketParent.transform;

            }
        }
    }

    void Start()
    {

    }
}
