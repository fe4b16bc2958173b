/*
 * Provides two button handlers: one quits the application, one hides this object.
 */
using UnityEngine;

public class UI_Quit : MonoBehaviour {

	public void Quit()
	{
		Application.Quit ();
	}
	
	public void SetDisable()
	{
		this.gameObject.SetActive(false);
	}
}
