// Stand-in for the NGUI plug-in: EventDelegate, UICamera (touch state and the Click, Press and Release entry points), buttons, toggles, inputs, drag items and NGUITools.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]	// as NGUI's: an instantiated copy keeps its onClick and onFinished lists
public class EventDelegate
{
	public delegate void Callback();

	[Serializable]
	public class Parameter
	{
		public Object obj;
		public string field;
		public Type expectedType = typeof(void);
		object mValue;

		public Parameter() { }
		public Parameter(Object obj, string field) { this.obj = obj; this.field = field; }
		public Parameter(object val) { mValue = val; }

		/// The named field or property of obj when it has one, else obj itself.
		public object value
		{
			get
			{
				if (mValue != null) return mValue;
				if (obj == null || string.IsNullOrEmpty(this.field)) return obj;
				Type t = obj.GetType();
				PropertyInfo p = t.GetProperty(this.field);
				if (p != null) return p.GetValue(obj, null);
				FieldInfo f = t.GetField(this.field);
				return f != null ? f.GetValue(obj) : obj;
			}
			set { mValue = value; }
		}
	}

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCallback;
	Parameter[] mParameters;
	public bool oneShot;

	public EventDelegate() { }
	public EventDelegate(Callback call) { Set(call); }
	public EventDelegate(MonoBehaviour target, string methodName) { Set(target, methodName); }

	public MonoBehaviour target { get { return mTarget; } set { Set(value, mMethodName); } }
	public string methodName { get { return mMethodName; } set { Set(mTarget, value); } }
	public bool isValid { get { return mCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); } }

	MethodInfo Method
	{
		get
		{
			if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return null;
			for (Type t = mTarget.GetType(); t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (m != null) return m;
			}
			return null;
		}
	}

	/// One slot per argument of the target method, filled by the caller.
	public Parameter[] parameters
	{
		get
		{
			if (mParameters == null)
			{
				MethodInfo m = Method;
				ParameterInfo[] pi = m != null ? m.GetParameters() : new ParameterInfo[0];
				mParameters = new Parameter[pi.Length];
				for (int i = 0; i < pi.Length; i++) mParameters[i] = new Parameter { expectedType = pi[i].ParameterType };
			}
			return mParameters;
		}
	}

	void Set(Callback call)
	{
		mCallback = call;
		mTarget = call != null ? call.Target as MonoBehaviour : null;
		mMethodName = call != null ? call.Method.Name : null;
		mParameters = null;
	}

	public void Set(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
		mCallback = null;
		mParameters = null;
	}

	public bool Execute()
	{
		if (mCallback != null) { mCallback(); return true; }
		MethodInfo m = Method;
		if (m == null) return false;
		Parameter[] ps = parameters;
		object[] args = new object[ps.Length];
		for (int i = 0; i < ps.Length; i++) args[i] = ps[i] != null ? ps[i].value : null;
		m.Invoke(m.IsStatic ? null : mTarget, args);
		return true;
	}

	public override bool Equals(object obj)
	{
		if (obj is Callback c) return mCallback != null ? mCallback.Equals(c) : (mTarget == c.Target as MonoBehaviour && mMethodName == c.Method.Name);
		EventDelegate d = obj as EventDelegate;
		if (d == null) return false;
		if (mCallback != null && d.mCallback != null) return mCallback.Equals(d.mCallback);
		if (!ReferenceEquals(mTarget, d.mTarget) || mMethodName != d.mMethodName) return false;
		int n = mParameters != null ? mParameters.Length : 0;
		for (int i = 0; i < n && d.mParameters != null && i < d.mParameters.Length; i++)
			if (!Equals(mParameters[i]?.obj, d.mParameters[i]?.obj)) return false;
		return true;
	}

	public override int GetHashCode() { return (mMethodName ?? "").GetHashCode(); }
	public override string ToString() { return mTarget != null ? mTarget.GetType() + "/" + mMethodName : mMethodName; }

	/// <summary>
	/// Runs a copy of the list, so a handler added during the run waits for the next call, unlike
	/// NGUI's, which walks the live list and reaches it.
	/// </summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
		{
			if (del == null) continue;
			del.Execute();
			if (del.oneShot) list.Remove(del);
		}
	}

	public static bool IsValid(List<EventDelegate> list)
	{
		if (list != null) foreach (EventDelegate d in list) if (d != null && d.isValid) return true;
		return false;
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		EventDelegate d = new EventDelegate(callback);
		list.Clear();
		list.Add(d);
		return d;
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return;
		list.Clear();
		list.Add(del);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }
	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list) if (d != null && d.Equals(callback)) return d;
		EventDelegate ed = new EventDelegate(callback) { oneShot = oneShot };
		list.Add(ed);
		return ed;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev.oneShot); }
	/// <summary>
	/// Adds ev itself and overwrites its oneShot, so lists sharing one delegate share the flag;
	/// NGUI's adds a new copy with the same target, method and parameters.
	/// </summary>
	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (list == null || ev == null) return;
		foreach (EventDelegate d in list) if (d != null && d.Equals(ev)) return;
		ev.oneShot = oneShot;
		list.Add(ev);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		int i = list.FindIndex(d => d != null && d.Equals(callback));
		if (i >= 0) list.RemoveAt(i);
		return i >= 0;
	}

	public static bool Remove(List<EventDelegate> list, EventDelegate ev)
	{
		if (list == null) return false;
		int i = list.FindIndex(d => d != null && d.Equals(ev));
		if (i >= 0) list.RemoveAt(i);
		return i >= 0;
	}
}

