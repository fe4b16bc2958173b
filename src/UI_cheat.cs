/*
 * Implements an in-game cheat panel with two pages. Page 1 covers chapter, weapon level and guild
 * level; page 2 covers equipment grades, quest points and clear counts. Buttons call the public
 * Cheat_ methods, which change state held by the game's singleton managers and then rewrite the
 * matching labels or sprites under "Panel/Page1" or "Panel/Page2". Five per-slot grade fields are
 * shared by the grade buttons, the page 2 refresh and the equipment grant methods, so a grant uses
 * whatever grade is currently shown. SendGMCommand packs a command into an ActionParam and sends
 * it through GameAction with NetUser.Recv_GMCommand as the receiver; it runs on panel open, on
 * every page switch and in two cheats.
 */
using UnityEngine;
using GameAsset;
using TalvoLio;
using EvvafenStd;
using PrinoNia;

public class UI_cheat : MonoBehaviour
{
	const int MaxEquipGrade = 5;
	const int StoryChapterMax = 40;
	
	/// <summary>
	/// Index of the visible page, 0 or 1; Click_NextPage toggles it.
	/// </summary>
	int			select_page		= 0;
	
	/// <summary>
	/// Cached in Start; Cheat_Heart relies on it, so it must run after Start.
	/// </summary>
	Cha_Control_House	script_cha		= null;
	
	/// <summary>
	/// Mirror of the main knight's weapon level. It is read once in OnStartPage1 and then replaced
	/// by the value CheatWeaponLevel returns; UIUpgrade displays it.
	/// </summary>
	int					cur_weaponLevel = 0;
	
	/// <summary>
	/// Selected grades per equipment slot, kept in the range 1..MaxEquipGrade by the Plus/Minus
	/// methods and used by the matching Cheat_AddEquip_ method.
	/// </summary>
	int					equip_head_grade = 1;
	int					equip_body_grade = 1;
	int					equip_etc_grade = 1;
	int					equip_pet_grade = 1;
	int					equip_wing_grade = 1;
	
	void Start()
	{
		// The page is shown before script_cha is assigned on the next line. Page setup here only
		// reads singletons and this object's transforms, not the cached character.
		SetCheatPage( select_page );
		script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control_House>();
	}
	
	void OnOpenCheat()
	{
		UI_cheat.SendGMCommand( string.Empty, 10, 0 , 0, string.Empty );
	}
	
	void OnCloseCheat()
	{
	}
	
	public void CloseUI()
	{
		// Closes the panel through UI_Control by its GUI set id rather than deactivating this
		// object directly.
		Singleton<UI_Control>.Instance.CloseUI( eGUISetID.Cheat );
	}
	
	public void SetCheatPage( int _page )
	{
		// Every page switch, including the first one from Start, sends the same GM command as
		// OnOpenCheat before the page is rebuilt.
		UI_cheat.SendGMCommand( string.Empty, 10, 0 , 0, string.Empty );
		
		select_page = _page;
		// Any value other than 0 or 1 still sends the command and stores select_page, but changes
		// neither page nor label.
		switch( select_page )
		{
		case 0:
			transform.Find("Panel/Page1").gameObject.SetActive(true);
			transform.Find("Panel/Page2").gameObject.SetActive(false);
			OnStartPage1();
			break;
		case 1:
			transform.Find("Panel/Page1").gameObject.SetActive(false);
			transform.Find("Panel/Page2").gameObject.SetActive(true);
			OnStartPage2();
			break;
		}
	}
	
	void OnStartPage1()
	{
		// Reads the stored high chapter and passes it back through SetChapter, which accepts it if
		// it lies in range and then writes the chapter label.
		int _chapter = Singleton<ScoreManager>.Instance.GetHighChapter();
		SetChapter(_chapter);
		
		KnightPlayer cKnight = Singleton<KnightManager>.Instance.GetMainKnight();
		cur_weaponLevel = (int)cKnight.weaponLevel;
		UIUpgrade();
		
		int _guildlevel = Singleton<GuildManager>.Instance.GetLevel();
		// Label text is built here and rewritten by the guild level cheats. The Plus method uses
		// "Guild Level : " while this line and the Minus method use "Guild_Level : ".
		transform.Find("Panel/Page1/guild/name").GetComponent<UILabel>().text = "Guild_Level : " + _guildlevel.ToString();
	}
	
