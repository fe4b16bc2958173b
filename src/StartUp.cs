using UnityEngine;

/// <summary>
/// Added once the login is done: marks the start of the play session in the log.
/// </summary>
public class StartUp : MonoBehaviour
{
	void Start()
	{
		Debug.Log("StartUp: session " + System.DateTime.Now.ToString("u"));
	}
}
