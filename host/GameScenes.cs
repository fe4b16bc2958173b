// The scene table: the scenes are not written, so this names, per scene, the root scripts that
// Unity would have created from it, and the tags the game finds them by.
using UnityEngine;

public static class GameScenes
{
	// The house scene's ground, which the game finds by its tag and under which the buildings stand.
	public class HouseBase : MonoBehaviour
	{
	}

	public static void Register()
	{
		// Every screen's NGUI root is tagged "pack_ui"; its first child holds the UI camera.
		PlayerLoop.Tags[typeof(UIPanel)] = "pack_ui";
		PlayerLoop.Tags[typeof(UI_LogIn)] = "ui";
		PlayerLoop.Tags[typeof(UI_House)] = "ui";
		PlayerLoop.Tags[typeof(UI_ingame)] = "ui";
		PlayerLoop.Tags[typeof(Cha_Control_House)] = "Player";
		PlayerLoop.Tags[typeof(Cha_Control)] = "Player";
		PlayerLoop.Tags[typeof(HouseManager)] = "houseObjPoint";
		PlayerLoop.Tags[typeof(HouseBase)] = "houseBase";
		PlayerLoop.Tags[typeof(Sound_manager)] = "sound";
		PlayerLoop.Tags[typeof(EffectManager)] = "ef";
		PlayerLoop.Tags[typeof(Respawn)] = "Respawn";
		PlayerLoop.Tags[typeof(BulletManager)] = "bulletManager";
		PlayerLoop.Tags[typeof(Pet_Control)] = "pet";
		PlayerLoop.Tags[typeof(Camera_Main_House)] = "MainCamera";
		PlayerLoop.Tags[typeof(Camera_Main)] = "MainCamera";
		PlayerLoop.Scenes["CI"] = new[] { typeof(UI_CI) };
		PlayerLoop.Scenes["LogIn"] = new[] { typeof(UIPanel), typeof(UI_LogIn) };
		PlayerLoop.Scenes["Login"] = PlayerLoop.Scenes["LogIn"];
		PlayerLoop.Scenes["Intro"] = new[] { typeof(UIPanel), typeof(UI_Intro) };
		// The loading scene's day or night mark.
		PlayerLoop.Names[typeof(UISprite)] = "time";
		PlayerLoop.Scenes["dummy"] = new[] { typeof(UIPanel), typeof(UI_Dummy), typeof(UISprite) };
		PlayerLoop.Scenes["House"] = new[] { typeof(UIPanel), typeof(Camera_Main_House), typeof(Sound_manager), typeof(EffectManager), typeof(HouseBase), typeof(HouseManager), typeof(UI_House), typeof(Cha_Control_House) };
		PlayerLoop.Scenes["Stage"] = new[] { typeof(UIPanel), typeof(Camera_Main), typeof(Sound_manager), typeof(EffectManager), typeof(BulletManager), typeof(Respawn), typeof(UI_ingame), typeof(Cha_Control), typeof(Pet_Control) };
		PlayerLoop.Scenes["Reward"] = new[] { typeof(UIPanel), typeof(Sound_manager), typeof(UI_Reward) };
	}
}
