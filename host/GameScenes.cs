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
		PlayerLoop.Tags[typeof(UI_Reward)] = "ui";
		PlayerLoop.Tags[typeof(Cha_Control_House)] = "Player";
		PlayerLoop.Tags[typeof(Cha_Control)] = "Player";
		PlayerLoop.Tags[typeof(HouseManager)] = "houseObjPoint";
		PlayerLoop.Tags[typeof(HouseBase)] = "houseBase";
		PlayerLoop.Tags[typeof(Sound_manager)] = "sound";
		PlayerLoop.Tags[typeof(EffectManager)] = "ef";
		PlayerLoop.Tags[typeof(Respawn)] = "Respawn";
		PlayerLoop.Tags[typeof(BulletManager)] = "bulletManager";
		PlayerLoop.Tags[typeof(Pet_Control)] = "pet";
		PlayerLoop.Tags[typeof(Cha_Magic)] = "magic";
		PlayerLoop.Tags[typeof(RenderKnightImage)] = "render";
		PlayerLoop.Tags[typeof(Camera_Main_House)] = "MainCamera";
		PlayerLoop.Tags[typeof(Camera_Main)] = "MainCamera";
		// The reward screen hides the collected gold with the box it stands in.
		PlayerLoop.Fields["UI_Reward.num_collectedGold"] = "box_collectedGold/num_collectedGold";
		// The characters' collider prefab: its first child is the magnet that draws coins.
		PlayerLoop.FieldScripts["Cha_Control.childCollider_og/magnetic"] = new[] { typeof(SphereCollider) };
		// The screens' follow markers (the team's name cards) are left without a camera: they follow the main camera.
		PlayerLoop.Fields["UIFollowTarget.gameCamera"] = "";
		// The house's main shortcuts stand in one group, which MainMenuOn shows and hides.
		PlayerLoop.Fields["UI_House.shortCut_main_c"] = "shortCut_main/shortCut_main_c";
		PlayerLoop.Fields["UI_House.shortCut_main_r"] = "shortCut_main/shortCut_main_r";
		PlayerLoop.Fields["UI_House.shortCut_main_l"] = "shortCut_main/shortCut_main_l";
		// The knight's detail screen.
		PlayerLoop.FieldScripts["UI_House.set_character_info"] = new[] { typeof(InvenKnightEquip) };
		// Its equipment slots stand in a group of their own (with the multi-select guide), which SetActiveCostume shows and hides.
		PlayerLoop.Fields["InvenKnightEquip.set_costume"] = "set_equipSlots/set_costume";
		PlayerLoop.Prefabs["UI/set_buyCha"] = new[] { typeof(UIPopupBuyCharacter) };
		// The equipment screen's item grid (under its first child) and page buttons (second child).
		PlayerLoop.Prefabs["UI/set_invenEquip/scroll/grid"] = new[] { typeof(UIWidget) };
		PlayerLoop.Prefabs["UI/set_invenEquip/pages"] = new[] { typeof(UIWidget) };
		PlayerLoop.Prefabs["UI/set_invenEquip"] = new[] { typeof(InvenEquip) };
		PlayerLoop.Prefabs["UI/set_teamSet"] = new[] { typeof(UI_TeamSet) };
		PlayerLoop.Prefabs["UI/set_otherKnight"] = new[] { typeof(UI_OtherKnights) };
		// The house's screens: prefab -> the scripts it holds.
		PlayerLoop.Prefabs["UI/set_shop"] = new[] { typeof(UI_Shop) };
		PlayerLoop.Prefabs["UI/set_shop_material"] = new[] { typeof(UI_Shop_Material) };
		PlayerLoop.Prefabs["UI/set_roulette"] = new[] { typeof(UI_Roulette) };
		PlayerLoop.Prefabs["UI/set_inventory_box/box"] = new[] { typeof(InvenGuildItem) };
		PlayerLoop.Prefabs["UI/set_Quest"] = new[] { typeof(UI_Quest) };
		PlayerLoop.Prefabs["UI/set_daily_mission"] = new[] { typeof(UI_DailyMission) };
		PlayerLoop.Prefabs["UI/set_ranking"] = new[] { typeof(UI_Ranking) };
		PlayerLoop.Prefabs["UI/set_dispatch"] = new[] { typeof(UI_Dispatch) };
		PlayerLoop.Prefabs["UI/set_guild"] = new[] { typeof(UI_GuildLevelReward) };
		PlayerLoop.Prefabs["UI/set_present"] = new[] { typeof(UI_Present) };
		PlayerLoop.Prefabs["UI/set_present2"] = new[] { typeof(UI_Present2) };
		PlayerLoop.Prefabs["UI/set_notice"] = new[] { typeof(UI_Notice) };
		// The shop's six goods slots.
		PlayerLoop.Fields["UI_Shop.set_goods"] = "set_goods";
		for (int i = 0; i < 6; i++)
			PlayerLoop.Prefabs["UI/set_shop/set_goods/goods" + i] = new[] { typeof(ButtonHelper), typeof(UIButton) };
		// The prefabs their rows and icons are copied from.
		foreach (string field in new[] { "InvenGuildItem.bt_item", "UI_Present.bt_item", "UI_Present2.bt_item", "UI_Shop_Material.bt_item", "UI_Shop_Material.bt_item_small", "UI_Roulette.p_roulette", "UI_Quest.bt_portrait", "UI_Quest.bt_item", "UI_Quest.bt_stage", "UI_Dispatch.icon_portrait", "UI_Dispatch.icon_map", "UI_GuildLevelReward.bt_skill" })
			PlayerLoop.Fields[field] = null;
		PlayerLoop.Prefabs["UI/set_Stage_Explore"] = new[] { typeof(UIStage_Explore) };
		// The chapter map: its first child holds one panel per world, before the stage mark "ef".
		PlayerLoop.Prefabs["UI/set_Stage_Explore/set_stage/worlds"] = new[] { typeof(UIPanel) };
		PlayerLoop.Prefabs["UI/set_Weekly"] = new[] { typeof(UIStage_Weekly) };
		PlayerLoop.Prefabs["UI/set_Stage_Pvp"] = new[] { typeof(UIStage_Pvp) };
		PlayerLoop.Prefabs["UI/set_Stage_Defense"] = new[] { typeof(UIStage_Defence) };
		PlayerLoop.Prefabs["UI/set_world"] = new[] { typeof(UI_World) };
		PlayerLoop.Prefabs["UI/set_arena"] = new[] { typeof(UI_Arena) };
		PlayerLoop.Prefabs["UI/set_option"] = new[] { typeof(UI_Option) };
		PlayerLoop.Prefabs["UI/set_cheat"] = new[] { typeof(UI_cheat) };
		PlayerLoop.Prefabs["UI/set_master"] = new[] { typeof(UI_Master) };
		PlayerLoop.Prefabs["UI/set_screenShot"] = new[] { typeof(UI_ScreenShot) };
		PlayerLoop.Prefabs["UI/set_quit"] = new[] { typeof(UI_Quit) };
		PlayerLoop.Prefabs["UI/set_flag"] = new[] { typeof(UI_flagList) };
		PlayerLoop.Prefabs["UI/set_flagClan"] = new[] { typeof(UI_flagListClan) };
		// The flag pickers copy their flag button from a prefab.
		PlayerLoop.Fields["UI_flagList.bt_item"] = null;
		PlayerLoop.Fields["UI_flagListClan.bt_item"] = null;
		PlayerLoop.Prefabs["UI/set_mailbox"] = new[] { typeof(UI_MailBox) };
		PlayerLoop.Prefabs["UI/set_friend_ui"] = new[] { typeof(UI_FriendMain) };
		PlayerLoop.Prefabs["UI/set_friendQuest"] = new[] { typeof(UI_FriendQuest) };
		PlayerLoop.Prefabs["UI/set_clan"] = new[] { typeof(UI_Clan) };
		PlayerLoop.Prefabs["UI/set_clanWar"] = new[] { typeof(UI_ClanWar) };
		PlayerLoop.Prefabs["UI/set_chatting/window"] = new[] { typeof(UI_ConsoleWindow) };
		// The sign-in service's and the store's objects are made at the start and kept.
		PlayerLoop.Scenes["CI"] = new[] { typeof(UI_CI), typeof(GameCenterManager), typeof(OneStoreIapManager) };
		PlayerLoop.Scenes["LogIn"] = new[] { typeof(UIPanel), typeof(UI_LogIn) };
		PlayerLoop.Scenes["Login"] = PlayerLoop.Scenes["LogIn"];
		PlayerLoop.Scenes["Intro"] = new[] { typeof(UIPanel), typeof(UI_Intro) };
		// The loading scene's day or night mark.
		PlayerLoop.Names[typeof(UISprite)] = "time";
		// The music player of the house and the stage.
		PlayerLoop.Names[typeof(GetVolmue)] = "BGM";
		PlayerLoop.Scenes["dummy"] = new[] { typeof(UIPanel), typeof(UI_Dummy), typeof(UISprite) };
		PlayerLoop.Scenes["House"] = new[] { typeof(UIPanel), typeof(Camera_Main_House), typeof(Sound_manager), typeof(EffectManager), typeof(HouseBase), typeof(HouseManager), typeof(UI_House), typeof(Cha_Control_House), typeof(Pet_Control), typeof(RenderKnightImage), typeof(GetVolmue) };
		// The hit colliders the knights' bullets look for: a monster's child colliders (the boss's
		// included) are child hinges, an obstacle's first child is wood.
		PlayerLoop.Layers["ChildColliders.colliders"] = 8;
		PlayerLoop.Layers["Hurdle_Move"] = 14;
		// The knights' bodies are on the player body layer, where the house picks them and the stage hits them.
		PlayerLoop.Layers["CharacterBody"] = 19;
		// The knight's stage clips and their events: drawing the weapon links it to the hand, the attack
		// shoots from the right hand each cycle and takes a thrown weapon back, the extra attack throws its
		// skill, the ultimate's magic cast strikes and then ends the cast's darkness.
		PlayerLoop.Clips["equipSwitch=true"] = new AnimationClip { events = new[] { new AnimationEvent { functionName = "SwitchWeapon", time = 0.3f } } };
		PlayerLoop.Clips["shootMode=1"] = new AnimationClip { wrapMode = WrapMode.Loop, events = new[] { new AnimationEvent { functionName = "Shoot", time = 0.3f }, new AnimationEvent { functionName = "AttackThrow", time = 0.7f } } };
		PlayerLoop.Clips["ex1"] = new AnimationClip { events = new[] { new AnimationEvent { functionName = "ShootExtra", time = 0.2f } } };
		PlayerLoop.Clips["magicCastOn=true"] = new AnimationClip { events = new[] { new AnimationEvent { functionName = "UltimateImpact", time = 0.5f }, new AnimationEvent { functionName = "ResetAction", time = 0.9f } } };
		// The bullet scripts of the knights' skill effects, which take SetBullet: the knight's extra attack
		// throws its shield, the others' extra attacks and ultimates are areas that hit what enters them;
		// the abilities' effects go by their names (the fire pillar's emitter is what its caster starts).
		foreach (string job in new[] { "Knight", "Berserker", "LanceKnight", "Wizard", "Gunner", "Samurai", "Sorceress", "Archer", "Pirates", "Ninja", "Rogue", "Bard" })
		{
			for (int level = 1; level <= 5; level++)
				PlayerLoop.Prefabs["Bullet/bullet_" + job + "_burst" + level] = new[] { job == "Knight" ? typeof(Boomerang) : typeof(Skill_stat) };
			PlayerLoop.Prefabs["SkillCharge/charge_attack_" + job] = new[] { typeof(Skill_stat) };
		}
		PlayerLoop.Prefabs["Bullet/ex_stream"] = new[] { typeof(Skill_stat) };
		PlayerLoop.Prefabs["Bullet/ex_firePillar"] = new[] { typeof(BulletEmitter) };
		PlayerLoop.Prefabs["Bullet/ex_iceCrystal"] = new[] { typeof(Bullet_ally_ice) };
		PlayerLoop.Prefabs["Bullet/ex_eagle"] = new[] { typeof(Bullet_ally_eagle) };
		// The log left behind on an evasion, and its emitter second.
		PlayerLoop.Prefabs["Bullet/ex_log/ef_log"] = new[] { typeof(ParticleSystem) };
		PlayerLoop.Prefabs["Bullet/ex_log/bullet"] = new[] { typeof(Skill_stat) };
		PlayerLoop.Scenes["Stage"] = new[] { typeof(UIPanel), typeof(Camera_Main), typeof(Sound_manager), typeof(EffectManager), typeof(BulletManager), typeof(Respawn), typeof(UI_ingame), typeof(Cha_Magic), typeof(Cha_Control), typeof(Pet_Control), typeof(GetVolmue) };
		PlayerLoop.Scenes["Reward"] = new[] { typeof(UIPanel), typeof(Sound_manager), typeof(UI_Reward) };
	}
}