	void OnStartPage2()
	{
		Transform _tr = transform.Find("Panel/Page2");
		// The sprite name is "star_circle_" plus the grade, so grades 1..5 need sprites
		// star_circle_1 through star_circle_5 in the atlas.
		_tr.Find("bt_equip_head/icon_grade").GetComponent<UISprite>().spriteName = "star_circle_" + equip_head_grade.ToString();
		_tr.Find("bt_equip_body/icon_grade").GetComponent<UISprite>().spriteName = "star_circle_" + equip_body_grade.ToString();
		_tr.Find("bt_equip_etc/icon_grade").GetComponent<UISprite>().spriteName = "star_circle_" + equip_etc_grade.ToString();
		_tr.Find("bt_equip_wing/icon_grade").GetComponent<UISprite>().spriteName = "star_circle_" + equip_wing_grade.ToString();
		_tr.Find("bt_equip_pet/icon_grade").GetComponent<UISprite>().spriteName = "star_circle_" + equip_pet_grade.ToString();
		
		_tr.Find("questPoint").GetChild(0).GetComponent<UILabel>().text = "Quest Point : " + Singleton<GuildManager>.Instance.GetQuestClearPoint().ToString();
		
		LoadData();
	}
	
	/// <summary>
	/// Sums m_ClearCount over every entry of ScoreManager.m_scoreList and shows the total; an empty
	/// list shows 0.
	/// </summary>
	void LoadData()
	{
		int _stagecount = 0;
		
		int maxScore	= Singleton<ScoreManager>.Instance.m_scoreList.Count;
		for( int i = 0; i < maxScore; ++i )
		{	
			HiScoreData	scoreData	= Singleton<ScoreManager>.Instance.m_scoreList[i];
			_stagecount += scoreData.m_Data.m_ClearCount;
		}
		
		Transform _tr = transform.Find("Panel/Page2");
		
		string _data = "stage clear count : " + _stagecount.ToString() + "\n";
		_tr.Find("set_data/txt_data").GetComponent<UILabel>().text = _data;
	}
	
	public void Click_NextPage()
	{
		// Toggles between the two pages: (0+1)%2 = 1 and (1+1)%2 = 0.
		SetCheatPage((select_page + 1)%2);
	}
	
	// 장신구 레벨 조정	head
	public void Cheat_Head_Plus()
	{
		// Wraps upward: from 5 the value goes to 6, exceeds MaxEquipGrade and resets to 1.
		equip_head_grade += 1;
		if( equip_head_grade > MaxEquipGrade )
			equip_head_grade = 1;
		
		transform.Find("Panel/Page2/bt_equip_head/icon_grade").GetComponent<UISprite>().spriteName = "star_circle_" + equip_head_grade.ToString();
	}
	public void Cheat_Head_Minus()
	{
		// Wraps downward: from 1 the value goes to 0 and is set to MaxEquipGrade (5). The other
		// four slots use the same wrap rule.
		equip_head_grade -= 1;
		
		if( equip_head_grade <= 0 )
			equip_head_grade = MaxEquipGrade;
		
		transform.Find("Panel/Page2/bt_equip_head/icon_grade").GetComponent<UISprite>().spriteName = "star_circle_" + equip_head_grade.ToString();
	}
	
	// 장신구 레벨 조정	body
	public void Cheat_Body_Plus()
	{
		equip_body_grade += 1;
		if( equip_body_grade > MaxEquipGrade )
			equip_body_grade = 1;
		
		transform.Find("Panel/Page2/bt_equip_body/icon_grade").GetComponent<UISprite>().spriteName = "star_circle_" + equip_body_grade.ToString();
	}
	public void Cheat_Body_Minus()
	{
		equip_body_grade -= 1;
		
		if( equip_body_grade <= 0 )
			equip_body_grade = MaxEquipGrade;
		
		transform.Find("Panel/Page2/bt_equip_body/icon_grade").GetComponent<UISprite>().spriteName = "star_circle_" + equip_body_grade.ToString();
	}
	
