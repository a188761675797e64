/*
 * Scrolls the attached Image's material "_Offset" vector by offset units per second on each axis.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnimateSparkleUV : MonoBehaviour
{
	public Vector2 offset = new Vector2(-1,0);
	
	Image mImage;
	
	Vector4  mOffset ;
	
	void Start ()
	{
		mImage = GetComponent<Image>();
	}
	void Update ()
	{
		// Repeat wraps into [0,1): with offset.x at -1, 0.05 minus 0.1 becomes 0.95.
		mOffset.x = Mathf.Repeat ( mOffset.x + offset.x *Time.deltaTime,1f);
		mOffset.y = Mathf.Repeat ( mOffset.y + offset.y *Time.deltaTime,1f);
		
		mImage.material.SetVector ( "_Offset",mOffset );
	}
	
}
