// Stand-in for the Stan's Assets plugins' shared parts (SA_Singleton, AndroidToast) and the
// namespaces the game imports from them with nothing called.
using UnityEngine;

public abstract class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T _instance;

	/// <summary>The scene's one T, or a new one kept across scene loads.</summary>
	public static T Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<T>();
				if (_instance == null)
				{
					var go = new GameObject(typeof(T).Name);
					_instance = go.AddComponent<T>();
					DontDestroyOnLoad(go);
				}
			}
			return _instance;
		}
	}

	public static T instance { get { return Instance; } }
}

public static class AndroidToast
{
	public static void ShowToastNotification(string text) { Debug.Log("Toast: " + text); }
}

namespace SA.Common.Util { static class Marker { } }
namespace SA.Common.XML { static class Marker { } }
namespace SA.Common.Data { static class Marker { } }
namespace SA.Android { static class Marker { } }
namespace SA.Android.Sharing { static class Marker { } }
namespace SA.Android.GMS.Snapshots { static class Marker { } }
namespace SA.Android.GMS.Saved { static class Marker { } }
namespace SA.Android.GMS.Quests { static class Marker { } }
namespace SA.Android.GMS.Leaderboards { static class Marker { } }
namespace SA.Android.GMS.Game { static class Marker { } }
namespace SA.Android.GMS.Events { static class Marker { } }
namespace SA.Android.GMS.Achievements { static class Marker { } }
namespace UnionAssets.FLE { static class Marker { } }