public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;
	public static int currentTouchID = -100;
	public static Vector2 lastTouchPosition = Vector2.zero;
	public static Vector3 lastWorldPosition = Vector3.zero;
	public static UICamera current;
	public static GameObject hoveredObject;
	public static GameObject selectedObject;

	public Camera cachedCamera { get { return GetComponent<Camera>(); } }

	/// The camera of the first UICamera in the scene, else the main camera.
	public static Camera mainCamera
	{
		get
		{
			UICamera uc = FindObjectOfType<UICamera>();
			return uc != null && uc.cachedCamera != null ? uc.cachedCamera : Camera.main;
		}
	}

	static GameObject held;   // the object the finger was last put down on

	/// Does what a tap on the object does: its press and release in one frame (OnPress(true), OnPress(false) and OnClick).
	/// Returns false when the object is missing, inactive or its collider disabled (a tap could not reach it).
	public static bool Click(GameObject go)
	{
		if (!Press(go)) return false;
		Release(go);
		return true;
	}

	/// A finger put down on the object and held there: sets the touch state, then sends OnPress(true) to it.
	/// Returns false when the object is missing, inactive or its collider disabled (a finger could not reach it).
	public static bool Press(GameObject go)
	{
		held = Touch(go, true) ? go : null;
		return held != null;
	}

	/// The held finger lifted on the object: sets the touch state, then sends OnPress(false) and OnClick to it. Where
	/// its collider went off while held, the object held gets OnPress(false) alone, as a finger lifted off it does.
	public static bool Release(GameObject go) => Touch(go, false);

	static bool Touch(GameObject go, bool pressed)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider col = go.GetComponent<Collider>();
		bool reached = col == null || col.enabled;
		if (!reached && (pressed || go != held)) return false;
		currentTouchID = -1;
		currentCamera = NGUITools.FindCameraForLayer(go.layer) ?? mainCamera;
		current = currentCamera != null ? currentCamera.GetComponent<UICamera>() : null;
		lastWorldPosition = go.transform.position;
		if (currentCamera != null) lastTouchPosition = currentCamera.WorldToScreenPoint(lastWorldPosition);
		hoveredObject = selectedObject = go;
		go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
		if (!pressed && reached) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		if (!pressed) held = null;
		currentTouchID = -100;
		return true;
	}
}

