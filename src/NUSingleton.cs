/// <summary>
/// Plain (non-MonoBehaviour) singleton: the first read of Instance constructs T, later reads get
/// the same object.
/// </summary>
public class NUSingleton<T> where T : new()
{
	static T s_instance;

	public static T Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new T();
			}
			return s_instance;
		}
	}
}
