// Stand-in for the Unity engine's UI module: graphics and controls are data holders; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class Canvas : Behaviour { }

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
		public bool blocksRaycasts = true;
	}

	public class CanvasRenderer : Component
	{
		Color m_Color = Color.white;
		public void SetColor(Color color) { m_Color = color; }
		public Color GetColor() { return m_Color; }
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		Material m_Material;
		public Material material
		{
			get { if (m_Material == null) m_Material = new Material(Shader.Find("UI/Default")); return m_Material; }
			set { m_Material = value; }
		}
		public CanvasRenderer canvasRenderer
		{
			get { CanvasRenderer r = GetComponent<CanvasRenderer>(); return r != null ? r : gameObject.AddComponent<CanvasRenderer>(); }
		}
		// No tween: the target colour is set at once.
		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			if (!useAlpha) targetColor.a = canvasRenderer.GetColor().a;
			canvasRenderer.SetColor(targetColor);
		}
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		float m_Fill = 1f;
		public float fillAmount { get { return m_Fill; } set { m_Fill = Mathf.Clamp01(value); } }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Slider : UIBehaviour
	{
		/// <summary>
		/// Only the value setter clamps, so changing minValue or maxValue later can leave value
		/// outside the range, unlike Unity, whose Slider clamps value again when either bound
		/// changes.
		/// </summary>
		public float minValue, maxValue = 1f;
		float m_Value;
		public float value { get { return m_Value; } set { m_Value = Mathf.Clamp(value, minValue, maxValue); } }
	}

	public class ScrollRect : UIBehaviour
	{
		public bool horizontal = true, vertical = true;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
}
