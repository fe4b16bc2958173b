/*
 * Shows an opponent's team of up to three knights in the house scene, along with its guild, clan,
 * combat-power and PvP badge panel. Awake either asks the PvP manager to fetch a user by the id
 * stored in a local param or draws right away from the current enemy list. SearchUser and
 * Search_CB fetch a user through a friend-search request, and SetUser loads the reply into the PvP
 * manager's enemyKnight. RefreshEnemyUI then copies that manager's player list, destroys the first
 * three bodies and redraws them through DrawEnemyUI. The enemyBodyAnim slots are shared by every
 * method here: a filled slot is never redrawn, and Update, OnStartUI and OnCloseUI act only on
 * filled slots.
 */
using UnityEngine;
using System.Collections.Generic;

public class UI_OtherKnights : MonoBehaviour
{
	UI_House script_UI_House;
	Cha_Control_House script_HouseControl;

	Transform set_info_enemy;

	/// <summary>
	/// Starts empty, so a draw before any refresh gives three placeholder bodies and the
	/// no-opponent buttons.
	/// </summary>
	List<TalvoLio.KnightPlayer> enemyTeamPlayers = new List<TalvoLio.KnightPlayer>();
	/// <summary>
	/// Six slots are allocated. DrawEnemyUI fills only indices 0 to 2, while OnDestroy, OnCloseUI
	/// and Update walk all six and skip nulls.
	/// </summary>
	Animator[] enemyBodyAnim = new Animator[6];
	Emotion[] enemyFaceAnim = new Emotion[6];

	List<TalvoLio.KnightPlayer> otherPlayer = new List<TalvoLio.KnightPlayer>();

	int totalAttackAlly = 0;

	void Awake()
	{
		script_UI_House = GameObject.FindWithTag("ui").GetComponent<UI_House>();
		script_HouseControl = GameObject.FindWithTag("Player").GetComponent<Cha_Control_House>();

		set_info_enemy = transform.Find("set_info_enemy");
		
		// A nonzero param is taken as a user id to look up. With zero, the empty list draws the
		// no-opponent state at once.
		int filter = EvvafenStd.Singleton<TalvoLio.GuildManager>.Instance.GetParam((int)TalvoLio.eLocalParam.UI_OtherKnights);
		if (filter != 0)
		{
			EvvafenStd.Singleton<TalvoLio.PvpManager>.Instance.Send_FindUserId(filter,
				TalvoLio.eFriendKnightData.All);
		}
		else
			DrawEnemyUI();
	}

	void OnDestroy()
	{
		for (int i = 0; i < 6; i++)
		{
			if (enemyBodyAnim[i] != null)
				Destroy(enemyBodyAnim[i].gameObject);
		}
	}

	//==================================================
	public void RefreshEnemyUI()
	{
		// The list is replaced only when the manager reports a nonzero PvP count. Otherwise the
		// previous list is drawn again.
		if (EvvafenStd.Singleton<TalvoLio.PvpManager>.Instance.GetCountPvp() > 0)
			enemyTeamPlayers = EvvafenStd.Singleton<TalvoLio.PvpManager>.Instance.enemyKnight.GetPvpPlayerList();
		
		// Each slot must be destroyed and also nulled, because DrawEnemyUI skips any slot that
		// still holds an Animator.
		for (int i = 0; i < 3; i++)
		{
			if (enemyBodyAnim[i] != null)
			{
				Destroy(enemyBodyAnim[i].gameObject);
				enemyBodyAnim[i] = null;
			}
		}

		DrawEnemyUI();
	}
	private void RandomMotion(Animator _anim)
	{
		// The integer Range excludes 5, so it yields 0 to 4. Both 0 and 4 fall to the default,
		// which makes idle3 twice as likely as each other motion (2 in 5).
		int rndMotion = UnityEngine.Random.Range(0, 5);
		switch(rndMotion)
		{
			case 1:
				_anim.Play("idle2");
				break;
			case 2:
				_anim.SetFloat("Move_speed",0);
				_anim.Play("idle1");
				break;
			case 3:
				_anim.Play("idle_attack");
				break;
			default:
				_anim.Play("idle3");
				break;
		}
	}

