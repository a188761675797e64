using UnityEngine;

/// <summary>
/// The editor panel's scroll view: gives each of its cells the database item it shows when the
/// scene starts, so the cells count placed objects from the first one on.
/// </summary>
public class EditorPanelScrollView : MonoBehaviour {

    public EditorPanelScrollViewCell[] cells;
    public string[] itemIds;

    void Awake() {
        for(int i = 0; i < cells.Length; i++) {
            cells[i].Initialize(NUSingleton<NUItemDatabase>.Instance.GetItemById(itemIds[i]));
        }
    }
}
