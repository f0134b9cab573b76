// Stand-in for the uSequencer cut-scene add-on: a USSequencer plays its timeline containers' events over
// time as frames pass. An event (USEventBase) fires once at its FireTime and is then processed every frame
// with the time since it fired, until its Duration is over; it acts on its container's AffectedObject.
using System;
using System.Collections.Generic;
using UnityEngine;

[AttributeUsage(AttributeTargets.Class)]
public class USequencerEventAttribute : Attribute
{
	public string EventPath;
	public USequencerEventAttribute(string eventPath) { EventPath = eventPath; }
}

[AttributeUsage(AttributeTargets.Class)]
public class USequencerFriendlyNameAttribute : Attribute
{
	public string FriendlyName;
	public USequencerFriendlyNameAttribute(string friendlyName) { FriendlyName = friendlyName; }
}

public class USTimelineContainer : MonoBehaviour
{
	public Transform AffectedObject;
	public int Index = -1;
}

public abstract class USEventBase : MonoBehaviour
{
	public float FireTime;
	public float Duration = 1f;

	public GameObject AffectedObject
	{
		get
		{
			USTimelineContainer container = GetComponentInParent<USTimelineContainer>();
			return (container != null && container.AffectedObject != null) ? container.AffectedObject.gameObject : null;
		}
	}

	public abstract void FireEvent();
	public abstract void ProcessEvent(float runningTime);
}

public class USSequencer : MonoBehaviour
{
	public float Duration = 10f;
	public float RunningTime;

	bool playing;
	USEventBase[] events = new USEventBase[0];
	readonly HashSet<USEventBase> fired = new HashSet<USEventBase>();

	public bool IsPlaying { get { return playing; } }
	public USTimelineContainer[] TimelineContainers { get { return GetComponentsInChildren<USTimelineContainer>(); } }
	public int TimelineContainerCount { get { return TimelineContainers.Length; } }

	public void Play()
	{
		events = GetComponentsInChildren<USEventBase>();
		fired.Clear();
		RunningTime = 0f;
		playing = true;
	}

	public void Stop()
	{
		playing = false;
		RunningTime = 0f;
	}

	void Update()
	{
		if (!playing) return;
		RunningTime += Time.deltaTime;
		foreach (USEventBase e in events)
		{
			if (e == null) continue;
			if (!fired.Contains(e))
			{
				if (RunningTime < e.FireTime) continue;
				fired.Add(e);
				e.FireEvent();
			}
			if (RunningTime <= e.FireTime + e.Duration) e.ProcessEvent(RunningTime - e.FireTime);
		}
		if (RunningTime >= Duration) playing = false;
	}
}
