// The scene table: the scenes are not written, so this names, per scene, the root scripts that
// Unity would have created from it, and the tags the game finds them by.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GameScenes
{
	// The house scene's ground, which the game finds by its tag and under which the buildings stand.
	public class HouseBase : MonoBehaviour
	{
	}

	// What the screens' prefabs set on their widgets and the game's code does not: "Script/path" of a widget
	// under the script's object -> the widget, the script's handler that its click, change or submit runs (null: none)
	// and its ButtonHelper index (-1: none). No widget: the button of that name that a copy of a prefab holds, if it holds one.
	static readonly Dictionary<string, (Type widget, string handler, int index)> Widgets = new Dictionary<string, (Type, string, int)>();

	static void Wire(MonoBehaviour script)
	{
		// The house camera stands above and before the buildings, looking at them.
		if (script is Camera_Main_House)
			script.transform.position = new Vector3(0f, 5f, -10f);
		string prefix = script.GetType().Name + "/";
		foreach (var w in Widgets)
			if (w.Key.StartsWith(prefix))
			{
				string path = w.Key.Substring(prefix.Length);
				Transform t = w.Value.widget != null ? script.transform.Find(path) : null;
				for (int i = 0; t == null && i < script.transform.childCount; i++)
					if (script.transform.GetChild(i).name == path)
						t = script.transform.GetChild(i);
				if (t == null)
					continue;
				Component widget = t.gameObject.GetComponent(w.Value.widget ?? typeof(UIButton));
				if (w.Value.handler != null)
					EventDelegate.Add(widget is UIButton b ? b.onClick : widget is UIToggle g ? g.onChange : widget is UIInput i ? i.onSubmit : ((UIProgressBar)widget).onChange,
						(EventDelegate.Callback)Delegate.CreateDelegate(typeof(EventDelegate.Callback), script, w.Value.handler));
				if (w.Value.index >= 0)
					t.GetComponent<ButtonHelper>().index = w.Value.index;
			}
	}

	public static void Register()
	{
		PlayerLoop.Filled = Wire;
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
		PlayerLoop.Tags[typeof(MapManager)] = "data_map";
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
		// The stage title slides in and out with the panel it stands in, which hides itself after it.
		PlayerLoop.Fields["UI_ingame.txt_stage"] = "set_stageTitle/txt_stage";
		// The characters' collider prefab: its first child is the magnet that draws coins.
		PlayerLoop.FieldScripts["Cha_Control.childCollider_og/magnetic"] = new[] { typeof(SphereCollider) };
		// The screens' follow markers (the team's name cards) are left without a camera: they follow the main camera.
		PlayerLoop.Fields["UIFollowTarget.gameCamera"] = "";
		// Their target is set by the game where they follow one; the buildings' icons stand at the place it gives them.
		PlayerLoop.Fields["UIFollowTarget.target"] = "";
		// The house's main shortcuts stand in one group, which MainMenuOn shows and hides.
		PlayerLoop.Fields["UI_House.shortCut_main_c"] = "shortCut_main/shortCut_main_c";
		PlayerLoop.Fields["UI_House.shortCut_main_r"] = "shortCut_main/shortCut_main_r";
		PlayerLoop.Fields["UI_House.shortCut_main_l"] = "shortCut_main/shortCut_main_l";
		// The knights' row, which the guild quest finds by its name.
		PlayerLoop.Fields["UI_House.set_knightList"] = "menu_character";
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
		Widgets["UI_Roulette/bt_rotate"] = (typeof(UIButton), "RotationRoulette", -1);
		// The material shop's tabs, and its refresh and sell buttons in its goods (first child) and sale (second child, its
		// items' grid first) sets.
		for (int i = 0; i < 2; i++)
			Widgets["UI_Shop_Material/tabs/tab" + (i + 1)] = (typeof(UIButton), "SetTab_Button", i);
		Widgets["UI_Shop_Material/itemList0/set_refresh/bt_refresh"] = (typeof(UIButton), "RefreshItem", -1);
		Widgets["UI_Shop_Material/itemList1/set_items"] = (typeof(UIWidget), null, -1);
		Widgets["UI_Shop_Material/itemList1/bt_sell"] = (typeof(UIButton), "SellEtcItem", -1);
		PlayerLoop.Prefabs["UI/set_inventory_box/box"] = new[] { typeof(InvenGuildItem) };
		PlayerLoop.Prefabs["UI/set_Quest"] = new[] { typeof(UI_Quest) };
		PlayerLoop.Prefabs["UI/set_daily_mission"] = new[] { typeof(UI_DailyMission) };
		PlayerLoop.Prefabs["UI/set_ranking"] = new[] { typeof(UI_Ranking) };
		// The tabs of the ranking, friend, clan and shop screens.
		for (int i = 0; i < 2; i++)
			Widgets["UI_Ranking/tabs/child" + i] = (typeof(UIButton), "SetTabIndex", i);
		for (int i = 0; i < 4; i++)
			Widgets["UI_FriendMain/tabs/child" + i] = (typeof(UIButton), "OnClick_Tap", i + 1);
		for (int i = 0; i < 5; i++)
			Widgets["UI_Clan/tabs/child" + i] = (typeof(UIButton), "SetTabButton", i);
		for (int i = 0; i < 5; i++)
			Widgets["UI_Shop/tabs/child" + i] = (typeof(UIButton), "SelectTab", i);
		PlayerLoop.Prefabs["UI/set_dispatch"] = new[] { typeof(UI_Dispatch) };
		PlayerLoop.Prefabs["UI/set_guild"] = new[] { typeof(UI_GuildLevelReward) };
		PlayerLoop.Prefabs["UI/set_present"] = new[] { typeof(UI_Present) };
		PlayerLoop.Prefabs["UI/set_present2"] = new[] { typeof(UI_Present2) };
		PlayerLoop.Prefabs["UI/set_notice"] = new[] { typeof(UI_Notice) };
		PlayerLoop.Prefabs["UI/set_guildQuest"] = new[] { typeof(UI_GuildQuest) };
		PlayerLoop.Prefabs["UI/set_delivery"] = new[] { typeof(UI_DeliveryGuildItem) };
		// The delivery plays the house's cart run and cinematic.
		PlayerLoop.Fields["UI_DeliveryGuildItem.cart"] = "/Cha_Control_House/cart";
		PlayerLoop.Fields["UI_DeliveryGuildItem.cinematic"] = "/Cha_Control_House/cinematic";
		PlayerLoop.Prefabs["UI/set_myMap"] = new[] { typeof(MapList) };
		// The shop's six goods slots.
		PlayerLoop.Fields["UI_Shop.set_goods"] = "set_goods";
		for (int i = 0; i < 6; i++)
			PlayerLoop.Prefabs["UI/set_shop/set_goods/goods" + i] = new[] { typeof(ButtonHelper), typeof(UIButton) };
		for (int i = 0; i < 6; i++)
			Widgets["UI_Shop/set_goods/goods" + i] = (typeof(UIButton), "BuyGoods", -1);
		// The prefabs their rows and icons are copied from.
		foreach (string field in new[] { "InvenGuildItem.bt_item", "UI_Present.bt_item", "UI_Present2.bt_item", "UI_Shop_Material.bt_item", "UI_Shop_Material.bt_item_small", "UI_Roulette.p_roulette", "UI_Quest.bt_portrait", "UI_Quest.bt_item", "UI_Quest.bt_stage", "UI_Dispatch.icon_portrait", "UI_Dispatch.icon_map", "UI_GuildLevelReward.bt_skill", "UIPopupToastReward.item" })
			PlayerLoop.Fields[field] = null;
		// The popup that lists what a reward gave.
		PlayerLoop.Prefabs["UI/set_popup_toast_reward"] = new[] { typeof(UIPopupToastReward) };
		PlayerLoop.Prefabs["UI/set_Stage_Explore"] = new[] { typeof(UIStage_Explore) };
		// The chapter map: its first child holds one panel per world, before the stage mark "ef".
		PlayerLoop.Prefabs["UI/set_Stage_Explore/set_stage/worlds"] = new[] { typeof(UIPanel) };
		// A world's panel holds its stages' marks first (six in the first world, four in the second), each picking its stage;
		// a mark holds its ground and star sprites and its name before "ef" joins the chosen one.
		int[] stageCounts = { 6, 4 };
		for (int w = 0; w < stageCounts.Length; w++)
			for (int i = 0; i < stageCounts[w]; i++)
			{
				string mark = "UIStage_Explore/set_stage/worlds/child" + w + "/child0/child" + i;
				Widgets[mark] = (typeof(UIButton), "SetStage", i + 1);
				for (int j = 0; j < 3; j++)
					Widgets[mark + "/child" + j] = (j < 2 ? typeof(UISprite) : typeof(UILabel), null, -1);
			}
		PlayerLoop.Prefabs["UI/set_Weekly"] = new[] { typeof(UIStage_Weekly) };
		PlayerLoop.Prefabs["UI/set_Stage_Pvp"] = new[] { typeof(UIStage_Pvp) };
		PlayerLoop.Prefabs["UI/set_Stage_Defense"] = new[] { typeof(UIStage_Defence) };
		PlayerLoop.Prefabs["UI/set_world"] = new[] { typeof(UI_World) };
		PlayerLoop.Prefabs["UI/set_arena"] = new[] { typeof(UI_Arena) };
		PlayerLoop.Prefabs["UI/set_option"] = new[] { typeof(UI_Option) };
		// The options' sliders, toggles and language buttons (by the game's language numbers).
		Widgets["UI_Option/bgm/Slider"] = (typeof(UISlider), "SetVolumeBGM", -1);
		Widgets["UI_Option/sfx/Slider"] = (typeof(UISlider), "SetVolumeSFX", -1);
		Widgets["UI_Option/voice/Slider"] = (typeof(UISlider), "SetVolumeVoice", -1);
		Widgets["UI_Option/control/Slider"] = (typeof(UISlider), "ControlSensitivity", -1);
		Widgets["UI_Option/set_stage/damage/Toggle"] = (typeof(UIToggle), "DamageOn", -1);
		Widgets["UI_Option/set_stage/crossHair/Toggle"] = (typeof(UIToggle), "CrossHairToggle", -1);
		Widgets["UI_Option/set_house/pushAlarm/Toggle"] = (typeof(UIToggle), "PushToggle", -1);
		Widgets["UI_Option/set_house/bt_coupon"] = (typeof(UIButton), "ShowCouponUI", -1);
		// The account link's id and password boxes.
		Widgets["UI_Option/set_signUp/set_input_id/bg_input"] = (typeof(UIInput), null, -1);
		Widgets["UI_Option/set_signUp/set_input_pw/bg_input"] = (typeof(UIInput), null, -1);
		string[] languages = { "korean", "english", "japanese", "tagalog", "chinese1", "chinese2" };
		for (int i = 0; i < languages.Length; i++)
			Widgets["UI_Option/set_popup_language/" + languages[i]] = (typeof(UIButton), "SelectLanguage", i + 1);
		// The house's four scroll buttons (the scroll of each index).
		for (int i = 0; i < 4; i++)
			Widgets["UI_House/set_boostItem/child0/child" + i] = (typeof(UIButton), "UseBoostItem", i);
		// The game mode buttons, by the mode each enters.
		string[] modes = { "set1/bt_pvp", "set1/bt_explore", "set2/bt_quest", "set2/bt_weekly", "set2/bt_defense", "set2/bt_arena" };
		for (int i = 0; i < modes.Length; i++)
			Widgets["UI_GameMode/" + modes[i]] = (typeof(UIButton), "SetMode", i);
		PlayerLoop.Prefabs["UI/set_cheat"] = new[] { typeof(UI_cheat) };
		PlayerLoop.Prefabs["UI/set_master"] = new[] { typeof(UI_Master) };
		// The operator screen's reward type buttons (by the reward type each picks) and its count and code inputs.
		string[] rewardTypes = { "bt_gold", "bt_equip", "bt_material", "bt_scroll" };
		int[] rewardTypeIndexes = { 1, 12, 20, 26 };
		for (int i = 0; i < rewardTypes.Length; i++)
			Widgets["UI_Master/set_itemType/grid/" + rewardTypes[i]] = (typeof(UIButton), null, rewardTypeIndexes[i]);
		Widgets["UI_Master/input_itemCount"] = (typeof(UIInput), "OnSubmit_ItemCount", -1);
		Widgets["UI_Master/input_itemCode"] = (typeof(UIInput), "OnSubmit_ItemCode", -1);
		PlayerLoop.Prefabs["UI/set_screenShot"] = new[] { typeof(UI_ScreenShot) };
		PlayerLoop.Prefabs["UI/set_quit"] = new[] { typeof(UI_Quit) };
		PlayerLoop.Prefabs["UI/set_flag"] = new[] { typeof(UI_flagList) };
		PlayerLoop.Prefabs["UI/set_flagClan"] = new[] { typeof(UI_flagListClan) };
		// The flag pickers copy their flag button from a prefab.
		PlayerLoop.Fields["UI_flagList.bt_item"] = null;
		PlayerLoop.Fields["UI_flagListClan.bt_item"] = null;
		PlayerLoop.Prefabs["UI/set_mailbox"] = new[] { typeof(UI_MailBox) };
		PlayerLoop.Prefabs["UI/set_friend_ui"] = new[] { typeof(UI_FriendMain) };
		// A friend's row sends and receives bread through the screen's ButtonClickObject_2 and _3.
		Widgets["UI_FriendMain/populator/itemPrefab/bt_sendBread"] = (typeof(UIButton), null, 2);
		Widgets["UI_FriendMain/populator/itemPrefab/bt_getBread"] = (typeof(UIButton), null, 3);
		Widgets["InfiniteItemBehavior/bt_sendBread"] = (null, "ButtonClick", -1);
		Widgets["InfiniteItemBehavior/bt_getBread"] = (null, "ButtonClick", -1);
		// An input box (bg_input) shows what is typed in its child label text_input, which the friend search reads.
		PlayerLoop.Fields["UIInput.label"] = "text_input";
		// The friend screen's count (first) and nickname search (second) boxes, which its tabs show.
		Widgets["UI_FriendMain/set_countFriends/child0"] = (typeof(UIWidget), null, -1);
		Widgets["UI_FriendMain/set_countFriends/set_searchFriends/bg_input"] = (typeof(UIInput), null, -1);
		PlayerLoop.Prefabs["UI/set_friendQuest"] = new[] { typeof(UI_FriendQuest) };
		PlayerLoop.Prefabs["UI/set_clan"] = new[] { typeof(UI_Clan) };
		// The clan search box.
		Widgets["UI_Clan/set_sub/set_searchFriends/bg_input"] = (typeof(UIInput), null, -1);
		PlayerLoop.Prefabs["UI/set_clanWar"] = new[] { typeof(UI_ClanWar) };
		PlayerLoop.Prefabs["UI/set_chatting/window"] = new[] { typeof(UI_ConsoleWindow) };
		// The sign-in service's and the store's objects are made at the start and kept.
		PlayerLoop.Scenes["CI"] = new[] { typeof(UI_CI), typeof(GameCenterManager), typeof(OneStoreIapManager) };
		PlayerLoop.Scenes["LogIn"] = new[] { typeof(UIPanel), typeof(UI_LogIn) };
		PlayerLoop.Scenes["Login"] = PlayerLoop.Scenes["LogIn"];
		Widgets["UI_LogIn/loginbox/set_start/bt_google"] = (typeof(UIButton), "SocialSignIn", -1);
		PlayerLoop.Scenes["Intro"] = new[] { typeof(UIPanel), typeof(UI_Intro) };
		// The loading scene's day or night mark.
		PlayerLoop.Names[typeof(UISprite)] = "time";
		// The music player of the house and the stage.
		PlayerLoop.Names[typeof(GetVolmue)] = "BGM";
		PlayerLoop.Scenes["dummy"] = new[] { typeof(UIPanel), typeof(UI_Dummy), typeof(UISprite) };
		// The house's shortcuts: the first group of the centre ones (which the game lays out), the guild, the left and side
		// ones and the operator's.
		string[] shortcuts = { "shortCut_main_c/area0/bt_friend", "shortCut_main_c/area0/bt_mission", "shortCut_main_c/area0/bt_ranking", "shortCut_main_c/area0/bt_clan", "shortCut_main_c/bt_guild", "shortCut_main_l/bt_shop_event", "shortCut_main_l/bt_mail", "shortCut_main_l/bt_notice", "bt_master" };
		string[] screens = { "Friend", "DailyMission", "Ranking", "Clan", "Guild", "Shop_Event", "Mail", "Notice", "Master" };
		for (int i = 0; i < shortcuts.Length; i++)
			Widgets["UI_House/shortCut_main/" + shortcuts[i]] = (typeof(UIButton), "UIOn_" + screens[i], -1);
		Widgets["UI_House/shortCut_side/bt_community"] = (typeof(UIButton), "GotoURL_Cafe", -1);
		Widgets["UI_House/shortCut_side/bt_playgame"] = (typeof(UIButton), "OpenURLGooglePlay", -1);
		Widgets["UI_House/shortCut_side/bt_notice"] = (typeof(UIButton), "UIOn_Notice", -1);
		PlayerLoop.Scenes["House"] = new[] { typeof(UIPanel), typeof(Camera_Main_House), typeof(Sound_manager), typeof(EffectManager), typeof(HouseBase), typeof(HouseManager), typeof(UI_House), typeof(Cha_Control_House), typeof(Pet_Control), typeof(RenderKnightImage), typeof(GetVolmue), typeof(MapManager) };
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
		// The reward's gift box (or flag, or loot) is tapped: its prefab holds the collider the tap's ray finds.
		foreach (string gift in new[] { "get_giftbox", "get_pvpflag", "get_monloot" })
			PlayerLoop.Prefabs[gift] = new[] { typeof(BoxCollider) };
	}
}
