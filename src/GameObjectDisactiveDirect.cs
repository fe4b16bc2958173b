/*
 * Public method that deactivates the GameObject this component sits on.
 */
using UnityEngine;

public class GameObjectDisactiveDirect : MonoBehaviour {
	
	public void Disactive()
	{
		gameObject.SetActive(false);
	}
}
