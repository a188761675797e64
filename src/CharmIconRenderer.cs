/*
 * When the space key is released, logs a message and looks up the IconRenderer component on the
 * object named "IconRenderer".
 */
using UnityEngine;

public class CharmIconRenderer : MonoBehaviour
{
	public GameObject RendererSet;
	public GameObject Prop;
	
	public CharmColorEnum IconColor;

    void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyUp(KeyCode.Space))
		{
			RenderIcon();
		}
	}
	
	void RenderIcon(){
		Debug.Log("Rendering the icon.");
		
		GameObject iconRenderer = GameObject.Find("IconRenderer");
		IconRenderer iconScript = iconRenderer.GetComponent<IconRenderer>();
	}
}