public class UIButtonColor : MonoBehaviour
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;
	public float duration = 0.2f;
	protected State mState = State.Normal;
	protected bool mInitDone;
	protected Color mDefaultColor;

	public State state { get { return mState; } set { SetState(value, false); } }

	protected UIWidget TargetWidget
	{
		get { return (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UIWidget>(); }
	}

	public Color defaultColor
	{
		get { Init(); return mDefaultColor; }
		set { Init(); mDefaultColor = value; if (mState == State.Normal) SetState(State.Normal, true); }
	}

	public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

	protected void Init()
	{
		if (mInitDone) return;
		mInitDone = true;
		if (tweenTarget == null) tweenTarget = gameObject;
		UIWidget w = TargetWidget;
		mDefaultColor = w != null ? w.color : Color.white;
	}

	/// <summary>
	/// Sets the widget's color at once and ignores instant and duration, where NGUI's tweens the
	/// color over duration unless instant is true.
	/// </summary>
	public virtual void SetState(State state, bool instant)
	{
		Init();
		mState = state;
		UIWidget w = TargetWidget;
		if (w == null) return;
		switch (state)
		{
			case State.Hover: w.color = hover; break;
			case State.Pressed: w.color = pressed; break;
			case State.Disabled: w.color = disabledColor; break;
			default: w.color = mDefaultColor; break;
		}
	}

	protected virtual void OnPress(bool isPressed)
	{
		if (isEnabled) SetState(isPressed ? State.Pressed : State.Normal, false);
	}
}

public class UIButton : UIButtonColor
{
	public static UIButton current;

	public List<EventDelegate> onClick = new List<EventDelegate>();
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;
	string mNormalSprite;
	bool mIsEnabled = true;

	UISprite TargetSprite { get { return (tweenTarget != null ? tweenTarget : gameObject).GetComponent<UISprite>(); } }

	public string normalSprite
	{
		get { if (mNormalSprite == null) { UISprite s = TargetSprite; mNormalSprite = s != null ? s.spriteName : ""; } return mNormalSprite; }
		set { mNormalSprite = value; if (mState == State.Normal) SetSprite(value); }
	}

	/// Whether the button takes clicks: enabled, and its collider (if any) on.
	public override bool isEnabled
	{
		// With no collider this returns true while enabled, where NGUI's returns false, since
		// NGUI's button takes clicks only through an enabled collider.
		get
		{
			if (!enabled || !mIsEnabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			mIsEnabled = value;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	void SetSprite(string sp)
	{
		UISprite s = TargetSprite;
		if (s != null && !string.IsNullOrEmpty(sp)) s.spriteName = sp;
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		switch (state)
		{
			case State.Hover: SetSprite(hoverSprite); break;
			case State.Pressed: SetSprite(pressedSprite); break;
			case State.Disabled: SetSprite(string.IsNullOrEmpty(disabledSprite) ? normalSprite : disabledSprite); break;
			default: SetSprite(normalSprite); break;
		}
	}

	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	public bool isEnabled
	{
		get { Collider col = GetComponent<Collider>(); return enabled && (col == null || col.enabled); }
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			enabled = value;
			SetSprite(value ? normalSprite : disabledSprite);
		}
	}

	void SetSprite(string sp)
	{
		if (target != null && !string.IsNullOrEmpty(sp)) target.spriteName = sp;
	}

	void OnPress(bool pressed)
	{
		if (isEnabled) SetSprite(pressed ? pressedSprite : normalSprite);
	}
}

/// <summary>
/// Holds only the settings: nothing here changes the scale, where NGUI's tweens tweenTarget to
/// hover or pressed on hover and press.
/// </summary>
public class UIButtonScale : MonoBehaviour
{
	public Transform tweenTarget;
	public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	public float duration = 0.2f;
}

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger { OnClick, OnPress, OnRelease }

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren;

	void OnClick() { if (trigger == Trigger.OnClick) Send(); }
	void OnPress(bool isPressed) { if (trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease)) Send(); }

