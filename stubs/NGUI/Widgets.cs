// Stand-in for the NGUI UI kit: widgets (UIWidget, UILabel, UISprite, UI2DSprite), containers
// (UIPanel, UIScrollView, UIGrid, UIWrapContent), UIProgressBar, UIInput, UIButton and
// EventDelegate. Nothing is drawn; texts, sprite names, sizes, values and states are kept for
// the game to read back, and delegates are called as NGUI calls them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum AspectRatioSource { Free, BasedOnWidth, BasedOnHeight }

	public Color color = Color.white;
	public int depth;
	int w = 100, h = 100;
	float aspect = 1f;
	AspectRatioSource keep;

	public AspectRatioSource keepAspectRatio
	{
		get { return keep; }
		set { keep = value; if (value != AspectRatioSource.Free) aspect = (float)w / h; }
	}
	public int width { get { return w; } set { SetDimensions(value, h); } }
	public int height { get { return h; } set { SetDimensions(w, value); } }

	public void SetDimensions(int width, int height)
	{
		if (keep == AspectRatioSource.BasedOnWidth) height = Mathf.RoundToInt(width / aspect);
		else if (keep == AspectRatioSource.BasedOnHeight) width = Mathf.RoundToInt(height * aspect);
		w = Math.Max(2, width);
		h = Math.Max(2, height);
	}
	// No atlas sizes are known: blank art keeps the size it has.
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	/// <summary>Told of each new text of a label (NGUI colour codes kept as they are).</summary>
	public static Action<UILabel, string> TextChanged;
	string t = "";

	public string text
	{
		get { return t; }
		set
		{
			if (value == t) return;
			t = value;
			TextChanged?.Invoke(this, value);
		}
	}
}

public class UISprite : UIWidget { public string spriteName; }

public class UI2DSprite : UIWidget { public Sprite sprite2D; }

public class UIPanel : MonoBehaviour { public Vector2 clipOffset; }

public class UIScrollView : MonoBehaviour { }

public class UIGrid : MonoBehaviour
{
	public bool repositionNow;
	public void Reposition() { repositionNow = false; }
	void Update() { if (repositionNow) Reposition(); }
}

/// <summary>Fills its children as rows running downward from 0 (realIndex 0, -1, -2...) when it starts.</summary>
public class UIWrapContent : MonoBehaviour
{
	public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);
	public OnInitializeItem onInitializeItem;
	public int minIndex, maxIndex;

	void Start()
	{
		for (int i = 0; i < transform.childCount; i++)
			if (onInitializeItem != null && (minIndex == maxIndex || (minIndex <= -i && -i <= maxIndex)))
				onInitializeItem(transform.GetChild(i).gameObject, i, -i);
	}
}

public class UIProgressBar : MonoBehaviour
{
	float v = 1f;
	public float value { get { return v; } set { v = Mathf.Clamp01(value); } }
}

public class UIInput : MonoBehaviour
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	string v = "";

	/// <summary>Setting a new value (the game's code or the player typing) runs onChange.</summary>
	public string value
	{
		get { return v; }
		set
		{
			value = value ?? "";
			if (value == v) return;
			v = value;
			EventDelegate.Execute(onChange);
		}
	}
}

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }
	public State state { get; private set; }
	public virtual void SetState(State state, bool immediate) { this.state = state; }
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string normalSprite, hoverSprite, pressedSprite, disabledSprite;

	public override void SetState(State state, bool immediate)
	{
		base.SetState(state, immediate);
		string s = state == State.Pressed ? pressedSprite : state == State.Hover ? hoverSprite : state == State.Disabled ? disabledSprite : normalSprite;
		UISprite sprite = GetComponents<UISprite>().FirstOrDefault();
		if (sprite != null && !string.IsNullOrEmpty(s)) sprite.spriteName = s;
	}
}

/// <summary>A call NGUI makes: a method named on a target with its parameters.</summary>
public class EventDelegate
{
	public class Parameter
	{
		public UnityEngine.Object obj;
		public Type expectedType = typeof(void);
		public object value { get { return obj; } }
	}

	public readonly MonoBehaviour target;
	public readonly string methodName;
	public Parameter[] parameters = new Parameter[0];
	readonly MethodInfo method;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		this.target = target;
		this.methodName = methodName;
		method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(m => m.Name == methodName);
		if (method == null) Debug.LogError("EventDelegate: no method " + methodName + " on " + target.GetType().Name);
		else parameters = method.GetParameters().Select(p => new Parameter { expectedType = p.ParameterType }).ToArray();
	}

	public bool Execute()
	{
		try
		{
			if (method != null && target) method.Invoke(target, parameters.Length == 0 ? null : parameters.Select(p => p?.value).ToArray());
			else return false;
			return true;
		}
		catch (Exception ex) { Debug.LogException(ex is TargetInvocationException ? ex.InnerException : ex); return false; }
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToList()) d?.Execute();
	}
	public static void Add(List<EventDelegate> list, EventDelegate del) { if (list != null && del != null && !list.Contains(del)) list.Add(del); }
}