	// 장신구 레벨 조정	etc
	public void Cheat_Etc_Plus()
	{
		equip_etc_grade += 1;
		if( equip_etc_grade > MaxEquipGrade )
			equip_etc_grade = 1;
		
		transform.Find("Panel/Page2/bt_equip_etc/icon_grade").GetComponent<UISprite>().spriteName = "star_circle_" + equip_etc_grade.ToString();
	}
	public void Cheat_Etc_Minus()
	{
		equip_etc_grade -= 1;
		
		if( equip_etc_grade <= 0 )
			equip_etc_grade = MaxEquipGrade;
		
		transform.Find("Panel/Page2/bt_equip_etc/icon_grade").GetComponent<UISprite>().spriteName = "star_circle_" + equip_etc_grade.ToString();
	}
	
	// 장신구 레벨 조정	pet
	public void Cheat_Pet_Plus()
	{
		equip_pet_grade += 1;
		if( equip_pet_grade > MaxEquipGrade )
			equip_pet_grade = 1;
		
		transform.Find("Panel/Page2/bt_equip_pet/icon_grade").GetComponent<UISprite>().spriteName = "star_circle_" + equip_pet_grade.ToString();
	}
	public void Cheat_Pet_Minus()
	{
		equip_pet_grade -= 1;
		
		if( equip_pet_grade <= 0 )
			equip_pet_grade = MaxEquipGrade;
		
		transform.Find("Panel/Page2/bt_equip_pet/icon_grade").GetComponent<UISprite>().spriteName = "star_circle_" + equip_pet_grade.ToString();
	}
	
	// 장신구 레벨 조정	wing
	public void Cheat_Wing_Plus()
	{
		equip_wing_grade += 1;
		if( equip_wing_grade > MaxEquipGrade )
			equip_wing_grade = 1;
		
		transform.Find("Panel/Page2/bt_equip_wing/icon_grade").GetComponent<UISprite>().spriteName = "star_circle_" + equip_wing_grade.ToString();
	}
	public void Cheat_Wing_Minus()
	{
		equip_wing_grade -= 1;
		
		if( equip_wing_grade <= 0 )
			equip_wing_grade = MaxEquipGrade;
		
		transform.Find("Panel/Page2/bt_equip_wing/icon_grade").GetComponent<UISprite>().spriteName = "star_circle_" + equip_wing_grade.ToString();
	}
	
	// 장신구 얻기 head
	public void Cheat_AddEquip_Head()
	{
		// Scans the whole equipment table and adds one inventory item for each entry whose type is
		// Head, whose grade equals the selected grade and whose _startItem flag is 1. This can add
		// several items, or none.
		int _type = (int)eEquipType.Head;
		int _grade = equip_head_grade;
		
		for( int i = 0; i < Singleton<AssetManager>.Instance.EquipList.GetCount(); i++ )
		{
			AssetEquipData _tmpData = Singleton<AssetManager>.Instance.EquipList[i];
			if( _tmpData._type == _type && _tmpData._grade == _grade && _tmpData._startItem == 1 )
			{
				Singleton<InvenManager>.Instance.NewInvenItem( 0, _tmpData._code );
			}
		}
		// Saved once after the loop, for this equipment type only. The other four grant methods
		// follow the same pattern for their own type and grade field.
		Singleton<InvenManager>.Instance.SaveData( 0, _type, 0 );
	}
	