	//===============================================
	void DrawEnemyUI()
	{
		// X offsets for slots 0, 1 and 2, spaced 1.8 apart.
		float[] _offPosual = new float[] { -5.4f, -3.6f, -1.8f };
		int heroTeamCount = enemyTeamPlayers.Count;
		int attackPoint = 0;

		for (int i = 0; i < 3; i++)
		{
			TalvoLio.KnightPlayer knightPlayer = null;
			// Slot i shows player i only if the list is that long. With two players, slot 2 gets a
			// placeholder body.
			if (heroTeamCount > i)
				knightPlayer = enemyTeamPlayers[i];

			Transform time_circle = transform.Find("set_cha_enemy");

			// A slot that is already filled keeps its body untouched, including its label and
			// emotion.
			if (enemyBodyAnim[i] != null)
				continue;

			if (knightPlayer != null)
			{
				//상대방 파티원의 경우
				script_HouseControl.LoadKnight(-1, knightPlayer, false, false,
					Vector3.one * 700, 0);

				enemyBodyAnim[i] = knightPlayer.body.GetComponent<Animator>();
				knightPlayer.body.position = Vector3.up * 51 + Vector3.right * _offPosual[i];

				knightPlayer.body.rotation = Quaternion.Euler(0, 30, 0);
				enemyBodyAnim[i].SetBool("move_mode", false);
				RandomMotion(enemyBodyAnim[i]);
				
				time_circle.gameObject.SetActive(true);
				
				Transform num_point_enemy = time_circle.GetChild(i);
				num_point_enemy.gameObject.SetActive(true);
				// The per-slot label under set_cha_enemy shows this knight's own attack point.
				num_point_enemy.GetComponent<UILabel>().text = EvvafenStd.Singleton<KnightManager>.Instance.AttackPointUI(knightPlayer).ToString();
				enemyFaceAnim[i] = knightPlayer.face.GetComponent<Emotion>();
				//표정
				enemyFaceAnim[i].EmotionOn(eEmotionKind.exciting, 10f);

				// The Cha_AI_House component is removed from the loaded body.
				Destroy(enemyBodyAnim[i].GetComponent<Cha_AI_House>());
				enemyBodyAnim[i].transform.position -= Vector3.forward * i;
			}
			else
			{
				// An empty slot hides its attack label and gets a costume body driven by the house
				// player's knight animator controller. Only placeholder 0 is nudged forward one
				// unit.
				time_circle.GetChild(i).gameObject.SetActive(false);
				//Body가 NULL일경우
				Transform newBody = GameManager.Instance.ResourcesLoadGameObject(
					"npc/body_costume00");
				
				enemyBodyAnim[i] = newBody.GetComponent<Animator>();
				enemyBodyAnim[i].runtimeAnimatorController = script_HouseControl.animator_knight;
				newBody.position = Vector3.up * 51 + Vector3.right * _offPosual[i];

				newBody.rotation = Quaternion.Euler(0, 30, 0);
				if (i == 0)
					enemyBodyAnim[i].transform.position += Vector3.forward;
			}
		}//for

		if (heroTeamCount > 0)
		{
			// Combat power sums every player in the list, not only the three drawn. For example,
			// knights at 1200, 900 and 700 show 2800.
			for (int i = 0; i < heroTeamCount; i++)
			{
				TalvoLio.KnightPlayer kp = enemyTeamPlayers[i];
				attackPoint += EvvafenStd.Singleton<KnightManager>.Instance.AttackPointUI(kp);
			}
			
			//출전버튼
			transform.Find("bt_stageStart").gameObject.SetActive(true);
			//전투로보기버튼
			transform.Find("bt_search_free").gameObject.SetActive(false);

			//길드레벨
			set_info_enemy.Find("set_guildLV").GetComponent<UILabel>().text = 
				EvvafenStd.Singleton<TalvoLio.PvpManager>.Instance.enemyKnight.m_FriendData.guildLevel.ToString();
			//길드이름
			set_info_enemy.Find("txt_guildName").GetComponent<UILabel>().text = 
				EvvafenStd.Singleton<TalvoLio.PvpManager>.Instance.enemyKnight.m_FriendData.strNickName;
			//길드전투력
			set_info_enemy.Find("partypoint/num_point").GetComponent<UILabel>().text = attackPoint.ToString();

			//클랜명
			string _strClanName = EvvafenStd.Singleton<TalvoLio.PvpManager>.Instance.enemyKnight.m_FriendData.ClanName;
			// An empty or null clan name is shown as the localized Free Member text, the same text
			// used when there is no opponent.
			if (string.IsNullOrEmpty(_strClanName))
				_strClanName = Localization.Get("Free Member");

			set_info_enemy.Find("Clan_Info/txt_clanName").GetComponent<UILabel>().text = _strClanName;

			//뱃지 등급
			int nowPoint = EvvafenStd.Singleton<TalvoLio.PvpManager>.Instance.enemyKnight.m_FriendData.pvpPoint;
			// One badge tier per 200 points, starting at 1. For example, 450 points gives 450 /
			// 200 = 2, plus 1, which selects icon_badge2_3.
			int badgelevel = (nowPoint / 200) + 1;

			Transform _num_rank = set_info_enemy.Find("num_rank");
			_num_rank.GetComponent<UILabel>().text = nowPoint.ToString();
			_num_rank.GetChild(0).GetComponent<UILabel>().text = nowPoint.ToString();
			Transform _set_badge = set_info_enemy.Find("set_badge").GetChild(0);
			_set_badge.gameObject.SetActive(true);
			_set_badge.GetComponent<UISprite>().spriteName = "icon_badge2_" + badgelevel.ToString();
		}
		else
		{
			transform.Find("bt_stageStart").gameObject.SetActive(false);
			transform.Find("bt_search_free").gameObject.SetActive(true);

			set_info_enemy.Find("Clan_Info/txt_clanName").GetComponent<UILabel>().text = Localization.Get("Free Member");

		}
	}

