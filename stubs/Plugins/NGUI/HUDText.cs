// Stands in for HUDText: the floating texts added at a point, kept while they show and dropped after their time.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
	public class Entry
	{
		public string text;
		public Color color;
		public Vector3 position;
		public float time;
		public float stay;
	}

	public float showTime = 3f;
	public List<Entry> entries = new List<Entry>();

	public void Add(object obj, Color c, float stayDuration, Vector3 pos)
	{
		if (!enabled) return;
		entries.Add(new Entry { text = obj.ToString(), color = c, position = pos, time = RealTime.time, stay = stayDuration });
	}

	void Update()
	{
		float now = RealTime.time;
		entries.RemoveAll(e => now > e.time + e.stay + showTime);
	}
}
