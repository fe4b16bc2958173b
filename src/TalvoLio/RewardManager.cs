/*
 * Grants, removes and describes rewards. Create first checks that negative counts can be paid. It
 * then either sends request 4100 and applies the rows the server returns in OnUserReward, or,
 * offline, applies the packet's own rows at once. Both paths run ApplyReward per row, ShowReward
 * for the popup, ApplyWork for reqType side effects and ApplyRequest for the shop refresh. A
 * callback stored with SetCallbackAction is used by the next Create, or dropped by ExcutePacket.
 * The methods at the end turn a type and code into names, icons, grades and strings.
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
	public class RewardManager : Singleton<RewardManager>
	{
		public enum RewardType
		{
			Gold = defRewardType.Gold,
			Cash = defRewardType.Cash,
		}

		// 운영툴(UI_Master)에서 고르는 보상 종류.
		public enum ItemType
		{
			GOLD = defRewardType.Gold,
			EQUIP = defRewardType.EquipItem,
			MATERIAL = defRewardType.Item,
			SCROLL = defRewardType.PacakgeItem,
		}

		public enum REQ_OPTION_TYPE
		{
			DISPATCH = 31,
		}

		/// <summary>
		/// The reqType numbers ApplyWork acts on.
		/// </summary>
		const int WORK_BUILDING = 3, CHAPTER_REPEAT = 15, KNIGHT_GIFT = 44;

		// SetCallbackAction 으로 정해 두면 콜백 없이 부른 다음 Create 가 쓴다.
		Action m_callbackAction;

		public void SetCallbackAction(Action _successCB)
		{
			m_callbackAction = _successCB;
		}

		public bool Create(int _type, long _code, int _count)
		{
			// Shorthand for one reward with reqType 0, saved and shown.
			return Create(_type, _code, _count, 0, true, true, null);
		}

		public bool Create(int _type, long _code, int _count, int _reqType, bool _isSave, bool _showUI, Action _successCB = null)
		{
			CUserRewardPacket packet = new CUserRewardPacket(_reqType, _isSave, _showUI);
			packet.AddReward(_type, _code, _count, 0, string.Empty);
			return Create(packet, _successCB, null);
		}

		public bool Create(CUserRewardPacket _packet)
		{
			return Create(_packet, null, null);
		}

		// 보상 요청: 네트워크면 4100 으로 보내고 응답에서 지급, 로컬이면 바로 지급.
		public bool Create(CUserRewardPacket _packet, Action _successCB, Action _failCB = null)
		{
			// A callback passed in wins over the stored one. The stored one is cleared either way,
			// so it runs at most once, even when the request fails.
			Action successCB = _successCB ?? m_callbackAction;
			m_callbackAction = null;

			// A null packet or an unaffordable cost calls the fail callback, returns false and
			// sends nothing.
			if (_packet == null || !IsEnoughCost(_packet.rewardList))
			{
				if (_failCB != null)
					_failCB();
				return false;
			}

			if (Singleton<NetManager>.Instance.IsNetworkPlay())
			{
				// Here true means sent, not granted. Rewards and callbacks come when OnUserReward
				// gets the response, and the lambda carries the packet so its isSave and showUI
				// still apply.
				GameAction.Send(4100, new ActionParam(_packet), true,
					(type, gameAction) => OnUserReward(gameAction, _packet, successCB, _failCB));
				return true;
			}

			// Offline play does not call SaveGuildValues here, unlike ExcutePacket and
			// OnUserReward.
			ExcuteRewards(_packet);
			ApplyRequest(_packet.reqType);
			if (successCB != null)
				successCB();
			return true;
		}

		// 요청 종류에 따른 일: 상점 새로고침(26)은 재료 상점의 상품을 새로 뽑는다.
		void ApplyRequest(int _reqType)
		{
			// Only the shop refresh reqType 26 does anything here.
			if (_reqType == EGameRewardType.EGRT_SHOP_REFRESH)
				MaterialShopMng.Instance.RenewalShop(true);
		}

		// 패킷의 보상을 바로 지급한다. 저장하라는 패킷이면 길드를 저장한다. 콜백은 부르는 쪽이 처리한다.
		public void ExcutePacket(CUserRewardPacket _packet)
		{
			// Drops any stored callback without calling it.
			m_callbackAction = null;
			if (_packet == null)
				return;
			List<CRewardData> ltGet = ExcuteRewards(_packet);
			if (_packet.isSave)
				SaveGuildValues(ltGet);
		}

		List<CRewardData> ExcuteRewards(CUserRewardPacket _packet)
		{
			List<CRewardData> ltGet = new List<CRewardData>();
			foreach (CRewardData reward in _packet.rewardList)
			{
				// Applies the packet's own rows, then shows the popup and runs ApplyWork with the
				// packet's strings.
				ApplyReward(reward.type, reward.assetCode, reward.count, reward.itemId, _packet.isSave, ltGet);
			}
			if (_packet.showUI)
				ShowReward(ltGet);
			ApplyWork(_packet.reqType, _packet.paramStr, _packet.resultStr1, _packet.resultStr2, _packet.resultStr3);
			return ltGet;
		}

		public void Recv_UserReward(eNetReceiveType type, GameAction gameAction)
		{
			// With no sent packet, save and show default to true and ApplyRequest is skipped.
			OnUserReward(gameAction, null, null, null);
		}

		void OnUserReward(GameAction gameAction, CUserRewardPacket _sendPacket, Action _successCB, Action _failCB)
		{
			ActionResult ret = gameAction.GetResponseData();
			// A non-zero result applies nothing and only calls the fail callback.
			if ((int)ret["resultCode"] != 0)
			{
				Debug.LogError("UserReward Fail! reqType=" + ret["reqType"] + " result=" + ret["resultCode"]);
				if (_failCB != null)
					_failCB();
				return;
			}

			bool isSave = (_sendPacket == null) || _sendPacket.isSave;
			bool showUI = (_sendPacket == null) || _sendPacket.showUI;
			// What is granted comes from the server's rows, not from the sent packet.
			List<CRewardData> ltGet = ApplyResult((ActionResult[])ret["Children_1"], isSave, showUI);
			ApplyWork((int)ret["reqType"], (string)ret["paramStr"], (string)ret["resultStr1"], (string)ret["resultStr2"], (string)ret["resultStr3"]);
			if (_sendPacket != null)
				ApplyRequest(_sendPacket.reqType);
			if (_successCB != null)
				_successCB();
			if (isSave)
				SaveGuildValues(ltGet);
		}

		// 받은 보상이 길드 값(재화, 빵)을 바꾸면 (콜백까지) 다 받은 길드를 저장한다: 응답 전에 보낸 길드 저장이 서버의 보상을 덮었을 수 있다.
		void SaveGuildValues(List<CRewardData> _ltGet)
		{
			// Saves only if at least one granted row is a money type in the Gold..RedCube range or
			// Heart.
			if (_ltGet.Exists(r => (r.type >= defRewardType.Gold && r.type <= defRewardType.RedCube) || r.type == defRewardType.Heart))
				Singleton<GuildManager>.Instance.SaveGameData(1);
		}

		// 서버가 지급한 보상.
		public void Recv_ServerReward(eNetReceiveType type, GameAction gameAction)
		{
			ActionResult ret = gameAction.GetResponseData();
			// Server-pushed rewards are always saved and shown.
			SaveGuildValues(ApplyResult((ActionResult[])ret["Children_1"], true, true));
		}

		List<CRewardData> ApplyResult(ActionResult[] _children, bool _isSave, bool _showUI)
		{
			List<CRewardData> ltGet = new List<CRewardData>();
			// Null rows give an empty list and no popup.
			for (int i = 0; _children != null && i < _children.Length; i++)
			{
				ActionResult row = _children[i];
				CRewardData reward = new CRewardData((int)row["Type"], (long)row["AssetCode"], (int)row["Count"], (long)row["ItemId"], (string)row["ResultStr"]);
				ApplyReward(reward.type, reward.assetCode, reward.count, reward.itemId, _isSave, ltGet);
			}
			if (_showUI)
				ShowReward(ltGet);
			return ltGet;
		}

		// 응답이 정하는 값 (네트워크면 서버가 센 값). 건물 일(reqType 3): 건물 코드, 기사 코드, 남은 기력, 남은 포인트.
		// 챕터 반복 보상(15): 챕터, 남은 클리어 횟수. 기사 선물(44): 기사 코드, 오늘은 받았다.
		void ApplyWork(int _reqType, string _param, string _result1, string _result2, string _result3)
		{
			// For the matching reqType these strings must be numeric, or int.Parse throws. Chapter
			// repeat uses param as the chapter and result1 as the count.
			if (_reqType == CHAPTER_REPEAT)
				Singleton<GuildManager>.Instance.SetChapterClearCount(int.Parse(_param), int.Parse(_result1), false);
			KnightPlayer gifted = (_reqType == KNIGHT_GIFT) ? Singleton<KnightManager>.Instance.FindCode(int.Parse(_param)) : null;
			if (gifted != null)
				gifted.SetMissionReward(true, false);
			// The rest applies only to building work (reqType 3).
			if (_reqType != WORK_BUILDING)
				return;
			KnightPlayer knight = Singleton<KnightManager>.Instance.FindCode(int.Parse(_result1));
			if (knight != null)
				knight.SetActionEnergy(int.Parse(_result2), 0);
			HiBuildData build = Singleton<BuildManager>.Instance.FindCode(int.Parse(_param));
			if (build != null)
				Singleton<BuildManager>.Instance.SetBuildPoint(build, int.Parse(_result3), (int)eDATA_SAVE_TYPE.LOCAL_ONLY);
		}

		// 차감되는 재화/아이템이 충분한지.
		bool IsEnoughCost(List<CRewardData> _ltReward)
		{
			foreach (CRewardData reward in _ltReward)
			{
				// Only costs (negative counts) are checked; gains always pass.
				if (reward.count >= 0)
					continue;

				switch (reward.type)
				{
					case defRewardType.Gold:
					case defRewardType.Cash:
					case defRewardType.Coin:
					case defRewardType.RedCube:
						if (!Singleton<GuildManager>.Instance.IsCheckMoney(reward.type, reward.count))
							return false;
						break;
					case defRewardType.Item:
						// A cost of -3 needs at least 3 held; holding 2 shows errorMsg_005 and
						// fails. A failed money check returns false without a message here.
						if (Singleton<GuildItemManager>.Instance.GetItemCount((int)reward.assetCode) < -reward.count)
						{
							GameManager.Instance.SimpleError("errorMsg_005");
							return false;
						}
						break;
				}
			}
			return true;
		}

		// 보상 하나 지급. 음수는 차감, 장비는 수량이 0 이하면 assetCode(장비ID) 제거. 받은 것은 _ltGet 에 담는다.
		void ApplyReward(int _type, long _code, int _count, long _itemId, bool _isSave, List<CRewardData> _ltGet)
		{
			// Only rows whose manager call reported success go into _ltGet.
			bool bGet = false;
			switch (_type)
			{
				case defRewardType.Gold:
				case defRewardType.Cash:
				case defRewardType.Coin:
				case defRewardType.RedCube:
					bGet = Singleton<GuildManager>.Instance.ChargeMoney(_type, _count, true, 0);
					break;

				case defRewardType.Heart:
					// Hearts go to the stage slot, so a negative count takes them away. Success is
					// the result of the save.
					Singleton<GuildManager>.Instance.SetHeartCount(defHeartIndex.Stage, Singleton<GuildManager>.Instance.GetHeartCount(defHeartIndex.Stage) + _count);
					bGet = Singleton<GuildManager>.Instance.SaveHeartData(defHeartIndex.Stage, 0);
					break;

				case defRewardType.PvpHeart:
					Singleton<GuildManager>.Instance.SetPvpHeart(Singleton<GuildManager>.Instance.GetPvpHeart() + _count, _isSave);
					bGet = true;
					break;

				case defRewardType.GachaPoint:
					Singleton<GuildManager>.Instance.GetData().ChangeGachaPoint(_count);
					Singleton<GuildManager>.Instance.SaveGameData(0);
					bGet = true;
					break;

				case defRewardType.Knight:
					// A count of 0 or less, or a knight already owned, grants nothing and is not
					// recorded.
					if (_count <= 0 || Singleton<KnightManager>.Instance.FindCode((int)_code) != null)
						break;
					KnightPlayer player = Singleton<KnightManager>.Instance.GetCreatePlayer(0, (int)_code);
					player.SetDefaultKnight(1, 0);
					Singleton<KnightManager>.Instance.CreateKnight(player);
					if (_isSave)
						Singleton<KnightManager>.Instance.Save_KnightData(0, (int)_code);
					bGet = true;
					break;

				case defRewardType.EquipItem:
					if (_count <= 0)
					{
						// Removal uses itemId when set and otherwise treats _code as the item id.
						bGet = Singleton<InvenManager>.Instance.RemoveInvenItem(_itemId != 0 ? _itemId : _code, _isSave);
						break;
					}
					for (int i = 0; i < _count; i++)
					{
						// Only the first copy reuses a given itemId. Count 3 with itemId 77 makes
						// 77 plus two new ids. Each copy created adds 1 to the GetEquipItem
						// mission, but the row is recorded once with the full count.
						long newId = (_itemId != 0 && i == 0) ? _itemId : Singleton<InvenManager>.Instance.GenerateItemIndex();
						if (Singleton<InvenManager>.Instance.NewInvenItem(newId, (int)_code, 0, _isSave))
						{
							bGet = true;
							Singleton<KnightMissionManager>.Instance.MissionAchieve(defKnightMissionID.GetEquipItem, 1);
						}
					}
					break;

				case defRewardType.Item:
					if (_count < 0)
						bGet = Singleton<GuildItemManager>.Instance.DelItemCode((int)_code, -_count);
					else
						bGet = Singleton<GuildItemManager>.Instance.NewItem((int)_code, _count, _isSave);
					break;

				// 장비 가챠: 가챠 조건에 맞는 장비를 뽑는다.
				case defRewardType.FreeGacha:
					AssetGachaData gacha = Singleton<AssetManager>.Instance.GachaList.FindCode((int)_code);
					if (gacha == null)
						break;
					EquipOptionData option = new EquipOptionData();
					option.minGrade = gacha._minGrade;
					option.maxGrade = gacha._maxGrade;
					option.equipType = gacha._equipType;
					option.sexType = gacha._sexType;
					option.jobType = gacha._jobType;
					option.rarity = gacha._rarityType;
					for (int i = 0; i < _count; i++)
						ApplyReward(defRewardType.EquipItem, GetRandomEquipCode(option), 1, 0, _isSave, _ltGet);
					// Each pick is granted as a one-count EquipItem row through recursion. The
					// early return keeps the gacha row itself out of _ltGet.
					return;

				// 재료 가챠: 확률에 따라 재료 하나와 그 수량을 뽑는다.
				case defRewardType.ItemGacha:
					List<AssetGachaMeterial> ltMeterial = new List<AssetGachaMeterial>();
					int totalProb = 0;
					AssetGachaMeterial_Helper meterialList = Singleton<AssetManager>.Instance.MeterialGacha;
					for (int i = 0; i < meterialList.GetCount(); i++)
					{
						if (meterialList[i]._gachaCode == (int)_code)
						{
							ltMeterial.Add(meterialList[i]);
							totalProb += meterialList[i]._probability;
						}
					}
					// Chances 50, 30 and 20 give a total of 100. A roll of 65 passes the first
					// (65-50=15) and stops at the second (15-30<0). The +1 makes maxCount
					// reachable, because int Random.Range excludes its top. A total of 0 picks
					// nothing.
					for (int i = 0; i < _count && totalProb > 0; i++)
					{
						int rnd = UnityEngine.Random.Range(0, totalProb);
						foreach (AssetGachaMeterial meterial in ltMeterial)
						{
							rnd -= meterial._probability;
							if (rnd < 0)
							{
								ApplyReward(meterial._rewardType, meterial._itemCode, UnityEngine.Random.Range(meterial._minCount, meterial._maxCount + 1), 0, _isSave, _ltGet);
								break;
							}
						}
					}
					return;

				default:
					// Other types are only logged and are not recorded.
					Debug.Log("Reward type not granted here: " + _type + " code=" + _code + " count=" + _count);
					break;
			}
			if (bGet)
				_ltGet.Add(new CRewardData(_type, _code, _count, _itemId, string.Empty));
		}

		// 받은 보상을 팝업으로 보여준다 (차감은 제외).
		void ShowReward(List<CRewardData> _ltReward)
		{
			ItemPopupData popupData = new ItemPopupData();
			popupData.SetAutoDestroy(true);
			popupData.SetPosY(ItemPopupManager.Instance.GetLastPosY());
			foreach (CRewardData reward in _ltReward)
			{
				// Costs are left out of the popup, and an empty popup is not opened.
				if (reward.count > 0)
					popupData.AddItem(reward.type, (int)reward.assetCode, (reward.count).ToString());
			}
			if (popupData.GetRewardCount() > 0)
				ItemPopupManager.Instance.NewItemPopup(popupData);
		}

		public bool IsValidData(int _type, int _code, int _count)
		{
			switch (_type)
			{
				case defRewardType.Gold:
				case defRewardType.Cash:
				case defRewardType.Coin:
				case defRewardType.RedCube:
				case defRewardType.Heart:
				case defRewardType.PvpHeart:
					// Money and hearts are valid when non-zero, a knight when its asset exists;
					// types not listed are invalid.
					return _count != 0;
				case defRewardType.Knight:
					return Singleton<AssetManager>.Instance.KnightList.FindCode(_code) != null;
				case defRewardType.EquipItem:
					return Singleton<InvenManager>.Instance.IsValidData(_code);
				case defRewardType.Item:
					return Singleton<GuildItemManager>.Instance.IsValidData(_code, _count);
			}
			return false;
		}

		public bool IsMaxInven(int _type, int _code, int _count)
		{
			switch (_type)
			{
				case defRewardType.EquipItem:
					return Singleton<InvenManager>.Instance.IsMaxItem(_code);
				case defRewardType.Item:
					return Singleton<GuildItemManager>.Instance.IsMaxSlot(_code, _count);
			}
			// Only equipment and items can be full.
			return false;
		}

		public string GetName(int _type, long _code)
		{
			switch (_type)
			{
				case defRewardType.Knight:
					AssetKnightData knight = Singleton<AssetManager>.Instance.KnightList.FindCode((int)_code);
					return (knight == null) ? string.Empty : Localization.Get("knight_name_" + knight._job);
				case defRewardType.EquipItem:
					AssetEquipData equip = Singleton<AssetManager>.Instance.EquipList.FindCode((int)_code);
					return (equip == null) ? string.Empty : Localization.Get("equipName_" + equip._resName);
				case defRewardType.Item:
					return Singleton<GuildItemManager>.Instance.GetItemName((int)_code);
			}
			// Other types fall back to a localization key built from the type number.
			return Localization.Get("rewardType_" + _type);
		}

		public string GetIconName(int _type, long _code)
		{
			switch (_type)
			{
				case defRewardType.Gold:
				case defRewardType.Cash:
				case defRewardType.Coin:
				case defRewardType.RedCube:
					return defMoneyType.GetModeyIcon(_type);
				case defRewardType.Knight:
					AssetKnightData knight = Singleton<AssetManager>.Instance.KnightList.FindCode((int)_code);
					return (knight == null) ? string.Empty : "face_" + knight._resName;
				case defRewardType.EquipItem:
					return Singleton<InvenManager>.Instance.GetSpriteName((int)_code);
				case defRewardType.Item:
					AssetItemData item = Singleton<AssetManager>.Instance.ItemList.FindCode((int)_code);
					return (item == null) ? string.Empty : item._sprName;
			}
			return "icon_reward";
		}

		public int GetGrade(int _type, long _code)
		{
			switch (_type)
			{
				case defRewardType.EquipItem:
					AssetEquipData equip = Singleton<AssetManager>.Instance.EquipList.FindCode((int)_code);
					return (equip == null) ? 0 : equip._grade;
				case defRewardType.Item:
					AssetItemData item = Singleton<AssetManager>.Instance.ItemList.FindCode((int)_code);
					return (item == null) ? 0 : item._grade;
			}
			// An unknown asset gives grade 0; types with no grade give 1.
			return 1;
		}

		public string GetRewardString(int _type, int _code, int _count)
		{
			switch (_type)
			{
				case defRewardType.Knight:
				case defRewardType.EquipItem:
				case defRewardType.Item:
					return GetName(_type, _code) + " x" + _count;
			}
			// Three of an item reads "Name x3"; currency reads just "3".
			return _count.ToString();
		}

		// 조건에 맞는 장비 중 하나를 무작위로 고른다. 없으면 0.
		public int GetRandomEquipCode(EquipOptionData _option)
		{
			AssetEquipData_Helper equipList = Singleton<AssetManager>.Instance.EquipList;
			List<int> ltCode = new List<int>();
			for (int i = 0; i < equipList.GetCount(); i++)
			{
				AssetEquipData equip = equipList[i];
				// A zero filter value means no filter for grade, type and rarity. Sex and job use
				// >= 0, so 0 filters for value 0 there, and only a negative value turns them off.
				if (_option.minGrade > 0 && equip._grade < _option.minGrade) continue;
				if (_option.maxGrade > 0 && equip._grade > _option.maxGrade) continue;
				if (_option.equipType > 0 && equip._type != _option.equipType) continue;
				if (_option.sexType >= 0 && equip._sexType != _option.sexType) continue;
				if (_option.jobType >= 0 && equip._jobType != _option.jobType) continue;
				if (_option.rarity > 0 && equip._rarity != _option.rarity) continue;
				ltCode.Add(equip._code);
			}
			if (ltCode.Count <= 0)
				return 0;
			// Each matching equipment is equally likely.
			return ltCode[UnityEngine.Random.Range(0, ltCode.Count)];
		}
	}
}
