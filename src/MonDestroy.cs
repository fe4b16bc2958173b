/*
 * Plays a destroy sequence each time the object is enabled. For one second the eleventh child
 * stays attached and opaque. It is then detached and its vertex colors fade while the object
 * sinks. Half a second later the child is reattached and the object turns itself off.
 */
using UnityEngine;

public class MonDestroy : MonoBehaviour {
	
	Transform myTransform;
	Transform split;
	Mesh splitMesh;
	float	duration;
	bool splitOff;
	Color splitColor;
	
	// Use this for initialization
	void Awake ()
	{
		myTransform = transform;
		
		animation["destroy"].speed = 0.6f;
		split = myTransform.GetChild(10);
		splitMesh = split.GetComponent<MeshFilter>().mesh;
	}
	
	void OnEnable ()
	{
		duration = 1f;
		split.localPosition = Vector3.up * 0.02f;
		split.localRotation = Quaternion.identity;
		splitOff = false;
		
		splitColor = Color.white;
		
		Color[] newColor = new Color[4];
		for (int i=0;i<4; i++)
		{
			newColor[i] = splitColor;
		}
		splitMesh.colors = newColor;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// duration starts at 1 and drops by deltaTime each frame, so the phases switch at 1s and
		// 1.5s after enabling.
		if (duration < -0.5f)
		{
			split.parent = myTransform;
			gameObject.SetActive(false);
		}
		else if (duration < 0f)
		{
			myTransform.position += -myTransform.up * Time.deltaTime * 3f;
			
			if ( !splitOff )
			{
				split.parent = myTransform.parent;
				splitOff = true;
			}
			if ( splitColor.a > 0.02f )
			{
				splitColor = Color.Lerp(splitColor, Color.clear, Time.deltaTime * 10);
				
				Color[] newColor = new Color[4];
				for (int i=0;i<4; i++)
				{
					newColor[i] = splitColor;
				}
				splitMesh.colors = newColor;
			}
		}
		
		duration -= Time.deltaTime;
	}
}
