/*
 * Spawns a sparkleTap copy where the left mouse button is released, placed one unit in front of
 * the main camera.
 */
using UnityEngine;

public class SparkleTap : MonoBehaviour {

   public GameObject sparkleTap;
   private Animator anim;

   void Start() {
      anim = GetComponent<Animator>();
   }

   void Update() {
      if (Input.GetMouseButtonUp(0))
      {
         Vector3 pos = Input.mousePosition;
         pos.z = 1;
         pos = Camera.main.ScreenToWorldPoint(pos);
         Instantiate(sparkleTap, pos, Quaternion.identity);
      }       
   }
}