	// 장신구 얻기 body
	public void Cheat_AddEquip_Body()
	{
		int _type = (int)eEquipType.Body;
		int _grade = equip_body_grade;
		
		for( int i = 0; i < Singleton<AssetManager>.Instance.EquipList.GetCount(); i++ )
		{
			AssetEquipData _tmpData = Singleton<AssetManager>.Instance.EquipList[i];
			if( _tmpData._type == _type && _tmpData._grade == _grade && _tmpData._startItem == 1 )
			{
				Singleton<InvenManager>.Instance.NewInvenItem( 0, _tmpData._code );
			}
		}
		Singleton<InvenManager>.Instance.SaveData( 0, _type, 0 );
	}

	// 장신구 얻기 etc
	public void Cheat_AddEquip_Etc()
	{
		int _type = (int)eEquipType.Etc;
		int _grade = equip_etc_grade;
		
		for( int i = 0; i < Singleton<AssetManager>.Instance.EquipList.GetCount(); i++ )
		{
			AssetEquipData _tmpData = Singleton<AssetManager>.Instance.EquipList[i];
			if( _tmpData._type == _type && _tmpData._grade == _grade && _tmpData._startItem == 1 )
			{
				Singleton<InvenManager>.Instance.NewInvenItem( 0, _tmpData._code );
			}
		}
		Singleton<InvenManager>.Instance.SaveData( 0, _type, 0 );
	}

	// 장신구 얻기 pet
	public void Cheat_AddEquip_Pet()
	{
		int _type = (int)eEquipType.Pet;
		int _grade = equip_pet_grade;
		
		for( int i = 0; i < Singleton<AssetManager>.Instance.EquipList.GetCount(); i++ )
		{
			AssetEquipData _tmpData = Singleton<AssetManager>.Instance.EquipList[i];
			if( _tmpData._type == _type && _tmpData._grade == _grade && _tmpData._startItem == 1 )
			{
				Singleton<InvenManager>.Instance.NewInvenItem( 0, _tmpData._code );
			}
		}
		Singleton<InvenManager>.Instance.SaveData( 0, _type, 0 );
	}

	// 장신구 얻기 wing
	public void Cheat_AddEquip_Wing()
	{
		int _type = (int)eEquipType.Wing;
		int _grade = equip_wing_grade;
		
		for( int i = 0; i < Singleton<AssetManager>.Instance.EquipList.GetCount(); i++ )
		{
			AssetEquipData _tmpData = Singleton<AssetManager>.Instance.EquipList[i];
			if( _tmpData._type == _type && _tmpData._grade == _grade && _tmpData._startItem == 1 )
			{
				Singleton<InvenManager>.Instance.NewInvenItem( 0, _tmpData._code );
			}
		}
		Singleton<InvenManager>.Instance.SaveData( 0, _type, 0 );
	}

	// 장신구 모두 삭제
	public void Cheat_Equip_DeleteAll()
	{
		// Clears inventory data and then saves everything, so the cleared state is what gets
		// persisted.
		Singleton<InvenManager>.Instance.ClearData();
		Singleton<InvenManager>.Instance.SaveAllData( true );
	}

	public void Cheat_EventDummy()
	{
		Singleton<GuildManager>.Instance.SetFullHouseObj( true );
	}
	
	public void Cheat_Heart()
	{
		// Sends a GM command with type 101, then tops up locally: the max for each heart, each
		// knight's action energy, the ranking dungeon tickets and the PvP heart setting.
		UI_cheat.SendGMCommand( string.Empty, 101, 0 , 0, string.Empty );
		
		Singleton<GuildManager>.Instance.SetHeartAllMax(0);

		for( int i = 0; i < Singleton<KnightManager>.Instance.GetCount(); i++ )
		{
			KnightPlayer _tmpKnight = Singleton<KnightManager>.Instance.ltKnightPlayer[i];
			_tmpKnight.SetActionEnergy( 100 );
			// Uses the character script cached in Start to redraw each knight's slot after its
			// energy changes.
			script_cha.RefreshCharacterSlot_Index(_tmpKnight);
		}
		
		// 랭킹던전 초대권 개수 Full Charge
		Singleton<DailyDungeonManager>.Instance.SetFullTicket( true );
		
		Singleton<GuildManager>.Instance.SetFullPvpHeart( false );
	}

