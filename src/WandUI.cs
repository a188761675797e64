using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The memory game's wand meter: the manager sets progress (share of objects fixed, 0 to 1), which
/// fills the wand's Image; DropWand plays the wand's drop at the countdown.
/// </summary>
public class WandUI : MonoBehaviour
{
	[Range(0, 1)]
	public float progress;

	Image m_wandFill;
	Animator m_animator;

	void Awake()
	{
		m_wandFill = GetComponentInChildren<Image>();
		m_animator = GetComponent<Animator>();
	}

	void Update()
	{
		m_wandFill.fillAmount = progress;
	}

	public void DropWand()
	{
		m_animator.SetTrigger("DropWand");
	}
}
