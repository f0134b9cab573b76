// Stand-in for the sign-in session SDK's Unity side: NMUnityObject is the object its native part messages,
// NMUnityController holds the permission callback. Here NMUnityObject also hands the session's answers to
// their callbacks on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class NMUnityObject : MonoBehaviour
{
	static NMUnityObject instance;
	static readonly List<Action> pending = new List<Action>();

	public static void Post(Action answer)
	{
		pending.Add(answer);
		if (instance == null)
		{
			GameObject go = new GameObject("NMUnityObject");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<NMUnityObject>();
		}
	}

	void Update()
	{
		if (pending.Count == 0) return;
		Action[] answers = pending.ToArray();
		pending.Clear();
		foreach (Action answer in answers) answer();
	}

	public void nm_permission_after_callback(string result)
	{
		NMUnityController.OnPermission(result);
	}
}

public static class NMUnityController
{
	static Action<string> permissionCallback;

	public static void nm_permission_set_callback(Action<string> callback)
	{
		permissionCallback = callback;
	}

	public static void OnPermission(string result)
	{
		if (permissionCallback != null) permissionCallback(result);
	}
}