	public void Cheat_Gold()
	{
		int _cnt = 500000;
		// Each currency cheat passes a fixed amount to ChargeMoney with the same true flag and
		// 9999 argument; only the reward type and the amount differ.
		Singleton<GuildManager>.Instance.ChargeMoney( (int)MailRewardType.Gold, _cnt, true, 9999 );
	}

	public void Cheat_Gem()
	{
		int _cnt = 1000;
		Singleton<GuildManager>.Instance.ChargeMoney( (int)MailRewardType.Gem, _cnt, true, 9999 );
	}

	public void Cheat_Coin()
	{
		int _cnt = 1000;
		Singleton<GuildManager>.Instance.ChargeMoney( (int)MailRewardType.Coin, _cnt, true, 9999 );
	}

	public void Cheat_RedCube()
	{
		int _cnt = 5000;
		Singleton<GuildManager>.Instance.ChargeMoney( (int)MailRewardType.RedCube, _cnt, true, 9999 );
	}
	
	public void Max_Full_Gauge()
	{
		// Sends a GM command with type 100, then sets up the daily first-login materials and
		// mission parameters locally before the house UI refreshes.
		UI_cheat.SendGMCommand( string.Empty, 100, 0 , 0, string.Empty );
		
		//  오늘 처음 시작했어요 재료 설정
		Singleton<GuildManager>.Instance.OnTodayFirstLogin();
		
		//  미션 재료 설정
		Singleton<GuildManager>.Instance.SetParam( 10, 3, 200 );
		
		// The house UI is looked up by the "ui" tag each time, so its build icon points show the
		// new values.
		UI_House cUIhouse = GameObject.FindWithTag("ui").GetComponent<UI_House>();
		cUIhouse.RefreshBuildIconPoint();
		
		Cha_Control_House cha_con = GameObject.FindWithTag("Player").GetComponent<Cha_Control_House>();
		// Unlike Cheat_Heart, this re-fetches the Player component and skips the slot refresh if
		// it is missing.
		if( cha_con != null )
		{
			for( int i = 0; i < Singleton<KnightManager>.Instance.GetCount(); i++ )
			{
				KnightPlayer _tmpKnight = Singleton<KnightManager>.Instance.ltKnightPlayer[i];
				cha_con.RefreshCharacterSlot_Index(_tmpKnight);
			}
		}
	}

	public void Cheat_GuildLevel_Plus()
	{
		int _level = Singleton<GuildManager>.Instance.GetLevel();
		_level += 1;
		// No upper clamp is applied here; the resulting level is read back from GuildManager for
		// the label, so the label shows what was actually stored.
		Singleton<GuildManager>.Instance.SetLevel( _level, 9999 );
		
		UI_House cUIhouse = GameObject.FindWithTag("ui").GetComponent<UI_House>();
		cUIhouse.RefreshGuildLevel();
		
		int _guildlevel = Singleton<GuildManager>.Instance.GetLevel();
		transform.Find("Panel/Page1/guild/name").GetComponent<UILabel>().text = "Guild Level : " + _guildlevel.ToString();
	}
	public void Cheat_GuildLevel_Minus()
	{
		int _level = Singleton<GuildManager>.Instance.GetLevel();
		_level -= 1;
		// Keeps the guild level at or above 1: at level 1, 1 - 1 = 0 is raised back to 1.
		if( _level < 1 )
			_level = 1;
		Singleton<GuildManager>.Instance.SetLevel( _level, 9999 );
		
		UI_House cUIhouse = GameObject.FindWithTag("ui").GetComponent<UI_House>();
		cUIhouse.RefreshGuildLevel();
		
		int _guildlevel = Singleton<GuildManager>.Instance.GetLevel();
		transform.Find("Panel/Page1/guild/name").GetComponent<UILabel>().text = "Guild_Level : " + _guildlevel.ToString();
	}
	
	
	public void Cheat_UpgradePlus()
	{
		Cha_Control_House cha_con = GameObject.FindWithTag("Player").GetComponent<Cha_Control_House>();
		// CheatWeaponLevel(true) raises the level and CheatWeaponLevel(false) lowers it; its
		// return value becomes the displayed level.
		cur_weaponLevel = cha_con.CheatWeaponLevel(true);
		UIUpgrade();
	}
	
