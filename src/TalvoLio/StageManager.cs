/*
 * Runs the stage loop of a game session. SetStageMode checks and pays the entry cost of the chosen
 * mode, fills the shared StagePlayData, and either enters the "Stage" scene at once (tutorial,
 * test or offline play) or waits for the server's reply to request 5000. SetStageResult then
 * reports the outcome with request 5001 and moves to the "Reward" scene, and ReceiveReward
 * confirms it with 5002 before handing the stage's reward table to RewardManager. The play record,
 * the battle history, the world number and the weekly settings are kept on this singleton between
 * these calls, so a result or reward call relies on the stage id and seed stored by the last
 * start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EvvafenStd;
using PrinoNia;
using PacketModel;
using GameAsset;

namespace TalvoLio
{
	public class StageManager : Singleton<StageManager>
	{
		public int m_gameMode { get; private set; }
		public AssetStageData m_selectStageAsset { get; private set; }

		public int m_weeklyEquipItemRate1;
		public int m_weeklyEquipItemRate2;
		public int m_weeklyEquipItemRate3;
		public int m_weeklyEquipItemRate4;
		public int m_weeklyEquipItemRate5;
		public float m_weeklyLevelupRate;
		public int m_weeklyLevel { get; private set; }
		public int m_weeklyJobType { get; private set; }

		/// <summary>
		/// One play record is reused across stages. SetStart fills its mode, stage id and weekly
		/// level at each start, and the result and reward requests read their stage id and seed
		/// back from it.
		/// </summary>
		StagePlayData m_playData;
		List<CWeeklyKnight> m_weeklyList;
		/// <summary>
		/// Set to 1 for main-story map types and 2 for secret-story ones; any other map type keeps
		/// the previous value. SetNextStage uses it to pick where to store the next stage.
		/// </summary>
		int m_world;
		bool m_repeatMode;
		bool m_defeat;
		/// <summary>
		/// Four toggles, so every index passed to the boost-item methods must be 0 to 3.
		/// </summary>
		bool[] m_boostItem;
		/// <summary>
		/// Maps a job to the summed power reported by SetBattleHistory. It is cleared at each stage
		/// start and sent as JSON with the clear request.
		/// </summary>
		Dictionary<int, long> m_battleHistory;

		public StageManager()
		{
			m_gameMode = 0;
			m_selectStageAsset = null;
			m_weeklyLevelupRate = 1f;
			m_weeklyLevel = 1;
			m_weeklyJobType = 0;
			m_playData = new StagePlayData();
			m_weeklyList = new List<CWeeklyKnight>();
			m_world = 1;
			m_repeatMode = false;
			m_defeat = false;
			m_boostItem = new bool[4];
			m_battleHistory = new Dictionary<int, long>();
		}

		public StagePlayData GetPlayData()
		{
			return m_playData;
		}

		public int GetWorld()
		{
			return m_world;
		}

		#region stage start
		// 스테이지 시작: 입장 비용을 확인하고 5000 으로 시작을 알린 뒤 스테이지 씬으로 간다.
		public void SetStageMode(int _mode, AssetStageData _asset)
		{
			if (_asset == null)
				return;

			// Mode and asset are stored before the cost check, so IsEnoughEnterCost and
			// UseEnterCost switch on the new mode. A failed check leaves them set, and
			// SetStageModeRetry then retries that same stage.
			m_gameMode = _mode;
			m_selectStageAsset = _asset;
			if (_asset._mapType == (int)eWorldType.MAIN_STORY)
				m_world = 1;
			else if (_asset._mapType == (int)eWorldType.SECRET_STORY)
				m_world = 2;

			if (!IsEnoughEnterCost())
				return;

			m_playData.SetStart(0, _mode, _asset.ID, m_weeklyLevel);
			List<int> teamCodes = Singleton<KnightManager>.Instance.GetGameTeamCodeList();
			for (int i = 0; i < teamCodes.Count; i++)
				m_playData.AddKnightCode(teamCodes[i]);
			m_battleHistory.Clear();

			// Without the server, the cost is paid locally right away. The int overload of
			// Random.Range excludes its upper bound, so the seed lies in 1 to int.MaxValue - 1.
			if (_mode == GAMEMODE.TUTORIAL || _mode == GAMEMODE.TEST || !Singleton<NetManager>.Instance.IsNetworkPlay())
			{
				UseEnterCost();
				m_playData.SetSeed(UnityEngine.Random.Range(1, int.MaxValue));
				GameManager.Instance.MoveScene("Stage");
				return;
			}

			// In network play, nothing is paid here: Recv_StageStart settles the cost only once
			// the server accepts the start.
			CStageStartPacket packet = new CStageStartPacket();
			packet.stageId = _asset.ID;
			packet.modeType = _mode;
			packet.weeklyLevel = m_weeklyLevel;
			packet.knightCodeList = teamCodes;
			GameAction.Send(5000, new ActionParam(packet), true, Recv_StageStart);
		}

		public void SetStageModeRetry()
		{
			SetStageMode(m_gameMode, m_selectStageAsset);
		}

		public void SetStageModeNext(AssetStageData _nextStage)
		{
			SetStageMode(m_gameMode, _nextStage);
		}

		public void SetStageModeTutorial()
		{
			SetStageMode(GAMEMODE.TUTORIAL, FindFirstStage(defMapType.Tutorial));
		}

		public void SetStageModeTest()
		{
			SetStageMode(GAMEMODE.TEST, FindFirstStage((int)eWorldType.MAIN_STORY));
		}

		/// <summary>
		/// Returns the first stage in table order with the given map type, falling back to the
		/// first stage of all. It returns null only for an empty table, and SetStageMode then does
		/// nothing.
		/// </summary>
		AssetStageData FindFirstStage(int _mapType)
		{
			AssetStageData_Helper stageList = Singleton<AssetManager>.Instance.StageList;
			for (int i = 0; i < stageList.GetCount(); i++)
			{
				if (stageList[i]._mapType == _mapType)
					return stageList[i];
			}
			return (stageList.GetCount() > 0) ? stageList[0] : null;
		}

		/// <summary>
		/// PvP, weekly and defense modes need a positive count of their own. Every other
		/// non-tutorial, non-test mode needs the stage's _needHeart in stage hearts. Any shortfall
		/// shows errorMsg_018 and returns false.
		/// </summary>
		bool IsEnoughEnterCost()
		{
			switch (m_gameMode)
			{
				case GAMEMODE.TUTORIAL:
				case GAMEMODE.TEST:
					return true;
				case GAMEMODE.PVP:
					if (Singleton<GuildManager>.Instance.GetPvpHeart() > 0)
						return true;
					break;
				case GAMEMODE.WEEKLY:
					if ((int)Singleton<GuildManager>.Instance.GetData().weeklyCount > 0)
						return true;
					break;
				case GAMEMODE.DEFENSE:
					if ((int)Singleton<GuildManager>.Instance.GetData().defenseCount > 0)
						return true;
					break;
				default:
					if (Singleton<GuildManager>.Instance.IsExistHeart(defHeartIndex.Stage, m_selectStageAsset._needHeart))
						return true;
					break;
			}
			GameManager.Instance.SimpleError("errorMsg_018");
			return false;
		}

		void UseEnterCost()
		{
			switch (m_gameMode)
			{
				case GAMEMODE.TUTORIAL:
				case GAMEMODE.TEST:
					break;
				case GAMEMODE.PVP:
					Singleton<GuildManager>.Instance.UsePvpHeart(1, true);
					break;
				case GAMEMODE.WEEKLY:
					Singleton<GuildManager>.Instance.GetData().SetWeeklyCount((int)Singleton<GuildManager>.Instance.GetData().weeklyCount - 1);
					Singleton<GuildManager>.Instance.SaveGameData(0);
					break;
				case GAMEMODE.DEFENSE:
					Singleton<GuildManager>.Instance.GetData().SetDefenseCount((int)Singleton<GuildManager>.Instance.GetData().defenseCount - 1);
					Singleton<GuildManager>.Instance.SaveGameData(0);
					break;
				default:
					Singleton<GuildManager>.Instance.UseHeart(defHeartIndex.Stage, m_selectStageAsset._needHeart);
					Singleton<GuildManager>.Instance.SaveHeartData(defHeartIndex.Stage, 0);
					break;
			}
		}

		/// <summary>
		/// A nonzero resultCode returns without changing scene, and no cost is taken. On success,
		/// PvP and the default modes take their heart counts from the server's resultHeart, while
		/// weekly and defense counts are decremented locally through UseEnterCost.
		/// </summary>
		public void Recv_StageStart(eNetReceiveType type, GameAction gameAction)
		{
			ActionResult ret = gameAction.GetResponseData();
			if ((int)ret["resultCode"] != 0)
				return;

			m_playData.SetSeed((int)ret["stageSeed"]);
			switch (m_gameMode)
			{
				case GAMEMODE.PVP:
					Singleton<GuildManager>.Instance.SetPvpHeart((int)ret["resultHeart"], false);
					break;
				case GAMEMODE.WEEKLY:
				case GAMEMODE.DEFENSE:
					UseEnterCost();
					break;
				default:
					Singleton<GuildManager>.Instance.SetHeartCount(defHeartIndex.Stage, (int)ret["resultHeart"]);
					Singleton<GuildManager>.Instance.SaveHeartData(defHeartIndex.Stage, 0);
					break;
			}
			GameManager.Instance.MoveScene("Stage");
		}
		#endregion

		#region stage clear
		// 스테이지 결과: 5001 로 결과를 보내고 보상 씬으로 간다.
		public void SetStageResult(bool _clear)
		{
			// Only a clear resets the defeat flag. A loss leaves whatever DefeatNow set for
			// GetSolution to pick up.
			m_playData.SetClear(_clear);
			if (_clear)
				m_defeat = false;

			if (!Singleton<NetManager>.Instance.IsNetworkPlay())
			{
				GameManager.Instance.MoveScene("Reward");
				return;
			}

			CStageClearPacket packet = new CStageClearPacket();
			packet.stageSeed = (int)m_playData.stageSeed;
			packet.stageId = (int)m_playData.stageId;
			packet.modeType = (int)m_playData.modeType;
			packet.isClear = _clear;
			packet.goldCount = m_playData.GetGoldCount();
			packet.starCount = m_playData.GetStarCount();
			packet.score = m_playData.GetScore();
			packet.weeklyLevel = (int)m_playData.weeklyLevel;
			packet.battleHistory = Newtonsoft.Json.JsonConvert.SerializeObject(m_battleHistory);
			GameAction.Send(5001, new ActionParam(packet), true, Recv_StageClear);
		}

		public void Recv_StageClear(eNetReceiveType type, GameAction gameAction)
		{
			ActionResult ret = gameAction.GetResponseData();
			// The guild, PvP and rank values are applied only on resultCode 0. The move to
			// "Reward" below happens whatever the result.
			if ((int)ret["resultCode"] == 0)
			{
				GuildManager guild = Singleton<GuildManager>.Instance;
				guild.AddExp((int)ret["addExp"]);
				guild.GetData().SetPvpPoint((int)ret["pvpPoint"], false);
				m_playData.SetPvpReward(true);
				guild.GetData().SetWeeklyCount((int)ret["weeklyCount"]);
				guild.GetData().SetPvpMatchPoint((int)ret["pvpMatchPoint"]);
				guild.SetHeartCount(defHeartIndex.Stage, (int)ret["resultStageHeart"]);
				guild.SetPvpHeart((int)ret["resultPvpHeart"], false);
				guild.SaveGameData(0);
				Singleton<PvpRankManager>.Instance.SetRank((int)ret["pvpRank"]);
			}
			GameManager.Instance.MoveScene("Reward");
		}

		public void DefeatNow()
		{
			m_defeat = true;
		}

		// 패배 후 집에 돌아오면 한 번 해결책 UI 를 연다.
		public bool GetSolution()
		{
			// Read-and-clear: after DefeatNow, the first call returns true and later calls return
			// false.
			bool defeat = m_defeat;
			m_defeat = false;
			return defeat;
		}

		/// <summary>
		/// Power is added to the job's running total, which TryGetValue starts at 0. For example,
		/// job 3 reported with 100 and then 50 holds 150.
		/// </summary>
		public void SetBattleHistory(int _job, int _power, float _time)
		{
			long total;
			m_battleHistory.TryGetValue(_job, out total);
			m_battleHistory[_job] = total + _power;
		}
		#endregion

		#region stage reward
		// 선물상자: 5002 로 보상을 확인받고 스테이지 보상 테이블에서 보상을 지급한다.
		Action m_rewardSuccessCB;
		Action m_rewardFailCB;

		/// <summary>
		/// Both callbacks are kept in fields, because the network path reaches GiveStageReward only
		/// later, through Recv_StageReward. A failure at either the server check or the table
		/// lookup calls the fail callback.
		/// </summary>
		public void ReceiveReward(Action _successCB, Action _failCB)
		{
			m_rewardSuccessCB = _successCB;
			m_rewardFailCB = _failCB;

			if (!Singleton<NetManager>.Instance.IsNetworkPlay())
			{
				GiveStageReward();
				return;
			}

			ActionParam param = new ActionParam();
			param["stageSeed"] = (int)m_playData.stageSeed;
			GameAction.Send(5002, param, true, Recv_StageReward);
		}

		public void Recv_StageReward(eNetReceiveType type, GameAction gameAction)
		{
			ActionResult ret = gameAction.GetResponseData();
			if ((int)ret["resultCode"] != 0)
			{
				if (m_rewardFailCB != null)
					m_rewardFailCB();
				return;
			}
			GiveStageReward();
		}

		/// <summary>
		/// Looks up the reward list of the played stage through GuildManager. If none is found, the
		/// fail callback runs and RewardManager is never reached.
		/// </summary>
		void GiveStageReward()
		{
			CUserRewardPacket packet = new CUserRewardPacket();
			packet.reqType = (int)PACKET_CODE.STAGE_CLEAR_REWARD;
			packet.isSave = true;
			packet.showUI = true;
			packet.paramStr = ((int)m_playData.stageId).ToString();

			List<CRewardData> rewardList;
			if (!Singleton<GuildManager>.Instance.GetStageReward((int)m_playData.stageId, out rewardList))
			{
				if (m_rewardFailCB != null)
					m_rewardFailCB();
				return;
			}
			packet.rewardList = rewardList;
			Singleton<RewardManager>.Instance.Create(packet, m_rewardSuccessCB, m_rewardFailCB);
		}
		#endregion

		#region stage order
		/// <summary>
		/// Returns the first stage in table order that has the same map type and a higher ID. An
		/// unknown id gives 0, and having no later stage returns the id unchanged.
		/// </summary>
		public int GetNextStageId(int _stageId)
		{
			AssetStageData cur = Singleton<AssetManager>.Instance.StageList.FindID(_stageId);
			if (cur == null)
				return 0;

			AssetStageData_Helper stageList = Singleton<AssetManager>.Instance.StageList;
			for (int i = 0; i < stageList.GetCount(); i++)
			{
				if (stageList[i]._mapType == cur._mapType && stageList[i].ID > _stageId)
					return stageList[i].ID;
			}
			return _stageId;
		}

		/// <summary>
		/// Returns the highest ID below the given one within the same map type. The result is 0
		/// both for an unknown id and for the first stage.
		/// </summary>
		public int GetPrevStageId(int _stageId)
		{
			AssetStageData cur = Singleton<AssetManager>.Instance.StageList.FindID(_stageId);
			if (cur == null)
				return 0;

			int prevId = 0;
			AssetStageData_Helper stageList = Singleton<AssetManager>.Instance.StageList;
			for (int i = 0; i < stageList.GetCount(); i++)
			{
				if (stageList[i]._mapType == cur._mapType && stageList[i].ID < _stageId && stageList[i].ID > prevId)
					prevId = stageList[i].ID;
			}
			return prevId;
		}

		// 탐험 화면이 다음에 열 챕터/스테이지.
		public void SetNextStage(int _chapterNum, int _stageNum)
		{
			// Secret-story progress is stored in prefs through Crypto. The main story is kept by
			// ScoreManager.
			if (m_world == 2)
			{
				Crypto.SetPrefsInt("curChapter2", _chapterNum);
				Crypto.SetPrefsInt("curStage2", _stageNum);
			}
			else
			{
				Singleton<ScoreManager>.Instance.SetNextStage(_chapterNum, _stageNum);
			}
		}

		public void SetRepeatMode(bool _on)
		{
			m_repeatMode = _on;
		}

		public bool GetRepeatMode()
		{
			return m_repeatMode;
		}

		// 스테이지 레벨에 필요한 전투력.
		public int GetRequireAttackPoint(int _level, int _pointPerLevel)
		{
			// For example, level 5 at 200 points per level needs 1000.
			return _level * _pointPerLevel;
		}

		// 아레나에서는 오늘의 속성 버프를 적용한다.
		public float GetBuffAmount_Rate(int _attribute)
		{
			// Only PVPCONTROL mode gets a buff; every other mode returns 1.
			if (m_gameMode != GAMEMODE.PVPCONTROL)
				return 1f;

			// DayOfWeek counts from Sunday as 0, and the buff table's _day is matched against that
			// number.
			int day = (int)Singleton<UserManager>.Instance.GetServerTime().DayOfWeek;
			float rate = 1f;
			for (int i = 0; i < Singleton<AssetManager>.Instance.ArenaBuff.GetCount(); i++)
			{
				AssetArenaBuffdata buff = Singleton<AssetManager>.Instance.ArenaBuff[i];
				if (buff._day == day && buff._attribute == _attribute)
					rate += buff._buff * 0.01f;
			}
			return rate;
		}
		#endregion

		#region boost item
		public bool GetBoostItem(int _index)
		{
			return m_boostItem[_index];
		}

		public void SetBoostItemOff(int _index)
		{
			m_boostItem[_index] = false;
		}

		public void SetBoostItemToggle(int _index)
		{
			m_boostItem[_index] = !m_boostItem[_index];
		}
		#endregion

		#region weekly
		public void SetWeeklyList(List<CWeeklyKnight> _list)
		{
			m_weeklyList = _list;
		}

		// 요일별 목록에서 오늘 것.
		public CWeeklyKnight GetTodayWeeklyData()
		{
			// An empty or null list gives a fresh default object, never null.
			if (m_weeklyList == null || m_weeklyList.Count == 0)
				return new CWeeklyKnight();
			int day = (int)Singleton<UserManager>.Instance.GetServerTime().DayOfWeek;
			// Wraps the weekday over the list's length. With three entries, Thursday (4) picks
			// entry 1.
			return m_weeklyList[day % m_weeklyList.Count];
		}

		public void SetWeeklyJobType(int _jobType)
		{
			m_weeklyJobType = _jobType;
		}

		public void SetWeeklyLevel(int _level)
		{
			m_weeklyLevel = _level;
		}

		public AssetStageData GetWeekelyStageAsset()
		{
			return Singleton<ScoreManager>.Instance.FindWeeklyAsset(m_weeklyJobType);
		}

		// 깬 최고 레벨의 다음 레벨까지 (최대 40).
		public int GetWeeklyMaxLevel()
		{
			HiScoreData scoreData = Singleton<ScoreManager>.Instance.FindWeeklyStageData(m_weeklyJobType);
			int best = (scoreData == null) ? 0 : (int)scoreData.m_Data.m_BestStarCount;
			// For example, a best of 39 stars gives 40 and a best of 45 is clamped to 40. With no
			// score data the result is 1.
			return Mathf.Clamp(best + 1, 1, 40);
		}
		#endregion
	}
}
