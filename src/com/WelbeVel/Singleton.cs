using UnityEngine;

namespace WelbeVel
{
	/// <summary>
	/// One instance of T for the whole game: the first one stays across scene loads, later copies are destroyed.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T _instance;

		public static T instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = (T)FindObjectOfType(typeof(T));
					if (_instance == null)
						_instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
				return _instance;
			}
		}

		protected virtual void Awake()
		{
			if (_instance == null)
				_instance = this as T;
			else if (_instance != this)
			{
				Destroy(gameObject);
				return;
			}
			DontDestroyOnLoad(gameObject);
		}
	}
}
