// Stands in for the Unity engine: Camera.main and Camera.allCameras (the rest of Camera is in another file).
using System.Collections.Generic;

namespace UnityEngine
{
	public partial class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (Camera c in allCameras)
					if (c.gameObject.tag == "MainCamera")
						return c;
				// The scene's object tagged MainCamera held the camera.
				GameObject tagged = GameObject.FindWithTag("MainCamera");
				if (tagged != null && tagged.isPlaceholder)
					return tagged.GetComponent<Camera>();
				var g = new GameObject("Main Camera");
				g.isPlaceholder = true;
				g.tag = "MainCamera";
				return g.AddComponent<Camera>();
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				var list = new List<Camera>();
				foreach (Object o in PlayerLoop.FindAll(typeof(Camera)))
					if (((Camera)o).enabled)
						list.Add((Camera)o);
				return list.ToArray();
			}
		}
	}
}
