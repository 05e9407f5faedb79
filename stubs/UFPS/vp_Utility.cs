// Stand-in for UFPS (Opsive): timers, cursor lock, input names and math helpers.
using System;
using System.Collections.Generic;
using UnityEngine;

public class vp_Timer : MonoBehaviour
{
	public delegate void Callback();

	public class Handle
	{
		public bool Active { get; internal set; }
		internal float Due;
		internal Callback Action;
	}

	static vp_Timer s_Runner;
	readonly List<Handle> m_Timers = new List<Handle>();

	public static void In(float delay, Callback callback, Handle timerHandle = null)
	{
		if (s_Runner == null) s_Runner = new GameObject("vp_Timer").AddComponent<vp_Timer>();
		Handle h = timerHandle ?? new Handle();
		h.Due = Time.time + delay;
		h.Action = callback;
		h.Active = true;
		if (!s_Runner.m_Timers.Contains(h)) s_Runner.m_Timers.Add(h);
	}

	void Update()
	{
		foreach (Handle h in m_Timers.ToArray())
			if (h.Due <= Time.time)
			{
				m_Timers.Remove(h);
				h.Active = false;
				h.Action();
			}
	}
}

public static class vp_Utility
{
	public static bool LockCursor
	{
		get { return Cursor.lockState == CursorLockMode.Locked; }
		set { Cursor.lockState = value ? CursorLockMode.Locked : CursorLockMode.None; Cursor.visible = !value; }
	}
}

public static class vp_Input
{
	/// <summary>
	/// Only these three button names map to fixed keys in this stub, and any other name throws
	/// KeyNotFoundException, unlike UFPS's vp_Input, which takes its bindings from an editable
	/// input setup.
	/// </summary>
	static readonly Dictionary<string, KeyCode> Buttons = new Dictionary<string, KeyCode> { { "Accept1", KeyCode.Return }, { "Accept2", KeyCode.KeypadEnter }, { "Menu", KeyCode.Escape } };

	public static float GetAxisRaw(string axis) { return Input.GetAxisRaw(axis); }

	public static bool GetButtonUp(string button) { return Input.GetKeyUp(Buttons[button]); }
}

public static class vp_MathUtility
{
	public static Vector2 NaNSafeVector2(Vector2 v)
	{
		return new Vector2(float.IsNaN(v.x) ? 0f : v.x, float.IsNaN(v.y) ? 0f : v.y);
	}
}
