/*
 * Builds and runs a charm menu laid out as a row of slots over a longer ring of charms. In dynamic
 * mode Awake creates one charm per inventory item, puts the first ones into the slot transforms
 * and parks the rest under offscreenCharms. Slots are linked as a list and charms as a closed ring
 * through their prev and next references. Rotation messages shift every shown charm one slot along
 * the ring, and prop messages close a gap when a charm is placed out or push charms along when one
 * is returned, all animated by MoveToOrigin coroutines.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ChainLinkMenu : MonoBehaviour {
	// MemberVars
	public List<ChainLinkObject> m_chainObjectsContainers;
	/// <summary>
	/// Item i gets slot i only while i is below this count; later items go offscreen.
	/// </summary>
	public List<Transform> m_chainObjectsSlots;
	/// <summary>
	/// Overwritten by FindInsertIndex at the start of every prop action.
	/// </summary>
	public int m_returnItemToIndex = 3;
	
	/// <summary>
	/// Every charm that belongs to the menu, shown or offscreen; its size against the slot count
	/// decides whether the wheel can rotate.
	/// </summary>
	public List<InteractiveCharmObject> m_lCharmContainer;
	public string m_levelName;
	public bool isDynamic = true;
	public bool isCollapsedAtStart = false;
	public Transform offscreenCharms;
	
	//Excluded Items
	public string[] excludedItemIDs;
	
	// Methods
	public GameObject m_itemBeingPlaced;
	/// <summary>
	/// Slot transform whose container gets isAnchor; the backward walk in ReassignCharms won't pull
	/// a charm out of that slot.
	/// </summary>
	public Transform anchorObject;
	
	// Change scroll direction, for levels with 4 charmicons.
	private bool altScroll;
	
	void Awake() {
		if (isDynamic) {
			// Populates Chain with the items in Inv DB
			// Categories are defined by the order in which they are processed
			// Tags being the next, whatever is not categorized / not present will go behind the main categories in the order they were assigned
			List<NUItem> levelItems = NUSingleton<NUItemDatabase>.Instance.GetItemsByCategory("Pet");
			levelItems.AddRange(NUSingleton<NUItemDatabase>.Instance.GetItemsByCategory("Character"));
			levelItems.AddRange(NUSingleton<NUItemDatabase>.Instance.GetItemsByTag(m_levelName));
			
			List<NUItem> filteredList = new List<NUItem>();
			foreach (NUItem item in levelItems) {
				bool addToMenu = true;
				
				foreach(string excludedItemID in excludedItemIDs) {
					if(item.id == excludedItemID) {
						addToMenu = false;
					}
				}
				
				if(addToMenu) {
					filteredList.Add(item);
				}
			}
			
			int i = 0;
			ChainLinkObject firstChainObject = null;
			ChainLinkObject prevChainObject = null;
			
			m_lCharmContainer = new List<InteractiveCharmObject>();
		
			foreach (NUItem item in filteredList) {
				// Instantiate ChainLink Prefab
				GameObject clo = (GameObject)Instantiate(Resources.Load("UI/CharmIcon", typeof(GameObject)));
				clo.transform.SetParent(gameObject.transform);

				// Init clOBJ
				ChainLinkObject CLOComponent = clo.GetComponent<ChainLinkObject>();
				CharmIconAnimation charmAnimComponent = clo.GetComponent<CharmIconAnimation>();
				// The origin is recorded right after parenting and before the slot position is
				// applied.
				charmAnimComponent.SetOrigin(clo.transform.localPosition);
				InteractiveCharmObject CO = CLOComponent.m_linkObject.GetComponent<InteractiveCharmObject>();
				m_lCharmContainer.Add(CO);

				// Example with 4 slots and 6 items: items 0 to 3 take the slots and become
				// containers, items 4 and 5 go offscreen with no current_CLO.
				if (m_chainObjectsSlots.Count > i) {
					Transform t = m_chainObjectsSlots[i];
					if(anchorObject==t) {
						CLOComponent.isAnchor = true;
					}
					clo.transform.position = t.position;
					m_chainObjectsContainers.Add(CLOComponent);
					
					CO.current_CLO = CLOComponent;
				} else {
					clo.transform.parent = offscreenCharms; // hide items that do not fit in the vieport
				}
				
				CO.m_inventoryItemId = filteredList[i].id;

				if (i == 0) {
					firstChainObject = CLOComponent;
				}
				if (prevChainObject != null) {
					CLOComponent.m_prev_clo = prevChainObject;
					CO.prev_ICO = prevChainObject.m_linkObject.GetComponent<InteractiveCharmObject>();
				}
				
				// Colour comes from the item's first category only, so a level-tagged item whose
				// first category is Pet is still yellow.
				switch(filteredList[i].categories[0].id) {
					case "Character" :
						CO.IconColor = CharmColorEnum.Pink;
						break;
					case "Pet" :
						CO.IconColor = CharmColorEnum.Yellow;
						break;
					default :
						CO.IconColor = CharmColorEnum.Green;
						break;
				}             
				
				// Runs after id and colour are set but before this charm's next_ICO is linked.
				CO.Initialize();
				
				if (prevChainObject != null) {
					prevChainObject.m_next_clo = CLOComponent;
					InteractiveCharmObject iCO = prevChainObject.m_linkObject.GetComponent<InteractiveCharmObject>();
					iCO.next_ICO = CO;
				}
				prevChainObject = CLOComponent;
				
				
				// On the last item the ring is closed both ways, for slots and for charms.
				if (filteredList.Count - 1 == i) {
					firstChainObject.m_prev_clo = CLOComponent;
					CLOComponent.m_next_clo = firstChainObject;
					CO.next_ICO = firstChainObject.m_linkObject.GetComponent<InteractiveCharmObject>();
					InteractiveCharmObject firstCO = firstChainObject.m_linkObject.GetComponent<InteractiveCharmObject>();
					firstCO.prev_ICO = CO;
				} 
				
				i++;
			}
			
			// The shown slots are then cut into a line with open ends while the charm ring stays
			// closed, so walks over slots stop at a null neighbour and reach offscreen charms
			// through prev_ICO and next_ICO. At least one container must exist here.
			ChainLinkObject endRef = m_chainObjectsContainers[m_chainObjectsContainers.Count - 1];
			ChainLinkObject startRef = m_chainObjectsContainers[0];
			startRef.m_prev_clo = null;
			endRef.m_next_clo = null;
			// Listeners are added only in dynamic mode; OnDestroy removes them under the same
			// condition.
			NUBroadcastMessenger<string, string, GameObject>.AddListener("PropItemAction", new Callback<string, string, GameObject>(PropActionHDLR));
			NUBroadcastMessenger<float, float, float>.AddListener("RotateMenu", new Callback<float, float, float>(RotateMenu));
		} else {
			//Static CLO Create a charmlinks with an object 
			foreach (ChainLinkObject CLO in m_chainObjectsContainers) {
				CharmIconAnimation CAnim = CLO.GetComponent<CharmIconAnimation>();
				CAnim.SetOrigin (CLO.transform.localPosition);
			}

		}
		if (isCollapsedAtStart) {
			// The collapse runs 0.01 seconds later through Invoke rather than inside Awake.
			Invoke("collapse", 0.01f);
		}
	}
	
	private void collapse() {
		SetMode(false);
	}
	
	/// <summary>
	/// Returns the index of the first slot whose charm's item has this first category. With no
	/// match it returns Count % 2, so 5 slots give 1 and 4 give 0.
	/// </summary>
	public int FindInsertIndex(string category) {
		int i = 0;
		foreach(ChainLinkObject clo in m_chainObjectsContainers) {
			InteractiveCharmObject CO = clo.m_linkObject.GetComponent<InteractiveCharmObject>();
			if(CO != null) {
				NUItem item = NUSingleton<NUItemDatabase>.Instance.GetItemById(CO.m_inventoryItemId);
				if(item.categories[0].id==category) {
					// We found the right category of items, we return its index
					return i;
				}
			}
			i++;				
		}
		return m_chainObjectsContainers.Count % 2;
	}

	/// <summary>
	/// True when there are at least as many charms as slots: 4 slots and 4 charms give 4+1 &gt; 4,
	/// true; 3 charms give false.
	/// </summary>
	public bool CanRotateWheel() {
		Debug.Log("Objects in Wheel:"+m_lCharmContainer.Count);
		if (m_lCharmContainer.Count+1 > m_chainObjectsContainers.Count) {
			return true;
		}
		return false;
	}
	


	/// <summary>
	/// Refills slots after one was emptied, starting at clo. Forward walks toward the first slot,
	/// each slot taking its predecessor's charm; backward walks toward the last slot, each slot
	/// taking its successor's charm and the last slot pulling in the ring successor.
	/// </summary>
	public void ReassignCharms(ChainLinkObject clo, bool forward) {
		ChainLinkObject currClo = clo;
		bool endOfCLOChain = false;
		InteractiveCharmObject prevICO = null;
		if (forward) {
			while (!endOfCLOChain) {
				InteractiveCharmObject ICO;
				if (currClo.m_prev_clo == null) {
					
						// The first slot's own charm has not been replaced yet, so prev_ICO
						// reaches the ring charm just before it.
						ICO = currClo.m_linkObject.GetComponent<InteractiveCharmObject>().prev_ICO;
						endOfCLOChain = true;

				} else {
					ICO = currClo.m_prev_clo.m_linkObject.GetComponent<InteractiveCharmObject>();
				}
				
				currClo.m_linkObject = ICO.gameObject;
				ICO.current_CLO = currClo;
				ICO.gameObject.transform.parent = currClo.transform;
				ICO.gameObject.layer = currClo.gameObject.layer;
				StartCoroutine(MoveToOrigin(currClo.m_linkObject, new Vector3(0, 0, 0), 1.0f));
				currClo = currClo.m_prev_clo;
			}
		} else {
			while (!endOfCLOChain) {
				InteractiveCharmObject ICO = null;
				if (currClo.m_next_clo == null) {
					GameObject lastCharm = currClo.m_linkObject;
					// The emptied slot is the last one: its placed charm, still in the ring after the
					// previous slot's charm, gives the next charm to pull in.
					if(lastCharm == null && prevICO == null && currClo.m_prev_clo != null && currClo.m_prev_clo.m_linkObject != null) {
						lastCharm = currClo.m_prev_clo.m_linkObject.GetComponent<InteractiveCharmObject>().next_ICO.gameObject;
					}
					if(lastCharm != null) {
						ICO = lastCharm.GetComponent<InteractiveCharmObject>().next_ICO;
						if(ICO != null && ICO.current_CLO != null) {
							// A charm sitting in the anchor slot is not pulled out, so this slot
							// stays empty.
							if(ICO.current_CLO.isAnchor) {
								ICO = null;
							}
						}
					}
					endOfCLOChain = true;
					
				} else {
					GameObject g = currClo.m_next_clo.m_linkObject;
					if(g != null) {
						ICO = g.GetComponent<InteractiveCharmObject>();
					}
				}
				
				// Stops when the same charm would go into two slots in a row, and returns at once
				// if the first candidate is null.
				if(prevICO==ICO)  {
					return;
				}
				
				if (ICO != null) {
					currClo.m_linkObject = ICO.gameObject;
					ICO.current_CLO = currClo;
					ICO.gameObject.transform.parent = currClo.transform;
					ICO.gameObject.layer = currClo.gameObject.layer;
					StartCoroutine(MoveToOrigin(currClo.m_linkObject, new Vector3(0, 0, 0), 1.0f));
					currClo = currClo.m_next_clo;
					prevICO = ICO;
				} else {
					// Nothing to pull in (the next slot is empty), so the walk ends here.
					endOfCLOChain = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Puts charm into slot clo and pushes the following charms one slot toward the end. AddToMenu
	/// gets the slot's current charm and its ring predecessor. Each later slot then gets the
	/// next_ICO of the charm placed before it, and the last slot's old charm is sent offscreen with
	/// current_CLO cleared. The walk also stops if next_ICO leads back to the inserted charm.
	/// </summary>
	public void ReInsertCharms(ChainLinkObject clo, GameObject charm, bool forward) {
		ChainLinkObject currClo = clo;
		InteractiveCharmObject ICO = charm.GetComponent<InteractiveCharmObject>();
		InteractiveCharmObject baseICO = charm.GetComponent<InteractiveCharmObject>();
		GameObject pCLOGO = currClo.m_linkObject;
		InteractiveCharmObject pCLOICOM =  pCLOGO.GetComponent<InteractiveCharmObject>();
		ICO.AddToMenu(pCLOICOM.prev_ICO, pCLOICOM, currClo);
		bool endOfCLOChain = false;
		
		while (!endOfCLOChain) {
			Debug.Log("OBJECT BEING LOOKED AT:"+currClo.name+ " "+currClo.m_linkObject.name);
			if (currClo.m_next_clo == null) {
				
				if (currClo.m_linkObject != null) {
					currClo.m_linkObject.transform.parent = this.offscreenCharms;
					InteractiveCharmObject CO = currClo.m_linkObject.GetComponent<InteractiveCharmObject>();
					CO.current_CLO = null;
				}
				
				endOfCLOChain = true;
			} 
			Debug.Log("STUCK IN LOOP :(");
			if (ICO != null) {
				currClo.m_linkObject = ICO.gameObject;
				ICO.current_CLO = currClo;
				ICO.gameObject.transform.parent = currClo.transform;
				ICO.gameObject.layer = currClo.gameObject.layer;
				StartCoroutine(MoveToOrigin(currClo.m_linkObject, new Vector3(0, 0, 0), 1.0f));
				currClo = currClo.m_next_clo;
				InteractiveCharmObject nextICO = ICO.gameObject.GetComponent<InteractiveCharmObject>().next_ICO;
				ICO = nextICO;
			} else {
				endOfCLOChain = true;
			}
			
			if(baseICO == ICO) {
				endOfCLOChain = true;
			}
		}
	}
	
	/// <summary>
	/// Shifts every shown charm one slot. With up, the last slot's charm leaves and each slot takes
	/// its predecessor's: 4 slots holding a b c d, none offscreen, become d a b c. Down does the
	/// mirror from the first slot, the last slot taking its old charm's ring successor.
	/// </summary>
	public void RotateCharms(bool up, float time) {
		// With fewer charms than slots it only plays a short 3 degree wobble, and none while one
		// is running.
		if(!CanRotateWheel()) {
			if(rotateTweenRunning) {
				return;
			}
			float angle = 3f;
			if(up) {
				angle = -3f;
			}
			StartCoroutine(RotateToAcc(this.gameObject, new Vector3(0, 0, angle), time, 0.5f));
			return;
		}
		
		// Stops every coroutine on this menu, including moves still in flight, before new ones
		// start.
		StopAllCoroutines();
		
		ChainLinkObject currClo;
		
		// Choose the ChainLinkObject that will be replaced by the next.
		if (!up) {
			currClo = m_chainObjectsContainers[0];
		} else {
			currClo = m_chainObjectsContainers[m_chainObjectsContainers.Count-1];
		}
		bool endOfCLOChain = false;
		
		currClo.m_linkObject.transform.parent = offscreenCharms;
		// The leaving charm's path offset depends on whether every charm is in a slot.
		if(m_lCharmContainer.Count == this.m_chainObjectsContainers.Count)
		{
			if (!up) {
				StartCoroutine (MoveToPositionsChained (currClo.m_linkObject, currClo.m_linkObject.transform.localPosition + (new Vector3 (-20f, 20f, 0f)), new Vector3 (0f, 0f, 0f), time));
			} else {
				StartCoroutine (MoveToPositionsChained (currClo.m_linkObject, currClo.m_linkObject.transform.localPosition + (new Vector3 (-10f, 10f, 0f)), new Vector3 (0f, 0f, 0f), time));
			}
		} else {
			if (!up) {
				StartCoroutine (MoveToPositionsChained (currClo.m_linkObject, currClo.m_linkObject.transform.localPosition + (new Vector3 (-5f, 3f, 0f)), new Vector3 (0f, 0f, 0f), time));
			} else {
				StartCoroutine (MoveToPositionsChained (currClo.m_linkObject, currClo.m_linkObject.transform.localPosition + (new Vector3 (-5f, 15f, 0f)), new Vector3 (0f, 0f, 0f), time));
			}
		}
		currClo.m_linkObject.GetComponent<InteractiveCharmObject>().current_CLO = null;
		if (up) {
			while (!endOfCLOChain) {
				InteractiveCharmObject ICO;
				if (currClo.m_prev_clo == null) {
					ICO = currClo.m_linkObject.GetComponent<InteractiveCharmObject>().prev_ICO;
					endOfCLOChain = true;
				} else {
					ICO = currClo.m_prev_clo.m_linkObject.GetComponent<InteractiveCharmObject>();
				}
				
				if(ICO==null || ICO.gameObject==null) {
					Debug.Log("Menu Error");
				}
				currClo.m_linkObject = ICO.gameObject;
				ICO.current_CLO = currClo;
				ICO.gameObject.transform.parent = currClo.transform;
				ICO.gameObject.layer = currClo.gameObject.layer;
				StartCoroutine(MoveToOrigin(currClo.m_linkObject, new Vector3(0, 0, 0), time));
				currClo = currClo.m_prev_clo;
			}
		} else {
			while (!endOfCLOChain) {
				InteractiveCharmObject ICO;
				if (currClo.m_next_clo == null) {
					ICO = currClo.m_linkObject.GetComponent<InteractiveCharmObject>().next_ICO;
					endOfCLOChain = true;
				} else {
					ICO = currClo.m_next_clo.m_linkObject.GetComponent<InteractiveCharmObject>();
				}
				
				if (ICO.gameObject == null) {
					Debug.Log("Error in chain Menu");
				}
				currClo.m_linkObject = ICO.gameObject;
				ICO.current_CLO = currClo;
				ICO.gameObject.transform.parent = currClo.transform;
				ICO.gameObject.layer = currClo.gameObject.layer;
				StartCoroutine(MoveToOrigin(currClo.m_linkObject, new Vector3(0, 0, 0), time));
				currClo = currClo.m_next_clo;
			}
		}
	}
	
	
	public void PropActionHDLR(string action, string category, GameObject charmGO) {
		// Recomputed on every action, whatever its kind.
		m_returnItemToIndex = FindInsertIndex(category);
		List<ChainLinkObject> tmp = new List<ChainLinkObject>();
		bool isFirst = false;
		ChainLinkObject newAnchorPoint = null;
		
		// Handle 3 actions, Return Item, Place, Cancel.
		if (action == "Returned") {
			m_itemBeingPlaced = null;
			int i = 0;
			
			InteractiveCharmObject CO = charmGO.GetComponent<InteractiveCharmObject>();
			m_lCharmContainer.Add(CO);
			
			// A returned charm goes into slot 0 and pushes the others one slot toward the end.
			ReInsertCharms(m_chainObjectsContainers[0], charmGO, false);
		// Placing
		}	else if (action == "Placing") {
			
		}	else if (action == "Placed") {
			m_itemBeingPlaced = null;
			
			// Process the Chain Event.
			foreach(ChainLinkObject clo in m_chainObjectsContainers) {
				if (clo.m_linkObject==null || !clo.m_linkObject.activeSelf) {
					if (!isFirst) {
						clo.m_linkObject = null;
						isFirst = true;
						newAnchorPoint = clo;
					}
				}
			}
			
			// Let the wheel updateState based on the new anchor Point.
			if (isFirst) {
				ReassignCharms(newAnchorPoint, altScroll);
				InteractiveCharmObject CO = charmGO.GetComponent<InteractiveCharmObject>();
				// Three events go out per placement: stage with prop, prop alone and stage alone.
				NUSingleton<Flurry>.Instance.LogEventWithValue("Prop Placed", "Stage: " + m_levelName + " PropID: " + CO.m_inventoryItemId);
				NUSingleton<Flurry>.Instance.LogEventWithValue("Prop Placed", "PropID: " + CO.m_inventoryItemId);
				NUSingleton<Flurry>.Instance.LogEventWithValue("Prop Placed", "Stage: " + m_levelName);
				// Lowers the charm count that CanRotateWheel compares with the slots.
				m_lCharmContainer.Remove(CO);
				
				CO.RemoveFromMenu();
			}
		// Reset Menu.
		}	else if (action == "Cancelled") {
			m_itemBeingPlaced = null;
			NUSingletonMonoBehaviour<NUSoundManager>.Instance.Play("Sound/sfxToolReplace");
			
			// Equalize all Objects so they're visible.
			foreach(ChainLinkObject clo in m_chainObjectsContainers) {
				if (clo != null) {
					if (clo.m_linkObject != null) {
						clo.m_linkObject.layer = clo.gameObject.layer;
						StartCoroutine(MoveToOrigin(clo.m_linkObject, new Vector3(0, 0, 0), 1.0f));
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Slerps from the current rotation each frame with t = elapsed/time, so the turn eases out.
	/// </summary>
	private IEnumerator RotateTo(GameObject go, Vector3 toRotation, float time) {
		if(go == null) {
			yield return null;	
		}
		float elapsedTime = 0;
		while (elapsedTime < time) {
			Quaternion toRotationQ = Quaternion.Euler(toRotation);
			go.transform.localRotation = Quaternion.Slerp(go.transform.localRotation, toRotationQ, (elapsedTime/time));
			elapsedTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
	}
	
	/// <summary>
	/// Zero or positive degrees rotate down, negative rotate up; only time is passed on.
	/// </summary>
	public void RotateMenu(float degrees, float time, float acc) {
		if(degrees>=0) {
			RotateCharms(false,time);
		} else {
			RotateCharms(true,time);	
		}
	}
	
	private bool rotateTweenRunning = false;
	/// <summary>
	/// The first half of time turns toward the offset from the menu's rotation at start, the second
	/// half back, e.g. time 1 gives 0.5 s each way. rotateTweenRunning stays set for the whole
	/// tween.
	/// </summary>
	private IEnumerator RotateToAcc(GameObject go, Vector3 toRotation, float time, float acc) {
		if(go == null) {
			yield return null;	
		}
		
		rotateTweenRunning = true;
		float elapsedTime = 0;
		Vector3 orgAngle = this.gameObject.transform.localRotation.eulerAngles;
		while (elapsedTime < time * 0.5f) {
			Quaternion toRotationQ = Quaternion.Euler(orgAngle+toRotation);
			go.transform.localRotation = Quaternion.Slerp(go.transform.localRotation, toRotationQ, (elapsedTime/(time*0.5f)));
			elapsedTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		elapsedTime = 0;
		while (elapsedTime < time * 0.5f) {
			Quaternion toRotationQ = Quaternion.Euler(orgAngle);
			go.transform.localRotation = Quaternion.Slerp(go.transform.localRotation, toRotationQ, (elapsedTime/(time*0.5f)));
			elapsedTime += Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		rotateTweenRunning = false;
	}
	
	/// <summary>
	/// Runs two MoveToOrigin moves one after the other, each taking half of time.
	/// </summary>
	private IEnumerator MoveToPositionsChained(GameObject go, Vector3 toPosition1, Vector3 toPosition2, float time) {
		yield return StartCoroutine(MoveToOrigin(go, toPosition1, time*0.5f));
		yield return StartCoroutine(MoveToOrigin(go, toPosition2, time*0.5f));
		
		yield return null;
	}
	
	/// <summary>
	/// Lerps go's local position from where it is each frame, so it eases in. A dragged charm is
	/// left alone. The collider is off until 60% of time, e.g. 0.6 s of a 1 s move; at the end it
	/// is on and the charm is marked in the menu.
	/// </summary>
	private IEnumerator MoveToOrigin(GameObject go, Vector3 toPosition, float time) {
		
		if (go.GetComponent<InteractiveCharmObject>().m_isBeingDragged) {
			yield break;
		}
		
		Collider charmCollider = go.GetComponent<Collider>();
		charmCollider.enabled = false;
		
		if (go == null) {
			yield return null;
		}
		
		// Pause the Animation
		Animator anim = null;
		if (go != null) {
			anim = go.GetComponent<Animator>();
		}
		bool animatorState = false;
		if (anim) {
			animatorState = anim.enabled;
		}
		
		float elapsedTime = 0;
		while (elapsedTime < time) {
			if (elapsedTime > time*0.6f && !charmCollider.enabled) {
				charmCollider.enabled = true;
			}
			
			// The animator is disabled around the position write and restored to the state read
			// before the loop.
			if (anim) {
				anim.enabled = false;
			}
			if (go != null) {
				go.transform.localPosition = Vector3.Lerp(go.transform.localPosition, toPosition, (elapsedTime/time));
			}
			elapsedTime += Time.deltaTime;
			if (anim) {
				anim.enabled = animatorState;
			}
			yield return new WaitForEndOfFrame();
		}
		
		charmCollider.enabled = true;
		go.GetComponent<InteractiveCharmObject>().IsInMenu = true;
	}
	
	
	void Update() {
		
	}
	
	void OnDestroy() {
		if (isDynamic) {
			NUBroadcastMessenger<string, string, GameObject>.RemoveListener("PropItemAction", new Callback<string, string, GameObject>(PropActionHDLR));
			NUBroadcastMessenger<float, float, float>.RemoveListener("RotateMenu", new Callback<float, float, float>(RotateMenu));
		}
	}

	/// <summary>
	/// In dynamic mode each slot's current local position becomes its origin first; null slots are
	/// skipped.
	/// </summary>
	public void SetMode(bool expanded)
	{
		Debug.Log(name + " SetMode Expanded = " + expanded);
		for (int i = 0; i < m_chainObjectsContainers.Count; ++i)
		{
			if (m_chainObjectsContainers[i] == null)
				continue;
			
			CharmIconAnimation charmAnim = m_chainObjectsContainers[i].GetComponent<CharmIconAnimation>();
			if(isDynamic) {
				charmAnim.SetOrigin(charmAnim.gameObject.transform.localPosition);
			}
 			if (charmAnim)
				charmAnim.SetMode(expanded);
		}
	}

	/// <summary>
	/// Only slot 0 gets the callback, so it runs once; if slot 0 is null or has no
	/// CharmIconAnimation, none gets it.
	/// </summary>
	public void ToggleMode(bool expand, System.Action<int> callback, int param)
	{
		for (int i = 0; i < m_chainObjectsContainers.Count; ++i)
		{
			if (m_chainObjectsContainers[i] == null)
				continue;

			CharmIconAnimation charmAnim = m_chainObjectsContainers[i].GetComponent<CharmIconAnimation>();
			if (charmAnim)
			{
				charmAnim.CollapsedPosition = Vector3.zero;
				charmAnim.OnChangeMode(expand, i == 0 ? callback : null, param);
			}
		}
	}
}
