// Stand-in for UFPS (Opsive): the player event hub; components hook in by method name (OnValue_X, CanStart_X, OnStart_X, OnStop_X, OnMessage_X).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class vp_Event
{
	internal readonly List<KeyValuePair<object, MethodInfo>> Hooks = new List<KeyValuePair<object, MethodInfo>>();

	internal List<object> Call(string prefix, params object[] args)
	{
		List<object> results = new List<object>();
		foreach (KeyValuePair<object, MethodInfo> h in Hooks.ToArray())
			if (h.Value.Name.StartsWith(prefix) && !(h.Key is UnityEngine.Object o && o == null))
				results.Add(h.Value.Invoke(h.Key, BindingFlags.DoNotWrapExceptions, null, args, null));
		return results;
	}
}

public class vp_Activity : vp_Event
{
	public bool Active { get; private set; }

	/// <summary>
	/// Only the CanStart_ hooks decide; no minimum pause between runs or minimum duration is
	/// enforced, unlike UFPS activities.
	/// </summary>
	public bool TryStart(bool startIfAllowed = true)
	{
		if (Call("CanStart_").Contains(false)) return false;
		if (startIfAllowed) Start();
		return true;
	}

	public bool TryStop(bool stopIfAllowed = true)
	{
		if (Call("CanStop_").Contains(false)) return false;
		if (stopIfAllowed) Stop();
		return true;
	}

	public void Start() { Active = true; Call("OnStart_"); }

	public void Stop() { Active = false; Call("OnStop_"); }
}

public class vp_Activity<V> : vp_Activity
{
	public V Argument;

	public bool TryStart(V argument) { Argument = argument; return TryStart(true); }
}

public class vp_Value<T> : vp_Event
{
	T m_Value;

	public T Get()
	{
		List<object> r = Call("get_OnValue_");
		return r.Count > 0 ? (T)r[r.Count - 1] : m_Value;
	}

	public void Set(T value)
	{
		if (Call("set_OnValue_", value).Count == 0) m_Value = value;
	}
}

public class vp_Message<T> : vp_Event
{
	public void Send(T value) { Call("OnMessage_", value); }
}

public class vp_PlayerEventHandler : MonoBehaviour
{
	public vp_Activity Run = new vp_Activity(), Jump = new vp_Activity(), Crouch = new vp_Activity(), Attack = new vp_Activity(), Interact = new vp_Activity(), Climb = new vp_Activity();
	public vp_Activity<int> SetWeapon = new vp_Activity<int>();
	public vp_Value<vp_Interactable> Interactable = new vp_Value<vp_Interactable>();
	public vp_Value<Vector3> Velocity = new vp_Value<Vector3>();
	public vp_Value<int> CurrentWeaponIndex = new vp_Value<int>();
	public vp_Value<string> CurrentWeaponName = new vp_Value<string>();

	public void Register(object target) { Bind(target, true); }

	public void Unregister(object target) { Bind(target, false); }

	void Start()
	{
		// Children are registered once, and only those enabled at Start; in UFPS each vp_Component
		// registers itself when enabled and unregisters when disabled.
		foreach (vp_Component c in GetComponentsInChildren<vp_Component>())
			if (c.enabled) Register(c);
	}

	void Bind(object target, bool add)
	{
		HashSet<string> seen = new HashSet<string>();
		for (Type t = target.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				string n = m.IsSpecialName ? m.Name.Substring(4) : m.Name;
				int i = n.IndexOf('_');
				if (i < 0 || !seen.Add(m.Name) || !(GetType().GetField(n.Substring(i + 1))?.GetValue(this) is vp_Event e)) continue;
				e.Hooks.RemoveAll(h => h.Key == target && h.Value.Name == m.Name);
				if (add) e.Hooks.Add(new KeyValuePair<object, MethodInfo>(target, m));
			}
	}
}

public class vp_FPPlayerEventHandler : vp_PlayerEventHandler
{
	public vp_Activity Zoom = new vp_Activity();
	public vp_Value<Texture> Crosshair = new vp_Value<Texture>();
	public vp_Message<string> HUDText = new vp_Message<string>();
	public vp_Value<Vector2> InputMoveVector = new vp_Value<Vector2>(), InputSmoothLook = new vp_Value<Vector2>();
	public vp_Value<float> InputClimbVector = new vp_Value<float>();
}
