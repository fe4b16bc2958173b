/*
 * Relays EventOn and ExitOn to the parent, sending ExitOn as DestroyObj.
 */
using UnityEngine;

public class ColisionListener : MonoBehaviour 
{
	public void EventOn()
	{
		transform.parent.SendMessage("EventOn");
	}
	public void ExitOn()
	{
		transform.parent.SendMessage("DestroyObj");
	}
}
