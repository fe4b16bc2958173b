/*
 * Holds the data for life items and rewards, and manages the list of life items. LifeItemData is
 * the stored record, HiLifeItemData wraps one copy of it, and ConfirmedRewardData holds a reward
 * triple. The LifeItemManager singleton loads the records once from the Crypto prefs key
 * lifeItemDataList, reading with LitJson. It writes them back with Newtonsoft and, when asked
 * during network play, also sends them to the server. RewardItem_House rolls a building's reward
 * table into packet reward entries and advances certain tutorial steps.
 */
using System.Collections.Generic;

using LitJson;
using Newtonsoft.Json;

using EvvafenStd;
using PrinoNia;
using GameAsset;

namespace TalvoLio
{
    /// <summary>
    /// The setters are protected, so other classes change a record only through the constructors,
    /// SetData or ClearData.
    /// </summary>
    public class LifeItemData
    {
        /// <summary>
        /// Produces the same state that ClearData leaves: zero ids and code, with the action type
        /// set to WORK_NORMAL.
        /// </summary>
        public LifeItemData()
        {
            SetData(0, 0, (int)eKnightActionType.WORK_NORMAL, 0);
        }

        /// <summary>
        /// Copies field by field, so the new record does not share state with pLifeItemData.
        /// </summary>
        public LifeItemData(LifeItemData pLifeItemData)
        {
            this.id = pLifeItemData.id;
            this.code = pLifeItemData.code;
            this.actionType = pLifeItemData.actionType;
            this.workKnightId = pLifeItemData.workKnightId;
        }

        public LifeItemData(long id, int code, int actionType, long workKnightId)
        {
            this.id = id;
            this.code = code;
            this.actionType = actionType;
            this.workKnightId = workKnightId;
        }

        public long id { get; protected set; }
        public int code { get; protected set; }
        public int actionType { get; protected set; }
        public long workKnightId { get; protected set; }

        public void SetData(long id, int code, int actionType, long workKnightId)
        {
            this.id = id;
            this.code = code;
            this.actionType = actionType;
            this.workKnightId = workKnightId;
        }

        public void ClearData()
        {
            this.id = 0;
            this.code = 0;
            this.actionType = (int)eKnightActionType.WORK_NORMAL;
            this.workKnightId = 0;
        }

        /// <summary>
        /// Newtonsoft writes the four public properties. SaveData relies on the same property names
        /// when it serializes the whole list.
        /// </summary>
        public string ToJson()
        {
            string json = JsonConvert.SerializeObject(this);
            return json;
        }

        public override string ToString()
        {
            string msg =
                "id:" + this.id +
                ",code:" + this.code +
                ",actionType:" + this.actionType +
                ",workKnightId:" + this.workKnightId;
            return msg;
        }
    }

    /// <summary>
    /// Each wrapper builds its own LifeItemData, and the data reference cannot be replaced from
    /// outside. ClearData resets that record in place.
    /// </summary>
    public class HiLifeItemData
    {
        public HiLifeItemData()
        {
            this.data = new LifeItemData();
        }

        public HiLifeItemData(LifeItemData pLifeItemData)
        {
            this.data = new LifeItemData(pLifeItemData);
        }

        public HiLifeItemData(long id, int code, int actionType, long workKnightId)
        {
            this.data = new LifeItemData(id, code, actionType, workKnightId);
        }

        public LifeItemData data { get; private set; }

        public void ClearData()
        {
            this.data.ClearData();
        }

    }

    /// <summary>
    /// The setters are public so callers can fill the data field by field. The default is a NONE
    /// reward with zero item code and zero count.
    /// </summary>
    public class ConfirmedRewardData
    {
        public ConfirmedRewardData()
        {
            this.rewardType = (int)PacketModel.eRewardType.NONE;
            this.itemCode = this.count = 0;
        }

        public ConfirmedRewardData(int rewardType, int itemCode, int count)
        {
            this.rewardType = rewardType;
            this.itemCode = itemCode;
            this.count = count;
        }

        public int rewardType { get; set; }
        public int itemCode { get; set; }
        public int count { get; set; }
    }