	void OnStartUI()
	{
		// Turns on the pattern background and an extra camera placed at y 56.4, z 14 and turned
		// 180 degrees, so it faces the bodies standing around height 51.
		script_UI_House.SetBg_pattern(true, 2);
		script_UI_House.SetExtraCam(true, new Vector3(0,56.4f,14),
		                                  Quaternion.Euler(0,-180,0),80, false);
		
		// Only the three drawn slots are reactivated, and each replays a random idle and the
		// excited face.
		for(int i = 0; i < 3; i++)
		{
			if (enemyBodyAnim[i] != null)
			{
				enemyBodyAnim[i].gameObject.SetActive(true);
				RandomMotion(enemyBodyAnim[i]);
			}

			if (enemyFaceAnim[i] != null)
			{
				//표정
				enemyFaceAnim[i].EmotionOn(eEmotionKind.exciting, 10f);
			}
		}

		// Opening this screen completes the tutorial step only when the current step is
		// MESSAGE_003.
		if (GameManager.Instance.GetTutorialIndex() == (int)eTutorialIndex.MESSAGE_003)
			GameManager.Instance.CompleteTutorialIndex();
	}

	void OnCloseUI()
	{
		script_UI_House.SetBg_pattern(false, 2);
		script_UI_House.SetExtraCam(false, Vector3.zero, Quaternion.identity, 80, false);

		// Hides every body without destroying it, so OnStartUI can show it again.
		// SetStopControl(false) is the last call here.
		for(int i = 0; i < 6; i++)
		{
			if (enemyBodyAnim[i] != null)
				enemyBodyAnim[i].gameObject.SetActive(false);
		}

		script_HouseControl.SetStopControl(false);
	}

	void Update()
	{
		// Every frame, each present body gets the look-at point (0, 54, 3) at full weight.
		for(int i = 0 ; i < 6 ; i++)
		{
            if (enemyBodyAnim[i] != null)
            {
                enemyBodyAnim[i].SetLookAtPosition(new Vector3(0, 54, 3));
                enemyBodyAnim[i].SetLookAtWeight(1);
            }
		}
	}

	public void ExitUI()
	{
		EvvafenStd.Singleton<UI_Control>.Instance.CloseUI(eGUISetID.GameMode_Pvp);
	}

	public void SearchUser(int _userId)
	{
		// The lookup is by id alone: the nickname is left empty, with request type 1 and only
		// summary knight data. The reply goes to Search_CB.
		ActionParam param = new ActionParam();
		param["friendUserId"] = _userId;
		param["friendNickName"] = string.Empty;
		param["RequestType"] = 1;
		param["KnightDataType"] = (int)TalvoLio.eFriendKnightData.Summary;
		GameAction.Send((int)eRequestType.FRIEND_SEARCH, param, false, Search_CB);
	}

	public void Search_CB(eNetReceiveType type, GameAction gameAction)
	{
		ActionResult actionResult = gameAction.GetResponseData();
		int resultCode = (int)actionResult["resultCode"];
		// A failed search stops here and leaves the current display unchanged.
		if (resultCode != 0)
			return;
		
		SetUser(actionResult);
	}

