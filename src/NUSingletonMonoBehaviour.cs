using UnityEngine;

/// <summary>
/// Component singleton. Instance finds the component in the scene or makes an object for it; the
/// registered instance is kept across scene loads (the memory game counts its level across scenes,
/// the sound manager is used from every scene). A later copy leaves the first one registered.
/// </summary>
public class NUSingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	static T s_instance;

	public static T Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<T>();
				if (s_instance == null)
				{
					// AddComponent runs Awake, which registers the new component.
					s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return s_instance;
		}
	}

	public virtual void Awake()
	{
		if (s_instance == null)
		{
			s_instance = this as T;
		}
		if (s_instance == this)
		{
			DontDestroyOnLoad(gameObject);
		}
	}
}
