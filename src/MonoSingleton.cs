using UnityEngine;
using System.Collections;

/// <summary>
/// The base of the game's managers: inst gives the scene's one instance of T, or makes one
/// when no scene holds it; a made one lives across scene loads.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _inst;

	public static T inst
	{
		get
		{
			if (_inst == null)
			{
				_inst = (T)FindObjectOfType(typeof(T));

				if (_inst == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					_inst = go.AddComponent<T>();
					DontDestroyOnLoad(go);
				}
			}
			return _inst;
		}
	}
}