	public void Cheat_UpgradeMinus()
	{
		Cha_Control_House cha_con = GameObject.FindWithTag("Player").GetComponent<Cha_Control_House>();
		cur_weaponLevel = cha_con.CheatWeaponLevel(false);
		UIUpgrade();
	}
	
	public void Cheat_Leve_30()
	{
		KnightPlayer _mainKnight = Singleton<KnightManager>.Instance.GetMainKnight();
		// The grade is set with type 12 before SetLevel, and the slot is refreshed last so the
		// house view shows the new level. The 50 and 100 variants differ only in the target level.
		int _changeType = 12;
		_mainKnight.SetLevelGrade( _changeType, 9999 );
		_mainKnight.SetLevel( 30 , false, true );
		
		GameObject.FindWithTag("Player").GetComponent<Cha_Control_House>().RefreshCharacterSlot_Index(_mainKnight);
	}
	
	public void Cheat_Level_50()
	{
		KnightPlayer _mainKnight = Singleton<KnightManager>.Instance.GetMainKnight();
		int _changeType = 12;
		_mainKnight.SetLevelGrade( _changeType, 9999 );
		_mainKnight.SetLevel( 50 , false, true );
		
		GameObject.FindWithTag("Player").GetComponent<Cha_Control_House>().RefreshCharacterSlot_Index(_mainKnight);
	}
	
	public void Cheat_Level_100()
	{
		KnightPlayer _mainKnight = Singleton<KnightManager>.Instance.GetMainKnight();
		int _changeType = 12;
		_mainKnight.SetLevelGrade( _changeType, 9999 );
		_mainKnight.SetLevel( 100 , false, true );
		
		GameObject.FindWithTag("Player").GetComponent<Cha_Control_House>().RefreshCharacterSlot_Index(_mainKnight);
	}
	
	public void Cheat_Medal()
	{
		// 전문화
		Singleton<GuildItemManager>.Instance.NewItem( 10001101, 10 );
		// Grants 10 of each listed item code in turn; nothing is saved until the single SaveData
		// call at the end.
		Singleton<GuildItemManager>.Instance.NewItem( 10001102, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10001103, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10001104, 10 );
		
		Singleton<GuildItemManager>.Instance.NewItem( 10001201, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10001202, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10001203, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10001204, 10 );
		
		Singleton<GuildItemManager>.Instance.NewItem( 10001301, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10001302, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10001303, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10001304, 10 );
		
		Singleton<GuildItemManager>.Instance.NewItem( 10001401, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10001402, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10001403, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10001404, 10 );
		
		Singleton<GuildItemManager>.Instance.NewItem( 10001501, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10001502, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10001503, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10001504, 10 );
		
		// 다이아
		Singleton<GuildItemManager>.Instance.NewItem( 10004101, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10004102, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10004103, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10004104, 10 );
		
		Singleton<GuildItemManager>.Instance.NewItem( 10004201, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10004202, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10004203, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10004204, 10 );
		
		// re_default.xml
		Singleton<GuildItemManager>.Instance.NewItem( 10003102, 10 ); //튜토리얼 주머니
		
		// re_starter.xml
		Singleton<GuildItemManager>.Instance.NewItem( 10005501, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10005502, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10005503, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10005504, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10005505, 10 );
		
		// re_gift.xml
		Singleton<GuildItemManager>.Instance.NewItem( 10003103, 10 );

		// re_costume.xml
		Singleton<GuildItemManager>.Instance.NewItem( 10007101, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10007102, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10007103, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10007104, 10 );

		// re_level.xml
		Singleton<GuildItemManager>.Instance.NewItem( 10006101, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10006102, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10006103, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10006104, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10006105, 10 );
		
		// re_weapon.xml
		Singleton<GuildItemManager>.Instance.NewItem( 10009101, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10009102, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10009103, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10009104, 10 );
		
		// re_star.xml
		Singleton<GuildItemManager>.Instance.NewItem( 10010001, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10010002, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10010003, 10 );
		Singleton<GuildItemManager>.Instance.NewItem( 10010004, 10 );
		
		// One save persists all the grants above in a single call.
		Singleton<GuildItemManager>.Instance.SaveData( 9999, 0 );
	}
	