	void Send()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject t = target != null ? target : gameObject;
		if (includeChildren) t.BroadcastMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		else t.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIToggle : MonoBehaviour
{
	public static UIToggle current;
	public int group;
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mValue;
	bool mStarted;

	public bool value
	{
		get { return mStarted ? mValue : startsActive; }
		// A grouped toggle can be switched off here, by code or by a click, where NGUI's ignores
		// switching a grouped toggle off unless its optionCanBeNone is set.
		set
		{
			if (!mStarted) { startsActive = value; mValue = value; mStarted = true; }
			if (mValue == value) return;
			mValue = value;
			if (value && group != 0)
				foreach (UIToggle t in FindObjectsOfType<UIToggle>()) if (t != this && t.group == group) t.value = false;
			UIToggle prev = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = prev;
		}
	}

	void Start() { if (!mStarted) { mValue = startsActive; mStarted = true; } }
	void OnClick() { if (enabled) value = !value; }
}

public class UIInput : MonoBehaviour
{
	public static UIInput current;
	public UILabel label;
	public string defaultText = "";
	public int characterLimit;
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	public bool isSelected;
	string mValue = "";

	public string value
	{
		get { return mValue; }
		set
		{
			value = value ?? "";
			if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
			if (mValue == value) return;
			mValue = value;
			if (label != null) label.text = value.Length > 0 ? value : defaultText;
			current = this;
			EventDelegate.Execute(onChange);
			current = null;
		}
	}

	public void Submit()
	{
		current = this;
		EventDelegate.Execute(onSubmit);
		current = null;
	}
}

public class UIDragDropItem : MonoBehaviour
{
	protected Transform mTrans { get { return transform; } }
	protected bool mPressed;
	protected bool mDragging;

	protected virtual void OnPress(bool isPressed)
	{
		mPressed = isPressed;
		if (!isPressed && mDragging) { mDragging = false; OnDragDropEnd(); }
	}

	/// <summary>
	/// Adds the raw drag delta to localPosition; NGUI's item also offers cloneOnDrag and
	/// restriction and handles dropping onto a surface, and none of that happens here.
	/// </summary>
	protected virtual void OnDrag(Vector2 delta)
	{
		if (!enabled) return;
		if (!mDragging) { mDragging = true; OnDragDropStart(); }
		OnDragDropMove(delta);
	}

	protected virtual void OnDragDropStart() { }
	protected virtual void OnDragDropMove(Vector2 delta) { mTrans.localPosition += new Vector3(delta.x, delta.y, 0f); }
	protected virtual void OnDragDropEnd() { }
}

/// <summary>
/// Only fields here; NGUI's UIDraggableCamera and UIDragCamera move the camera on drag, which
/// nothing here does.
/// </summary>
public class UIDraggableCamera : MonoBehaviour
{
	public Transform rootForBounds;
	public Vector2 scale = Vector2.one;
}

public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;
}

public static class NGUITools
{
	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }
	public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }

	public static void SetActive(GameObject go, bool state) { SetActive(go, state, true); }
	/// <summary>
	/// compatibilityMode is ignored here, while in NGUI it decides how the children are activated.
	/// </summary>
	public static void SetActive(GameObject go, bool state, bool compatibilityMode)
	{
		if (go != null) go.SetActive(state);
	}

	/// Instantiates prefab under parent (at its local origin, on its layer), or an empty child when prefab is null.
	public static GameObject AddChild(GameObject parent) { return AddChild(parent, (GameObject)null); }
	/// <summary>
	/// Keeps the prefab's own local position and scale, where NGUI's AddChild sets them to zero and
	/// one.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject();
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = prefab != null ? prefab.transform.localPosition : Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = prefab != null ? prefab.transform.localScale : Vector3.one;
			go.layer = parent.layer;
		}
		if (prefab != null) go.name = prefab.name;
		return go;
	}

	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = AddChild(parent);
		go.name = typeof(T).Name;
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Always calls Object.Destroy, where NGUI's uses DestroyImmediate when the application is not
	/// playing.
	/// </summary>
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		if (obj is GameObject go) go.transform.parent = null;
		Object.Destroy(obj);
	}

	public static void DestroyImmediate(Object obj) { if (obj != null) Object.DestroyImmediate(obj); }

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	public static T FindInParents<T>(Transform trans) where T : Component { return trans != null ? FindInParents<T>(trans.gameObject) : null; }

	/// The camera that draws the given layer.
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (Camera cam in Object.FindObjectsOfType<Camera>()) if ((cam.cullingMask & mask) != 0) return cam;
		return null;
	}
}
