// Stands in for NGUI: EventDelegate, a callback or a target script with a method name, run in lists.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	MonoBehaviour mTarget;
	string mMethodName;
	Callback mCachedCallback;

	public EventDelegate(Callback call)
	{
		mCachedCallback = call;
		mTarget = call.Target as MonoBehaviour;
		mMethodName = call.Method.Name;
	}

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	bool Is(Callback call)
	{
		return call.Equals(mCachedCallback) || ((object)mTarget != null && (object)mTarget == call.Target && mMethodName == call.Method.Name);
	}

	public bool Execute()
	{
		if (mCachedCallback == null && mTarget != null && !string.IsNullOrEmpty(mMethodName))
		{
			// Only a parameterless method is found here, so naming a method that takes arguments
			// makes Execute return false; NGUI's EventDelegate also calls methods with parameters.
			MethodInfo mi = mTarget.GetType().GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (mi != null) mCachedCallback = (Callback)Delegate.CreateDelegate(typeof(Callback), mTarget, mi);
		}
		if (mCachedCallback == null) return false;
		mCachedCallback();
		return true;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				del.Execute();
				if (i >= list.Count) break;
				if (list[i] != del) continue;
			}
			++i;
		}
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		EventDelegate del = new EventDelegate(callback);
		list.Clear();
		list.Add(del);
		return del;
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate del in list)
			if (del != null && del.Is(callback)) return del;
		EventDelegate ed = new EventDelegate(callback);
		list.Add(ed);
		return ed;
	}
}