	public void Cheat_Chapter_Plus()
	{
		int _chatper = Singleton<ScoreManager>.Instance.GetHighChapter();
		// The value read back is the stored high chapter, so repeated presses step from whatever
		// SetChapter last accepted.
		int _select = _chatper + 1;
		SetChapter( _select );
	}
	
	public void Cheat_Chapter_Minus()
	{
		int _chatper = Singleton<ScoreManager>.Instance.GetHighChapter();
		int _select = _chatper - 1;
		SetChapter( _select );
	}
	
	void SetChapter( int _chapter )
	{
		// Accepts only 0..StoryChapterMax-1 (0..39). Out-of-range values are ignored, so from 39,
		// Plus tries 40 and the chapter stays 39; from 0, Minus tries -1 and it stays 0.
		if( _chapter >= 0 && _chapter < StoryChapterMax )
		{
			Singleton<ScoreManager>.Instance.SetHighChapter( _chapter );
		}
		
		int _realchapter = Singleton<ScoreManager>.Instance.GetHighChapter();
		// Displays the stored value one-based, so a stored 39 shows "Chapter : 40". Page1 is
		// reached through the first child instead of by the name "Panel", so child order matters.
		transform.GetChild(0).Find("Page1/stage").GetChild(0).GetComponent<UILabel>().text = "Chapter : " + (_realchapter+1).ToString();
		
	}

	public void Cheat_QuestPoint_Plus()
	{
		int _chatper = Singleton<ScoreManager>.Instance.GetHighChapter();
		// The value passed is the high chapter plus 80; SetQuestPoint does not read its argument.
		int _select = _chatper + 80;
		SetQuestPoint( _select );
	}

	public void Cheat_QuestPoint_Minus()
	{
		int _chatper = Singleton<ScoreManager>.Instance.GetHighChapter();
		int _select = _chatper - 80;
		SetQuestPoint( _select );
	}
	
	void SetQuestPoint( int _point )
	{
		// Only refreshes the label from GuildManager's current quest clear point; the quest point
		// itself is not changed.
		transform.GetChild(0).Find("Page2/questPoint").GetChild(0).GetComponent<UILabel>().text = "Quest Point : " + Singleton<GuildManager>.Instance.GetQuestClearPoint().ToString();
	}
	
	void UIUpgrade()
	{
		// Writes whatever cur_weaponLevel holds, so callers assign it before calling this.
		transform.GetChild(0).Find("Page1/weapon").GetChild(0).GetComponent<UILabel>().text = "Weapon Level : " + cur_weaponLevel.ToString();
	}
	
	/// <summary>
	/// Static, so it can be called without a panel instance. The five fields are stored in an
	/// ActionParam under fixed keys and sent with action id 10000; the response goes to
	/// NetUser.Recv_GMCommand.
	/// </summary>
	public static void SendGMCommand( string inTarget, int inType, int inValue1, int inValue2, string inValue3 )
	{
		ActionParam sendAction			= new ActionParam();
		
		sendAction["Target"]	= inTarget;
		sendAction["Type"]		= inType;
		sendAction["Value1"]	= inValue1;
		sendAction["Value2"]	= inValue2;
		sendAction["Value3"]	= inValue3;
		
		GameAction.Send( 10000, sendAction, true, NetUser.Recv_GMCommand );
	}
	
	void ShowUserCount( string _count )
	{
		// Writes the given text as is to the "num_user" label under the first child.
		transform.GetChild(0).Find("num_user").GetComponent<UILabel>().text = _count;
	}
}