	private bool SetUser(ActionResult actionResult)
	{
		int resultCode = (int)actionResult["resultCode"];
		// This returns false without touching enemyKnight on a nonzero result, a zero user id or
		// an empty Children_1 array. VipPoint is the only optional field and defaults to 0.
		if (resultCode != 0)
			return false;
		

		int userId = (int)actionResult["UserId"];
		int tempFriendType = (int)actionResult["FriendType"];
		
		string nickName = (string)actionResult["NickName"];
		int iconIndex = (int)actionResult["IconIndex"];
		int guildLevel = (int)actionResult["GuildLevel"];
		int pvpPoint = (int)actionResult["PvpPoint"];
		long loginDate = (long)actionResult["LoginDate"];
		
		int knightJobType = (int)actionResult["KnightJobType"];
		int knightLevel = (int)actionResult["KnightLevel"];
		int pvpRemainSecond = (int)actionResult["PvpRemainSecond"];
		int targetPvpUserId = (int)actionResult["TargetPvpUserId"];
		string _strClanName = (string)actionResult["ClanName"];

		int vipPoint = 0;
		if (actionResult.IsExist("VipPoint"))
			vipPoint = (int)actionResult["VipPoint"];

		if (userId == 0)
			return false;
		
		// 파티원 정보 세팅
		ActionResult[] childList1 = (ActionResult[])actionResult["Children_1"];
		if (childList1.Length <= 0)
			return false;
		
		// The order matters: clear the enemy list, size it to the child count, set the owner data,
		// add one knight per child, then refresh the display.
		otherPlayer.Clear();
		TalvoLio.EnemyKnightList enemyKnight = EvvafenStd.Singleton<TalvoLio.PvpManager>.Instance.enemyKnight;
		enemyKnight.Clear();
		enemyKnight.SetMax(childList1.Length);
		
		TalvoLio.BaseFriendData friendUser = new TalvoLio.BaseFriendData();
		friendUser.userId = userId;
		// The found user is stored with friend type 100 and all three friend flags set to false,
		// whatever FriendType the reply carried.
		friendUser.friendType = 100;
		friendUser.strNickName = nickName;
		friendUser.iconIndex = iconIndex;
		friendUser.guildLevel = guildLevel;
		friendUser.pvpPoint = pvpPoint;
		friendUser.loginDate = loginDate;
		friendUser.knightJobType = knightJobType;
		friendUser.knightLevel = knightLevel;

		friendUser.useFriend = false;
		friendUser.sendItem = false;
		friendUser.recvItem = false;
		friendUser.ClanName = _strClanName;
		friendUser.vipPoint = vipPoint;
		enemyKnight.SetFriendData(friendUser);

		for(int i = 0 ; i < childList1.Length ; i++)
		{
			ActionResult friendKnightResult = childList1[i];
			// Each child entry becomes one FriendKnightData. Its knightLevel key is separate from
			// the owner's KnightLevel.
			long knightId = (long)friendKnightResult["knightID"];
			int knightCode = (int)friendKnightResult["Code"];
			string knightName = (string)friendKnightResult["Name"];
			int knightLevel_sub = (int)friendKnightResult["knightLevel"];
			int weaponLevel = (int)friendKnightResult["weaponLevel"];
			int equipCode1 = (int)friendKnightResult["equipCode1"];
			int equipCode2 = (int)friendKnightResult["equipCode2"];
			int equipCode3 = (int)friendKnightResult["equipCode3"];
			int equipCode4 = (int)friendKnightResult["equipCode4"];
			int equipUpgrade1 = (int)friendKnightResult["equipUpgrade1"];
			int equipUpgrade2 = (int)friendKnightResult["equipUpgrade2"];
			int equipUpgrade3 = (int)friendKnightResult["equipUpgrade3"];
			int equipUpgrade4 = (int)friendKnightResult["equipUpgrade4"];
			int equipCode5 = (int)friendKnightResult["equipCode5"];
			int equipUpgrade5 = (int)friendKnightResult["equipUpgrade5"];
			int costumeCode1 = (int)friendKnightResult["costumeCode1"];
			int costumeCode2 = (int)friendKnightResult["costumeCode2"];
			int costumeCode3 = (int)friendKnightResult["costumeCode3"];
			
			TalvoLio.FriendKnightData friendKnight = new TalvoLio.FriendKnightData();
			friendKnight.knightId = knightId;
			friendKnight.knightCode = knightCode;
			friendKnight.knightLevel = knightLevel_sub;
			friendKnight.weaponLevel = weaponLevel;
			friendKnight.equipCode1 = equipCode1;
			friendKnight.equipCode2 = equipCode2;
			friendKnight.equipCode3 = equipCode3;
			friendKnight.equipCode4 = equipCode4;
			friendKnight.equipUpgrade1 = equipUpgrade1;
			friendKnight.equipUpgrade2 = equipUpgrade2;
			friendKnight.equipUpgrade3 = equipUpgrade3;
			friendKnight.equipUpgrade4 = equipUpgrade4;
			friendKnight.equipCode5 = equipCode5;
			friendKnight.equipUpgrade5 = equipUpgrade5;
			friendKnight.costumeCode1 = costumeCode1;
			friendKnight.costumeCode2 = costumeCode2;
			friendKnight.costumeCode3 = costumeCode3;
			enemyKnight.NewKnight(friendKnight);
		}
		
		RefreshEnemyUI();
		return true;
	}
}
