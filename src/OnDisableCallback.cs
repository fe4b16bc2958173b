/*
 * Runs the stored action whenever this component is disabled; SetCallback replaces any earlier
 * action.
 */
using UnityEngine;

public class OnDisableCallback : MonoBehaviour {

	System.Action callback;

	public void SetCallback(System.Action _callback) {
		callback = _callback;
	}

	void OnDisable () {
		if (callback != null) {
			callback();
		}
	}
}