    /// <summary>
    /// Keeps the only list of life items in memory. bLoadData makes LoadData run once until
    /// ClearData resets it. SetDefaultData and SaveData both set it to true.
    /// </summary>
    public class LifeItemManager : Singleton<LifeItemManager>
    {
        #region Members
        private KnightWorkControl pScriptWorkControl;
        #endregion

        public LifeItemManager()
        {
            myLifeItemDataList = new List<HiLifeItemData>();
            bLoadData = false;
        }

        #region Properties
        /// <summary>
        /// Holds the last id handed out. The prefs key lifeItemGenerateIndex also stores it and is
        /// the value GenerateItemIndex reads.
        /// </summary>
        public long lifeItemGenId { get; protected set; }

        public bool bLoadData { get; protected set; }
        public List<HiLifeItemData> myLifeItemDataList { get; private set; }
        #endregion

        /// <summary>
        /// Resets everything to an empty state. It stamps the version key, empties the list, writes
        /// 0 to the id counter, and then saves. The saved list is empty, and the save marks the
        /// data as loaded.
        /// </summary>
        public void SetDefaultData(bool _serverUpdate)
        {
            VersionManager.Instance.Save("life_data_ver", "141221a");

            this.myLifeItemDataList.Clear();
            this.lifeItemGenId = 0;
            Crypto.SetPrefsLong("lifeItemGenerateIndex", this.lifeItemGenId);

            this.SaveData(_serverUpdate);
        }

        /// <summary>
        /// Only memory is cleared. The prefs keep their contents, so the next LoadData reads them
        /// again.
        /// </summary>
        public void ClearData()
        {
            myLifeItemDataList.Clear();
            bLoadData = false;
        }

        /// <summary>
        /// Loads once. When play is offline and the stored version does not match, the stored data
        /// is replaced with defaults rather than parsed. During network play the version check is
        /// skipped and the prefs are read as they are.
        /// </summary>
        public void LoadData()
        {
            // 이미 불러왔다면 패스
            if (this.IsLoadedData())
                return;

            if (!NetManager.Instance.IsNetworkPlay() && !VersionManager.Instance.Check("life_data_ver", "141221a"))
            {
                this.SetDefaultData(false);
                return;
            }

            // A missing key returns an empty string. That leaves dataList empty, and the manager
            // ends up loaded with no items.
            string strLoadDailyMissionDataList = Crypto.GetPrefsString("lifeItemDataList", "");
            UnityEngine.Debug.Log("-- strLoadDailyMissionDataList : " + strLoadDailyMissionDataList);
            List<LifeItemData> dataList = new List<LifeItemData>();
            if (strLoadDailyMissionDataList.Length > 0)
            {
                dataList = LitJson.JsonMapper.ToObject<List<LifeItemData>>(strLoadDailyMissionDataList);
            }

            // 로컬 데이터
            for (int i = 0; i < dataList.Count; i++)
            {
                // Items are appended, not merged. The bLoadData guard is what stops a second load
                // from doubling the list.
                AddLifeItemData(dataList[i]);
            }

            this.bLoadData = true;
        }

        /// <summary>
        /// Stores references to the wrapped records in the save list, writes the JSON to prefs, and
        /// sends it to the server only when _serverUpdate is set and the game is in network play.
        /// </summary>
        public void SaveData(bool _serverUpdate)
        {
            List<LifeItemData> saveDataList = new List<LifeItemData>();
            for (int i = 0; i < this.myLifeItemDataList.Count; i++)
            {
                saveDataList.Add(this.myLifeItemDataList[i].data);
            }

            string rkey = "lifeItemDataList";
            string strSaveDailyMissionDataList = JsonConvert.SerializeObject(saveDataList);
            Crypto.SetPrefsString(rkey, strSaveDailyMissionDataList);

            if (_serverUpdate && NetManager.Instance.IsNetworkPlay())
            {
                NetUser.Send_SaveGameData((int)eJsonDataType.LIFE_ITEM, rkey, strSaveDailyMissionDataList);
            }

            this.bLoadData = true;
        }

