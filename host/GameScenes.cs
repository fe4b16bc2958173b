// The scene table: the scenes are not written, so this names, per scene, the root scripts that
// Unity would have created from it.
using UnityEngine;

public static class GameScenes
{
	public static void Register()
	{
		PlayerLoop.Scenes["CI"] = new[] { typeof(UI_CI) };
		PlayerLoop.Scenes["LogIn"] = new System.Type[0];
	}
}