        public bool IsLoadedData()
        {
            return this.bLoadData;
        }

        /// <summary>
        /// Reads the counter from prefs on every call instead of from the property. This keeps ids
        /// increasing even after a restart. For example, a stored 5 returns 6 and stores 6. An
        /// absent key makes the first id 1.
        /// </summary>
        public long GenerateItemIndex()
        {
            this.lifeItemGenId = Crypto.GetPrefsLong("lifeItemGenerateIndex", 0);
            ++this.lifeItemGenId;
            Crypto.SetPrefsLong("lifeItemGenerateIndex", this.lifeItemGenId);
            return this.lifeItemGenId;
        }

        private void AddLifeItemData(LifeItemData data)
        {
            myLifeItemDataList.Add(new HiLifeItemData(data));
        }

        /// <summary>
        /// Scales the chance by the building level, and a level of 0 or below keeps the base value.
        /// For example, 150 at level 3 gives 450. Products above 32767 wrap around when cast to
        /// short in an unchecked context.
        /// </summary>
        private short CalculateAdditionProbability(short _probability, int buildLevel)
        {
            short probability = _probability;
            if (buildLevel > 0)
            {
                probability = (short)(_probability * (short)buildLevel);
            }
            return probability;
        }

        /// <summary>
        /// listReward_Out is assigned before any return, so callers always get a list, and it is
        /// empty when nothing drops. The reward type of the first table row picks the branch for
        /// the whole table.
        /// </summary>
        public void RewardItem_House(HiBuildData _buildData, out List<PacketModel.CRewardData> listReward_Out, int _amount)
        {
            listReward_Out = new List<PacketModel.CRewardData>();

            List<AssetBuildReward> tb = new List<AssetBuildReward>();
            int level = (int)_buildData.m_Data.m_level;
            int buildType = _buildData.m_Assset._buildType;

            // The out parameter replaces the list created above with the table rows for this
            // building code.
            AssetManager.Instance.BuildReward.FindRewardList(_buildData.m_Assset._code, out tb);
            int rewardSelectIndex = 0;

            // 보상 드랍 후보 개수가 0개이면 실패 처리 및 리턴
            if (tb.Count == 0)
            {
                return;
            }

            int rewardType = tb[0]._rewardType;
            switch (rewardType)
            {
                // 주사위로 굴려서 아이템 선택 후, 반복 횟수만큼 드랍
                case (int)eRewardPrototype.dice:
                case (int)eRewardPrototype.diceAmountByLevel:
                case (int)eRewardPrototype.diceSameType:
                    {
                        // An _amount of 0 means one roll per building level. For example, level 3
                        // gives three rewards.
                        if (_amount == 0)
                        {
                            _amount = level;
                        }

                        int tutorialIndex = GameManager.Instance.GetTutorialIndex();
                        for (int i = 0; i < _amount; i++)
                        {
                            // The integer Random.Range excludes its upper bound, so the roll is
                            // between 1 and 1000.
                            int dice = UnityEngine.Random.Range(1, 1001);
                            // Starting min at 9999 makes the loop below choose the row with the
                            // smallest probability that is still at least the roll. For example,
                            // rows 600, 900 and 1000 with a roll of 750 give the 900 row. If no
                            // row qualifies, rewardSelectIndex keeps the value from the previous
                            // roll, or 0 on the first roll.
                            int min = 9999;

                            // A subtype is drawn at random from 1 up to the highest subtype in the
                            // table. Only rows of that subtype compete in the roll. When every
                            // subtype is 0, the draw is skipped and rows of subtype 0 compete.
                            int maxSubType = 0;
                            for (int k = 0; k < tb.Count; k++)
                            {
                                if (maxSubType < tb[k]._subType)
                                {
                                    maxSubType = tb[k]._subType;
                                }
                            }
                            if (maxSubType > 0)
                            {
                                maxSubType = UnityEngine.Random.Range(1, maxSubType + 1);
                            }

                            for (int j = 0; j < tb.Count; j++)
                            {
                                if (tb[j]._subType != maxSubType)
                                {
                                    continue;
                                }
                                var probability = tb[j]._probability;
                                if (dice <= probability && probability < min)
                                {
                                    min = probability;
                                    rewardSelectIndex = j;
                                }
                            }

                            // During the assembling tutorial, the first table row is always given.
                            if (tutorialIndex == (int)eTutorial.assembling)
                            {
                                rewardSelectIndex = 0;
                            }

                            // Add Reward Property.
                            listReward_Out.Add(new PacketModel.CRewardData(
                                (int)tb[rewardSelectIndex]._rewardType,
                                (long)tb[rewardSelectIndex]._rewardItemCode,
                                tb[rewardSelectIndex]._rewardItemCount,
                                0, ""));
                        }

                        // The tutorial step advances once after all rolls, and only for the listed
                        // tutorials.
                        if (tutorialIndex == (int)eTutorial.sofa
                            || tutorialIndex == (int)eTutorial.mining
                            || tutorialIndex == (int)eTutorial.magicStone
                            || tutorialIndex == (int)eTutorial.woodCut
                            || tutorialIndex == (int)eTutorial.fishing
                            || tutorialIndex == (int)eTutorial.farming
                            || tutorialIndex == (int)eTutorial.potion
                            || tutorialIndex == (int)eTutorial.desk)
                        {
                            GameManager.Instance.CompleteTutorialIndex();
                        }
                    }
                    break;
                // 장비 주사위
                case (int)eRewardPrototype.diceEquip:
                    {
                        // In the equipLevelUp tutorial a fixed equipment code is given and the
                        // tutorial advances. Otherwise the grade range is 1 up to 1 plus half the
                        // level, truncated. For example, level 3 gives 2.5, which becomes 2.
                        int equipCode = 0;
                        if (GameManager.Instance.GetTutorialIndex() == (int)eTutorial.equipLevelUp)
                        {
                            equipCode = 20013004;
                            GameManager.Instance.CompleteTutorialIndex();
                        }
                        else
                        {
                            EquipOptionData filters = new EquipOptionData();
                            filters.minGrade = 1;
                            float maxGrade = 1 + ((int)_buildData.m_Data.m_level) * 0.5f;
                            filters.maxGrade = (int)maxGrade;
                            filters.jobType = (int)eJobType.NONE;
                            equipCode = RewardManager.Instance.GetRandomEquipCode(filters);
                        }

                        // Add Reward Property.
                        listReward_Out.Add(new PacketModel.CRewardData(
                            (int)PacketModel.eRewardType.EQUIP,
                            (long)equipCode,
                            1,
                            0, ""));
                    }
                    break;
                // Only rows whose _rewardLevel equals the building level count. When none match,
                // the output stays empty. Several matches are picked uniformly, and a single match
                // uses index 0.
                default:
                    {
                        // Reward Table filter with level.
                        List<AssetBuildReward> rewardFilter = new List<AssetBuildReward>();
                        for (int i = 0; i < tb.Count; i++)
                        {
                            if (tb[i]._rewardLevel == level)
                            {
                                rewardFilter.Add(tb[i]);
                            }
                        }

                        if (rewardFilter.Count == 0)
                        {
                            return;
                        }

                        // Reward Probability. if Same, Random Reward-Choose.
                        if (rewardFilter.Count > 1)
                        {
                            rewardSelectIndex = UnityEngine.Random.Range(0, rewardFilter.Count);
                        }

                        // Add Reward Property.
                        listReward_Out.Add(new PacketModel.CRewardData(
                            (int)rewardFilter[rewardSelectIndex]._rewardType,
                            (long)rewardFilter[rewardSelectIndex]._rewardItemCode,
                            (int)rewardFilter[rewardSelectIndex]._rewardItemCount,
                            0, ""));

                        // Advances the land1F_2 tutorial step after the reward is added.
                        if (GameManager.Instance.GetTutorialIndex() == (int)eTutorial.land1F_2)
                        {
                            GameManager.Instance.CompleteTutorialIndex();
                        }
                    }
                    break;
            }
        }

    }
}
