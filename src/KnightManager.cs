/*
 * Keeps the player's roster of knights in one shared instance and moves it between memory,
 * encrypted preferences and the server. LoadData either rebuilds default knights when the stored
 * version tag does not match, or reads one record per job slot, sorts the roster by attack rate,
 * and restores the defence order, pending timers and the three-slot game team. LoadNetData then
 * merges server results onto that roster by knight code and can remove knights the server no
 * longer lists. Local records are keyed by job number, while Send_KnightData packs one knight or
 * all of them into a packet for the server. Team slots hold knight ids with 0 meaning empty, and
 * lookups go by id, code, job or sorted position.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using GameAsset;
using EvvafenStd;
using TalvoLio;
using PrinoNia;
using PacketModel;
using LitJson;
using Newtonsoft.Json;

/////////////////////////////////////////////////////////////////////////////////////////
//
//  Class KnightManager
//
/////////////////////////////////////////////////////////////////////////////////////////
public class KnightManager : EvvafenStd.Singleton<KnightManager>
{
    /// <summary>
    /// Elite takes its number from defPlayerType.Knight, so casting between the two enums keeps the
    /// same value.
    /// </summary>
    public enum TYPE { Elite = defPlayerType.Knight }

    /// <summary>
    /// Read from GuildManager.GetIdKey(0) during LoadData and replaced by each GenerateItemIndex
    /// call.
    /// </summary>
    public long         charGenId           { get; private set; }
    /// <summary>
    /// Mirrors the "knightTimeGenerateIndex" preference; GenerateTimerIndex rereads and increments
    /// it on every call.
    /// </summary>
    public long         timeGenId           { get; private set; }

    /// <summary>
    /// The roster, kept sorted by SortKnightAttackFunc after every add or remove, so index 0 holds
    /// the highest attack rate; FindSlot, FindIndex and the main-knight fallback all rely on that
    /// order.
    /// </summary>
    public BetterList<KnightPlayer>   ltKnightPlayer   { get; private set; }

    /// <summary>
    /// Three slots of knight ids for the normal game team, with 0 for an empty slot, saved as JSON
    /// under "knight_select_list".
    /// </summary>
    public List<long>   ltGameTeamId        { get; private set; }
    /// <summary>
    /// Three slots of raid team ids with the same layout; nothing in this class writes them to
    /// preferences, so they live only in memory.
    /// </summary>
    public List<long>   ltRaidTeamId        { get; private set; }

    /// <summary>
    /// Id of the main knight, stored as a string under "knight_active_id"; 0 means unset, and the
    /// getters fall back to the first knight in the sorted roster.
    /// </summary>
    public long         activeKnightId      { get; private set; }
    /// <summary>
    /// Set to the main knight at the end of LoadData.
    /// </summary>
    public KnightPlayer   selectPlayer;

    /// <summary>
    /// Becomes true once LoadData or SetDefaultData finishes; LoadData returns at once while it is
    /// set, and ClearData resets it.
    /// </summary>
    private bool bLoadData;

    /// <summary>
    /// Job index stored by SetUnlockKnight and returned unchanged by GetUnlockKnight; no other code
    /// here reads it.
    /// </summary>
    private short nowUnlockKnight;

    /// <summary>
    /// Ordered job numbers of the PvP defence deck, persisted through PlayerPrefsX under
    /// "defenseJobIndex"; GetDefencePlayer resolves each entry with FindJob.
    /// </summary>
    private List<int> ltDefenceJobIndex = new List<int>();

    // Weekly
    public KnightPlayer[] weeklyTeam = new KnightPlayer[3];

    // Raid
    private KnightPlayer[] tempKnightPlayer = new KnightPlayer[3];

    /////////////////////////////////////////////////////////////////////////////////////////
    // Constructor
    /////////////////////////////////////////////////////////////////////////////////////////
    public KnightManager()
    {
        // All collections are created here, so the lists are never null while the instance is in
        // normal use.
        ltKnightPlayer  = new BetterList<KnightPlayer>();
        ltGameTeamId    = new List<long>();
        ltRaidTeamId     = new List<long>();

        // Each team list gets three zero entries so slots 0 to 2 can be written by index in
        // SetGameTeamId, SetRaidTeamId and ClearAllKnight without a range error.
        for( int i = 0 ; i < 3 ; ++i )
        {
            ltGameTeamId.Add( 0 );
            ltRaidTeamId.Add( 0 );
        }

        activeKnightId  = 0;

        // Nothing is read at construction; the first LoadData call does the real loading.
        bLoadData       = false;
    }


    /////////////////////////////////////////////////////////////////////////////////////////
    // SetDefaultData()
    /////////////////////////////////////////////////////////////////////////////////////////
    public void SetDefaultData(bool _netSave)
    {
        // 버전 재설정.
        VersionManager.Instance.Save( "knight_data_ver", "150709a" );

        // Both id counters restart at 0, so the next GenerateTimerIndex call hands out 1 because
        // it increments before returning.
        Crypto.SetPrefsLong("knightGenerateIndex", 0);
        Crypto.SetPrefsLong("knightTimeGenerateIndex", 0);

        // Roster and game-team slots are emptied first so the default knights do not mix with
        // stale ones.
        ClearAllKnight();


        // All twelve job slots, "knight_data_1" to "knight_data_12", are blanked; Load_KnightList
        // skips empty strings, so only the records saved below will load again.
        for( int i = 0 ; i < 12 ; ++i )
        {
            int index = i + 1;
            string key = "knight_data_" + index;
            Crypto.SetPrefsString(key, string.Empty);
        }

        // 최초 생성 기사 인덱스 
        // 검사
        KnightPlayer knightPlayer = GetCreatePlayer(0, 30001001);
        // Each starter knight gets an id equal to its code through GetCreatePlayer; CreateKnight
        // goes through AddKnight, which also places it in the first free game-team slot, so with
        // the slots just cleared the two starters land in slots 0 and 1 and the team is saved.
        knightPlayer.SetDefaultKnight(1, 0);
        CreateKnight(knightPlayer);

        // 방패
        KnightPlayer knightPlayer2 = GetCreatePlayer(0, 30001007);
        knightPlayer2.SetDefaultKnight(1, 0);
        CreateKnight(knightPlayer2);


        // 100 is the full-send type: SaveData hands it to Send_KnightData, which then packs every
        // knight, while 0 writes local records only.
        int savetype = 0;
        if (_netSave == true)
        {
            savetype = 100;
        }

        SaveData(savetype);     // 기사 리스트 저장.
        // Writes pending knight timers, but only when at least one timer is still in the future.
        SaveTimeData();

        // Persists the team slots and the active id; an active id of 0 is replaced by the first
        // knight's id before writing.
        SaveSelectKnightList();

        // Marks the data as loaded so a later LoadData returns 0 without reading the stored slots
        // again.
        bLoadData = true;
    }
    ///< SetDefaultData()


    /////////////////////////////////////////////////////////////////////////////////////////
    // Load_KnightList()
    /////////////////////////////////////////////////////////////////////////////////////////
    public void Load_KnightList()
    {
        // Walks the fixed job slots 1 to 12, the same keys Save_KnightData builds from a knight's
        // job number, so a knight whose job falls outside that range is not read back here.
        for (int i = 0; i < 12; ++i)
        {
            int index = i + 1;
            string key = "knight_data_" + index;

            // A missing key or an empty string, as written by SetDefaultData, means no knight is
            // stored for that job.
            if (Crypto.HasPrefsKey(key) == false) continue;

            string json = Crypto.GetPrefsString(key, string.Empty);

            if (json.Length <= 0) continue;

            // LitJson reads the JSON that Save_KnightData wrote with Newtonsoft.
            SaveKnightData loadData = JsonMapper.ToObject<SaveKnightData>(json);
            KnightPlayer knightPlayer = new KnightPlayer(0, loadData);

            // Ids are normalised to the knight's code, matching GetCreatePlayer; a record stored
            // with id 5 and code 42 comes back with id 42.
            if (knightPlayer.id != (long)knightPlayer.code)
            {
                knightPlayer.SetID((int)knightPlayer.code);
            }

            // SetLoadKnight refuses an id already in the roster, so if two slots hold the same id
            // the first one read wins; sorting is left to the caller.
            SetLoadKnight(knightPlayer);
        }
    }
    ///< Load_KnightList()

    /////////////////////////////////////////////////////////////////////////////////////////
    // LoadNetData()
    /////////////////////////////////////////////////////////////////////////////////////////
    public void LoadNetData(ActionResult[] _pResultArray, bool _isLoadAll)
    {
        // A null result array changes nothing, not even the local load.
        if (_pResultArray == null)
        {
            return;
        }

        // Local data is loaded first so server results merge onto it; if the version tag is stale
        // this path rebuilds the default knights before merging.
        if (IsLoadedData() == false)
        {
            // 아직 로컬 데이터도 로드되지 않은 경우에만 로컬 데이터를 먼저 로드.
            LoadData();
        }

        // 2. 서버 데이터로 갱신.
        List<long> ltCodeList = new List<long>();

        // Each server entry is matched by code rather than knightID; a known knight is updated in
        // place with SetData, otherwise a new one is built from KnightData carrying the server's
        // id.
        for (int i = 0; i < _pResultArray.Length; ++i)
        {
            ActionResult pResult = _pResultArray[i];

            long knightId = (long)pResult["knightID"];
            int code = (int)pResult["Code"];

            //-- PvP 서버 & 실서버 아이템 ID가 다를 수 있음.. 임시로 id -> code로 변경
            KnightPlayer knightPlayer = FindCode(code);
            if (knightPlayer != null)
            {
                knightPlayer.SetData(pResult);
            }
            else
            {
                KnightData pKnightData = new KnightData(knightId, code, (ActionParam)pResult);
                KnightPlayer newKnightPlayer = new KnightPlayer(0, pKnightData);
                SetLoadKnight(newKnightPlayer);
            }

            // The codes seen here drive the removal step below.
            ltCodeList.Add(code);
        }

        // 3. 기사 총원 체크 후 서버에 없는 기사는 삭제.
        if (_isLoadAll == true)
        {
            // For a complete list, any local knight whose code the server did not send is removed.
            // RemoveKnight resorts the roster, so the index is set to -1 and the loop restarts
            // from 0 after the increment; with codes [A, B, C] and server codes [A, C], B is
            // removed at i = 1 and the scan then rechecks A and C before ending.
            for (int i = 0; i < ltKnightPlayer.size; ++i)
            {
                int knightCode = (int)ltKnightPlayer[i].code;
                if (ltCodeList.Exists((item) => item == knightCode) == false)
                {
                    RemoveKnight(knightCode);
                    i = -1;
                }
            }
        }

        // Sorted again because SetData may have changed attack rates and new knights were appended
        // unsorted.
        SortKnightList();

        // 방어덱 불러오고
        LoadDefenceKnightList();

        // The team is reloaded against the merged roster; stored ids that no longer exist are
        // rejected by SetGameTeamId and leave their slot at 0.
        LoadSelectKnightList();

        // Type 0 only writes local records, so the server is not sent back what it just supplied.
        SaveData(0);
    }
    ///< LoadNetData()

    /////////////////////////////////////////////////////////////////////////////////////////
    // Save_KnightData()
    /////////////////////////////////////////////////////////////////////////////////////////
    public bool Save_KnightData(int _saveType, int knightCode)
    {
        // Find looks up by code, not by id.
        KnightPlayer knightPlayer = Find(knightCode);
        if (knightPlayer == null)
        {
            return false;
        }

        // 클래스 번호로 기사를 구분하여 저장.
        int jobIndex = knightPlayer.assetData._job;

        // 클래스 정보 리스트에 저장..
        SaveKnightData saveData = new SaveKnightData((KnightData)knightPlayer);

        // 로컬 저장 처리...
        string json = JsonConvert.SerializeObject(saveData);

        // 캐릭터 데이터 저장..
        string key = "knight_data_" + jobIndex;

        Debug.Log("SaveData - " + key);
        // The Newtonsoft JSON is written through Crypto under a key built from the job number, one
        // slot per job, so a second knight with the same job overwrites the first one's record.
        Crypto.SetPrefsString(key, json);

        // Send_KnightData returns false and builds no packet when the type is 0, which is how
        // SaveData keeps its per-knight writes local.
        Send_KnightData(_saveType, knightCode);
        return true;
    }

    public bool Send_KnightData(int _saveType, int _knightCode)
    {
        // Type 0 is local-only saving.
        if (_saveType == 0) return false;

        CKnightPacket packet = new CKnightPacket();
        packet._saveType = _saveType;

        for (int i = 0; i < ltKnightPlayer.size; i++)
        {
            // Any type other than 100 packs only the knight whose code matches; type 100 packs
            // every knight and ignores the code, which is why SaveData passes 0 there.
            if (_saveType != 100 && (int)ltKnightPlayer[i].code != _knightCode)
            {
                // 전체 저장이 아닌 경우 기사 코드로 검사.
                continue;
            }

            // 에지미용이 MAX_NET_KNIGHT_NUM 인원 넘어갈 수도 있음. 전송 에러 발생.
            CKnightData data = new CKnightData();
            // Each field is cast explicitly into the packet's type, for example the level is
            // narrowed to short.
            data.knightID		= (long)ltKnightPlayer[i].id;
            data.Code			= (int)ltKnightPlayer[i].code;
            data.Name		    = ltKnightPlayer[i].name;
            data.ActionType		= (int)ltKnightPlayer[i].actionType;
            data.Level			= (short)ltKnightPlayer[i].level;
            data.ActionEnergy	= (int)ltKnightPlayer[i].actionEnergy;
            data.ActionChargeTime = (long)ltKnightPlayer[i].actionChargeTime;
            data.LevelGrade		= (int)ltKnightPlayer[i].levelGrade;
            data.WeaponLevel	= (int)ltKnightPlayer[i].weaponLevel;
            data.PropertyList	= (string)ltKnightPlayer[i].propertyList;
            data.MissionReward	= (bool)ltKnightPlayer[i].missionReward;
            data.EnterRaid      = (bool)ltKnightPlayer[i].enterRaid;
            data.UpdateTime     = (long)ltKnightPlayer[i].updateTime;

            packet.knightList.Add(data);
        }

        // 파라메타
        ActionParam pParam = new ActionParam(packet);

        // The packet goes out as KNIGHT_INFO and the reply is handled by
        // NetKnight.Recv_SaveKnight; the true result only says Send was called, not that the
        // server accepted the data.
        GameAction.Send((int)eNetClientProtocolDefine.KNIGHT_INFO, pParam, true, NetKnight.Recv_SaveKnight);
        return true;
    }

    /////////////////////////////////////////////////////////////////////////////////////////
    // ClearData()
    /////////////////////////////////////////////////////////////////////////////////////////
    public void ClearData()
    {
        // 모두 날리기. 
        // 날리기 전에 꼭 아래 SaveData() 를 호출 뒤에 해야 될듯함. (서버에 저장되도록. 네트워크 저장이 느리지 않길 기대..)

        ClearAllKnight();

        // Only memory is cleared; the stored records stay in preferences, so the next LoadData
        // reads them again.
        bLoadData = false;
    }
    ///< ClearData()


    /////////////////////////////////////////////////////////////////////////////////////////
    // LoadData()
    /////////////////////////////////////////////////////////////////////////////////////////
    public int LoadData()
    {
        // Returns 0 at once when already loaded, which lets LoadNetData call this without
        // reloading.
        if (IsLoadedData() == true) return 0;

        // A version tag that does not match "150709a" discards the stored knights: defaults are
        // rebuilt and saved locally only, and 1001 tells the caller that a rebuild happened
        // instead of a load.
        if (VersionManager.Instance.Check("knight_data_ver", "150709a") == false)
        {
            // 새로 생성해야 됨. 이전의 기사 데이터 사용 안함.
            // 초기화 후
            SetDefaultData(false);
            return 1001;
        }

        // Cleared first so ids left in memory cannot make SetLoadKnight reject the stored knights
        // as duplicates.
        ClearAllKnight();

        // The item id counter comes from GuildManager key 0 and the timer counter from
        // preferences.
        charGenId = GuildManager.Instance.GetIdKey(0);
        timeGenId = Crypto.GetPrefsLong("knightTimeGenerateIndex", 0);

        // Order matters: the roster has to be filled and sorted before the defence deck (FindJob
        // and reverse roster order), the timers (FindId) and the team (IsExistId) are restored.
        Load_KnightList();

        SortKnightList();

        LoadDefenceKnightList();

        LoadKnightTimeData();

        LoadSelectKnightList();

        bLoadData = true;

        // Picked after bLoadData is set, and falls back to the first knight when the stored active
        // id is missing.
        selectPlayer = GetMainKnight();

        return 0;
    }
    ///< LoadData()

    void LoadDefenceKnightList()
    {
        // Reads the saved job order.
        int[] arrayPrefsList = PlayerPrefsX.GetIntArray("defenseJobIndex");

        ltDefenceJobIndex.Clear();
        bool bUpdateList = false;
        // Saved jobs are kept in order while each one still maps to an owned knight; the first job
        // with no knight stops the scan and forces a rebuild.
        for (int i = 0; i < arrayPrefsList.Length; i++)
        {
            if(FindJob((short)arrayPrefsList[i]) != null)
            {
                ltDefenceJobIndex.Add(arrayPrefsList[i]);
            }
            else
            {
                bUpdateList = true;
                break;
            }
        }

        int knightCount = GetCount();
        // A rebuild also happens when the list size differs from the roster size. It fills the
        // deck from the sorted roster in reverse, lowest attack rate first: a roster sorted [J3,
        // J1, J5] gives [J5, J1, J3]. The rebuilt list is not written back to preferences here.
        if (ltDefenceJobIndex.Count != knightCount || bUpdateList == true)
        {
            ltDefenceJobIndex.Clear();
            for (int i = 0; i < knightCount; ++i)
            {
                // 최초 생성시 부터 등록 인원수만큼 채움.
                ltDefenceJobIndex.Add(ltKnightPlayer[knightCount - i - 1].GetJobIndex());
            }
        }
    }

    /////////////////////////////////////////////////////////////////////////////////////////
    // SaveData()
    /////////////////////////////////////////////////////////////////////////////////////////
    public void SaveData(int _saveType)
    {
        Debug.Log("SaveData - character data.");

        // Each knight is written locally with type 0, so no packet is sent per knight.
        for (int i = 0; i < ltKnightPlayer.size; i++)
        {
            int knightCode = (int)ltKnightPlayer[i].code;

            Save_KnightData(0, knightCode);
        }

        // Type 100 then sends one packet holding all knights; any other nonzero type sends nothing
        // from here.
        if (_saveType == 100)
        {
            Send_KnightData(_saveType, 0);
        }
    }
    ///< SaveData()


    // 기사 동작 시간 정보 로드
    void LoadKnightTimeData()
    {
        // With nothing stored, knights keep whatever timers they already hold.
        string saveString = Crypto.GetPrefsString("knight_timer_list", string.Empty);
        if (string.IsNullOrEmpty(saveString))
        {
            return;
        }

        // 팀정보 로드
        List<KnightTimeData> ltKnightTimeData = new List<KnightTimeData>();
        ltKnightTimeData = JsonMapper.ToObject<List<KnightTimeData>>(saveString);

        // Compared against server time ticks; entries whose applyTime has already been reached are
        // dropped, matching SaveTimeData, which keeps only future ones.
        long nowTime = UserManager.Instance.GetServerTimeTick();

        for (int i = 0; i < ltKnightTimeData.Count; ++i)
        {
            long applyTime = ltKnightTimeData[i].applyTime;
            if (nowTime >= applyTime)
            {
                continue;
            }

            // Timers are tied back to knights by id, and timers for ids not in the roster are
            // skipped.
            KnightPlayer knightPlayer = FindId(ltKnightTimeData[i].knightId);
            if (knightPlayer == null)
            {
                continue;
            }

            knightPlayer.AddTimeData(ltKnightTimeData[i]);
        }
    }

    // 기사 동작 시간 정보 저장
    public void SaveTimeData()
    {
        // Collects every knight's timers whose applyTime is still ahead of server time.
        long nowTime = UserManager.Instance.GetServerTimeTick();
        List<KnightTimeData> ltSaveData = new List<KnightTimeData>();
        for (short i = 0; i < ltKnightPlayer.size; i++)
        {
            KnightPlayer knightPlayer = ltKnightPlayer[i];

            for (int timerCount = 0; timerCount < knightPlayer.ltTimer.Count; timerCount++)
            {
                if (nowTime >= knightPlayer.ltTimer[timerCount].applyTime)
                {
                    // 현재 적용중인 데이터.. 저장할 필요 없음..
                    continue;
                }

                ltSaveData.Add(knightPlayer.ltTimer[timerCount]);
            }
        }

        // Writes only when something is pending; with no pending timers the stored
        // "knight_timer_list" is left as it was.
        if (ltSaveData.Count > 0)
        {
            // 기사들의 동작 리스트 저장..
            Debug.Log("SaveKnightTimeData - character data.");

            // 팀 정보 저장.
            string json = JsonConvert.SerializeObject(ltSaveData);

            Crypto.SetPrefsString("knight_timer_list", json);
        }
    }

    // 기사 팀 로드.
    public void LoadSelectKnightList()
    {
        // All three slots are zeroed before stored ids are applied.
        for (int i = 0; i < 3; ++i )
        {
            ltGameTeamId[i] = 0;
        }
        

        // 출전 팀 로드
        string saveString = Crypto.GetPrefsString("knight_select_list", string.Empty);
        List<long> loadGammeTeam = new List<long>();

        // The stored JSON list of ids is applied slot by slot with saving off; SetGameTeamId
        // rejects ids not in the roster, leaving that slot at 0.
        if (saveString.Length > 0)
        {
            // 팀정보 로드
            loadGammeTeam = JsonMapper.ToObject<List<long>>(saveString);

            for( int i = 0 ; i < loadGammeTeam.Count ; ++i )
            {
                long loadKnightId = loadGammeTeam[i];
                
                SetGameTeamId( i, loadKnightId, false);
            }
        }

        // With no filled slot and at least three knights, the top three of the sorted roster
        // become the team and are saved; Clear followed by three Adds keeps the list at three
        // slots.
        if (GetGameTeamCount() == 0 && ltKnightPlayer.size >= 3 )
        {
            // 설정된 정보가 없음..
            ltGameTeamId.Clear();
            for (int i = 0; i < 3; ++i)
            {
                long knightId = ltKnightPlayer[i].id;
                ltGameTeamId.Add(knightId);
            }

            SaveSelectKnightList();
        }

        // The active id is stored as a string and parsed back here.
        string main_knightId = Crypto.GetPrefsString("knight_active_id", string.Empty);
        if (string.IsNullOrEmpty(main_knightId) == false)
        {
            activeKnightId = Convert.ToInt32(main_knightId);
        }

        // Falls back to the first sorted knight when no active id was stored.
        if (activeKnightId == 0 && ltKnightPlayer.size > 0)
        {
            activeKnightId = ltKnightPlayer[0].id;
        }
    }
    ///< LoadSelectKnightList()


    /////////////////////////////////////////////////////////////////////////////////////////
    // SaveSelectKnightList()
    /////////////////////////////////////////////////////////////////////////////////////////
    public void SaveSelectKnightList()
    {
        // Writes all three slots, zeros included, so a team with slot 1 empty is stored as
        // [5,0,7].
        Debug.Log("SaveData - select knight ID list.");

        // 팀 정보 저장.
        string json = JsonConvert.SerializeObject(ltGameTeamId);

        Crypto.SetPrefsString("knight_select_list", json);

        // The fallback runs before writing, so with a non-empty roster the stored active id is
        // nonzero.
        if (activeKnightId == 0 && ltKnightPlayer.size > 0)
        {
            activeKnightId = ltKnightPlayer[0].GetID();
        }

        string main_knightId = activeKnightId.ToString();
        Crypto.SetPrefsString("knight_active_id", main_knightId);
    }
    ///< SaveSelectKnightList()

    public bool IsLoadedData()
    {
        return bLoadData;
    }

    public long GenerateItemIndex()
    {
        // Ids come from GuildManager key 0 and the latest one is cached in charGenId.
        charGenId = GuildManager.Instance.GenerateIdKey(0);
        return charGenId;
    }

    // PvP 용 전투력 계산
    public int AttackPointUI(KnightPlayer _knightPlayer)
    {
        // Status is refreshed first so attackUI reflects current stats.
        _knightPlayer.UpdateStatus();
        
        int atkPoint = (int)_knightPlayer.attackUI;
        int abilityCount = _knightPlayer.GetAbilityAssetList().Count;
        int abilityPoint = 0;
        for (int i = 0; i < abilityCount; ++i)
        {
            AssetAbilityData assetAbilityData = _knightPlayer.GetAbilityAssetList()[i];
            abilityPoint += assetAbilityData._point;
        }

        // The power is (attack + sum of ability points) multiplied by (1 + 0.3 ×
        // GetSkillLevel(2)); with attack 1000, abilities worth 200 and GetSkillLevel(2) returning
        // 2, that is 1200 × 1.6 = 1920, and the int cast truncates any fraction.
        float skillRate = _knightPlayer.GetSkillLevel(2) * 0.3f;

        atkPoint = (int)((atkPoint + abilityPoint) * (1 + skillRate));
        
        return atkPoint;
    }

    // 기사 시간 각각 구분용 타이머 생성
    public long GenerateTimerIndex()
    {
        // The counter is reread from preferences instead of trusting the cached field, incremented
        // and written back, so ids keep rising across sessions.
        timeGenId = Crypto.GetPrefsLong("knightTimeGenerateIndex", 0);
        timeGenId++;

        Crypto.SetPrefsLong("knightTimeGenerateIndex", timeGenId);

        return timeGenId;
    }

    /////////////////////////////////////////////////////////////////////////////////////////
    // IsExistId()
    /////////////////////////////////////////////////////////////////////////////////////////
    public bool IsExistId(long knightId)
    {
        // 0 is the empty-slot marker and never counts as an owned knight.
        if (knightId == 0)
        {
            return false;
        }

        for (int i = 0; i < ltKnightPlayer.size; ++i)
        {
            if (ltKnightPlayer[i].id == knightId)
            {
                return true;
            }
        }

        return false;
    }

    // 클래스 넘버로 기사 소유 체크
    public bool IsExistJob(short _jobKind)
    {
        // True when some knight in the roster has that job number.
        var data = FindJob(_jobKind);
        if (data == null) return false;

        return true;
    }

    /////////////////////////////////////////////////////////////////////////////////////////
    // FindId()
    /////////////////////////////////////////////////////////////////////////////////////////
    public KnightPlayer FindId(long _knightId)
    {
        // A 0 id returns null, which lets team code pass empty slots straight in.
        if (_knightId == 0)
        {
            return null;
        }

        for (int i = 0; i < ltKnightPlayer.size; ++i)
        {
            if (ltKnightPlayer[i].id == _knightId)
            {
                return ltKnightPlayer[i];
            }
        }

        return null;
    }
    ///< FindId()

    public KnightPlayer Find(int _code)
    {
        // Looks up by code, not by id.
        return FindCode(_code);
    }

    public KnightPlayer FindCode(int _code)
    {
        // Returns the first knight with that code in sorted order, or null.
        for (int i = 0; i < ltKnightPlayer.size; ++i)
        {
            if ((int)ltKnightPlayer[i].code == _code)
            {
                return ltKnightPlayer[i];
            }
        }

        return null;
    }

    // 클래스 넘버로 기사 소유 정보 찾기
    public KnightPlayer FindJob(short jobKind)
    {
        // Returns the first match in sorted order, so when several knights share a job the one
        // with the highest attack rate is returned.
        for (int i = 0; i < ltKnightPlayer.size; ++i)
        {
            if (ltKnightPlayer[i].assetData._job == jobKind)
            {
                return ltKnightPlayer[i];
            }
        }

        return null;
    }

    /////////////////////////////////////////////////////////////////////////////////////////
    // FindIndex()
    /////////////////////////////////////////////////////////////////////////////////////////
    public int FindIndex(long _knightId)
    {
        // Gives the position in the sorted roster, or -1 for 0 or an unknown id; the position
        // changes after any sort.
        if (_knightId == 0)
        {
            return -1;
        }

        for (int i = 0; i < ltKnightPlayer.size; ++i)
        {
            if (ltKnightPlayer[i].id == _knightId)
            {
                return i;
            }
        }

        return -1;
    }
    ///< FindIndex()

    /////////////////////////////////////////////////////////////////////////////////////////
    // FindSlot()
    /////////////////////////////////////////////////////////////////////////////////////////
    public KnightPlayer FindSlot(int _slotIndex)
    {
        // Out-of-range slots return null instead of throwing.
        if (_slotIndex < 0 || _slotIndex >= ltKnightPlayer.size)
        {
            return null;
        }

        return ltKnightPlayer[_slotIndex];
    }
    ///< FindSlot()


    /////////////////////////////////////////////////////////////////////////////////////////
    // GetCount()
    /////////////////////////////////////////////////////////////////////////////////////////
    public int GetCount()
    {
        // Counts roster entries, not filled team slots.
        return ltKnightPlayer.size;
    }
    ///< GetCount()





    /////////////////////////////////////////////////////////////////////////////////////////
    // SetLoadKnight
    /////////////////////////////////////////////////////////////////////////////////////////
    private bool SetLoadKnight(KnightPlayer data)
    {
        // Adds without sorting or team updates; callers such as AddKnight and the loaders sort
        // afterward.
        if (data == null)
        {
            return false;
        }

        // 아이템 리스트에 없으면 일단 리스트업 해둠
        if (IsExistId(data.GetID()))
        {
            return false;
        }

        ltKnightPlayer.Add(data);
        return true;
    }
    ///< SetLoadKnight

    /////////////////////////////////////////////////////////////////////////////////////////
    // AddKnight
    /////////////////////////////////////////////////////////////////////////////////////////
    private bool AddKnight(KnightPlayer data)
    {
        // Returns false when the knight is null or its id already exists, leaving roster and team
        // untouched.
        if (SetLoadKnight(data) == false)
        {
            return false;
        }

        // Sorted before the team update so the roster order is current.
        SortKnightList();

        // 선택된 팀이 없는 경우, 순서대로 팀 목록에 추가..
        if (GetGameTeamCount() < 3)
        {
            for (int i = 0; i < 3; ++i)
            {
                if (GetGameTeamPlayer(i) == null)
                {
                    SetGameTeamId(i, data.id, true);
                    break;
                }
            }
        }

        // Deletes any cached capture image for this knight under the "/knights/" folder.
        RemoveCharacterImage(data);

        return true;
    }
    ///< AddKnight()

    /////////////////////////////////////////////////////////////////////////////////////////
    // RemoveKnight()
    /////////////////////////////////////////////////////////////////////////////////////////
    public bool RemoveKnight(int knightCode)
    {
        // Removal is by code, the same key LoadNetData prunes with.
        KnightPlayer knightPlayer = FindCode(knightCode);
        if (knightPlayer == null)
        {
            return false;
        }

        ltKnightPlayer.Remove(knightPlayer);

        // Clears any team slot that pointed at the removed id and saves the team if something
        // changed.
        UpdateGameTeamId();

        // Resorting also checks the PvP list size against the new roster size.
        SortKnightList();
        return true;
    }
    ///< RemoveKnight()

    /////////////////////////////////////////////////////////////////////////////////////////
    // ClearKnightData()
    /////////////////////////////////////////////////////////////////////////////////////////
    private void ClearKnightData()
    {
        // Mission data is cleared together with the roster.
        KnightMissionManager.Instance.ClearData();  // 기사/미션 매니저는 독립할 것.(미션에 관한 사항은 따로 떨어뜨려서 미션 매니저에서 일괄 관리할 것)

        ltKnightPlayer.Clear();

        // On an empty roster the sort does nothing and the PvP size check is skipped.
        SortKnightList();
    }
    ///< ClearKnightData()


    /////////////////////////////////////////////////////////////////////////////////////////
    // ClearAllKnight()
    /////////////////////////////////////////////////////////////////////////////////////////
    private void ClearAllKnight()
    {
        ClearKnightData();

        // Only the game team is reset; the raid team, defence list and active id keep their
        // values.
        for (int i = 0; i < 3; ++i)
        {
            ltGameTeamId[i] = 0;
        }
    }
    ///< ClearAllKnight()

    /////////////////////////////////////////////////////////////////////////////////////////
    // ReleaseKnight()
    /////////////////////////////////////////////////////////////////////////////////////////
    private void ReleaseKnight()
    {
        ltKnightPlayer.Clear();
        ltKnightPlayer = null;

        for (int i = 0; i < 3; ++i)
        {
            ltGameTeamId[i] = 0;
        }

        SortKnightList();
    }
    ///< ReleaseKnight()


    /////////////////////////////////////////////////////////////////////////////////////////
    // GetMainKnightId()
    /////////////////////////////////////////////////////////////////////////////////////////
    public long GetMainKnightId()
    {
        // An active id that no longer exists is replaced by the first sorted knight's id, or 0 for
        // an empty roster; the corrected value is not saved here.
        if (IsExistId(activeKnightId) == false)
        {
            activeKnightId = 0;
            if (ltKnightPlayer.size > 0)
            {
                activeKnightId = ltKnightPlayer[0].GetID();
            }
        }

        return activeKnightId;
    }
    ///< GetMainKnightId()

    // 메인 기사 순서
    public int GetMainKnightIndex()
    {
        long knightId = GetMainKnightId();

        // -1 when the roster is empty.
        if (knightId == 0)
        {
            return -1;
        }

        return FindIndex(knightId);
    }
    ///< GetMainKnightIndex()

    // 메인 기사 정보
    public KnightPlayer GetMainKnight()
    {
        long knightId = GetMainKnightId();
        // Null when the roster is empty.
        KnightPlayer knightPlayer = FindId(knightId);
        return knightPlayer;
    }
    ///< GetMainKnight()
    

    /////////////////////////////////////////////////////////////////////////////////////////
    // SetMainKnight()
    /////////////////////////////////////////////////////////////////////////////////////////
    // Local 전용 메인기사 설정
    public void SetMainKnight(KnightPlayer _knightPlayer)
    {
        // Local only: the id is stored in preferences but not sent, and it is not checked against
        // the roster.
        activeKnightId = _knightPlayer.id;

        string main_knightId = activeKnightId.ToString();
        Crypto.SetPrefsString("knight_active_id", main_knightId);

        SetMainKnightEquipName_Intro(_knightPlayer);
    }
    ///< SetMainKnight()

    public void SetMainKnightEquipName_Intro(KnightPlayer _knightPlayer)
    {
        int knightHairCode = _knightPlayer.GetHairCode();
        int knightBodyCode = _knightPlayer.GetBodyCode();

        string knightWearon_R = _knightPlayer.assetData._weaponName_R;
        string knightWearon_L = _knightPlayer.assetData._weaponName_L;

        string strungGrade = _knightPlayer.GetWeaponGrade().ToString();

        string temWeaponR = string.Empty;
        // A weapon name is built as "wp_" + name + grade, so a name of sword at grade 2 becomes
        // "wp_sword2"; an empty name leaves the result empty.
        if ( string.IsNullOrEmpty( knightWearon_R ) == false )
        {
            temWeaponR = "wp_" + knightWearon_R + strungGrade;
        }

        string temWeaponL = string.Empty;
        if ( string.IsNullOrEmpty( knightWearon_L ) == false )
        {
            temWeaponL = "wp_" + knightWearon_L + strungGrade;
        }

        // Hair and body equipment are looked up by the knight's codes in the asset list.
        AssetEquipData hair = AssetManager.Instance.EquipList.FindCode(knightHairCode);
        AssetEquipData body = AssetManager.Instance.EquipList.FindCode(knightBodyCode);
    }

    /////////////////////////////////////////////////////////////////////////////////////////
    // GetGameTeamId()
    /////////////////////////////////////////////////////////////////////////////////////////
    public long GetGameTeamId(int orderIndex)
    {
        // Out-of-range indexes read as an empty slot.
        if (orderIndex < 0 || orderIndex >= ltGameTeamId.Count)
        {
            return 0;
        }

        return ltGameTeamId[orderIndex];
    }
    ///< GetGameTeamId()


    /////////////////////////////////////////////////////////////////////////////////////////
    // GetGameTeamPlayer()
    /////////////////////////////////////////////////////////////////////////////////////////
    public KnightPlayer GetGameTeamPlayer(int orderIndex)
    {
        long knightId = GetGameTeamId(orderIndex);
        if (knightId == 0)
        {
            return null;
        }

        KnightPlayer knightPlayer = FindId(knightId);
        if (knightPlayer == null)
        {
            return null;
        }

        // A knight away in a raid keeps its id in the slot but is hidden from the game team.
        if ((bool)knightPlayer.enterRaid)
        {
            // 레이드에 나가있으면 기본 게임 팀에는 미출전.
            return null;
        }

        return knightPlayer;
    }
    ///< GetGameTeamPlayer()

    
    /////////////////////////////////////////////////////////////////////////////////////////
    // GetRaidTeamId()
    /////////////////////////////////////////////////////////////////////////////////////////
    public long GetRaidTeamId(int orderIndex)
    {
        if (orderIndex < 0 || orderIndex >= ltRaidTeamId.Count)
        {
            return 0;
        }

        return ltRaidTeamId[orderIndex];
    }
    ///< GetRaidTeamId()


    /////////////////////////////////////////////////////////////////////////////////////////
    // GetRaidTeamPlayer()
    /////////////////////////////////////////////////////////////////////////////////////////
    public KnightPlayer GetRaidTeamPlayer(int orderIndex)
    {
        long knightId = GetRaidTeamId(orderIndex);
        if (knightId == 0)
        {
            return null;
        }

        KnightPlayer knightPlayer = FindId(knightId);
        if (knightPlayer == null)
        {
            return null;
        }

        // Unlike the game team, raid knights are returned whatever their raid flag.
        return knightPlayer;
    }
    ///< GetRaidTeamPlayer()


    /////////////////////////////////////////////////////////////////////////////////////////
    // GetGameTeamCount()
    /////////////////////////////////////////////////////////////////////////////////////////
    public int GetGameTeamCount()
    {
        int knightCount = 0;
        for (int i = 0; i < ltGameTeamId.Count; i++)
        {
            // Counts nonzero ids, including knights away in a raid, so it can be higher than the
            // number of non-null GetGameTeamPlayer results.
            if (ltGameTeamId[i] != 0)
            {
                knightCount++;
            }
        }

        return knightCount;
    }
    ///< GetGameTeamCount()


    /////////////////////////////////////////////////////////////////////////////////////////
    // GetGameTeamIdArray()
    /////////////////////////////////////////////////////////////////////////////////////////
    public long[] GetGameTeamIdArray()
    {
        List<long> currectanyTeam = new List<long>();

        for (int i = 0; i < ltGameTeamId.Count; i++)
        {
            long knightId = ltGameTeamId[i];
            // Empty slots are dropped, so [5,0,7] becomes [5,7].
            if (knightId != 0)
            {
                currectanyTeam.Add(knightId);
            }
        }

        return currectanyTeam.ToArray();
    }
    ///< GetGameTeamIdArray()


    /////////////////////////////////////////////////////////////////////////////////////////
    // GetGameTeamCodeList()
    /////////////////////////////////////////////////////////////////////////////////////////
    public List<int> GetGameTeamCodeList()
    {
        List<int> currectanyTeamIndex = new List<int>();

        for (int i = 0; i < ltGameTeamId.Count; i++)
        {
            long knightId = ltGameTeamId[i];
            // FindId returns null for 0 and for unknown ids, so those slots add no code.
            KnightPlayer knightPlayer = FindId(knightId);
            if (knightPlayer == null) continue;

            currectanyTeamIndex.Add(knightPlayer.assetData._code);
        }

        return currectanyTeamIndex;
    }
    ///< GetGameTeamCodeList()


    /////////////////////////////////////////////////////////////////////////////////////////
    // GetGameTeamLevel()
    /////////////////////////////////////////////////////////////////////////////////////////
    public int GetGameTeamLevel()
    {
        int knightCount = 0;

        int totalLevel = 0;
        for (int i = 0; i < ltGameTeamId.Count; i++)
        {
            if (ltGameTeamId[i] != 0)
            {
                // Every nonzero slot counts toward the divisor even if its knight is missing; two
                // filled slots with levels 10 and 15 give 25 / 2 = 12 through integer division.
                knightCount++;

                KnightPlayer knightPlayer = FindId(ltGameTeamId[i]);
                if (knightPlayer != null)
                {
                    totalLevel += (short)knightPlayer.level;
                }
            }
        }

        if (knightCount > 0 && totalLevel > 0)
        {
            return (totalLevel / knightCount);
        }

        return 0;
    }
    ///< GetGameTeamLevel()


    /////////////////////////////////////////////////////////////////////////////////////////
    // SetGameTeamId()
    /////////////////////////////////////////////////////////////////////////////////////////
    public bool SetGameTeamId(int orderIndex, long knightId, bool bSave)
    {
        // A nonzero id has to be in the roster, and any other slot holding it is cleared, so one
        // knight sits in at most one slot: [5,7,0] with slot 2 set to 5 becomes [0,7,5].
        if (knightId != 0)
        {
            if (IsExistId(knightId) == false)
            {
                return false;
            }

            for (int i = 0; i < ltGameTeamId.Count; i++)
            {
                if (i != orderIndex && ltGameTeamId[i] == knightId)
                {
                    ltGameTeamId[i] = 0;
                }
            }
        }

        // Setting a slot to the id it already holds returns false without saving, though
        // duplicates elsewhere have already been cleared.
        if (ltGameTeamId[orderIndex] == knightId)
        {
            return false;
        }


        ltGameTeamId[orderIndex] = knightId;
        // UpdateGameTeamId revalidates all slots and saves only if it changed something; bSave
        // then saves again.
        UpdateGameTeamId();

        if (bSave == true)
        {
            SaveSelectKnightList();
        }

        return true;
    }
    ///< SetGameTeamId()
    
    // 위클리 파티 리스트 초기화
    public void ClearWeeklyTeamPlayer()
    {
        // Drops every weekly slot reference.
        for (int i = 0; i < weeklyTeam.Length; ++i)
        {
            weeklyTeam[i] = null;
        }
    }

    // 위클리 파티 정보 얻기
    public KnightPlayer GetWeeklyTeamPlayer(int _orderIndex)
    {
        return weeklyTeam[_orderIndex];
    }

    // 위클리 파티 정보 지정
    public void SetWeeklyTeamPlayer(int _orderIndex, KnightPlayer _player)
    {
        // Stores the reference as given, with no check that the player belongs to the roster.
        weeklyTeam[_orderIndex] = _player;
    }

    /////////////////////////////////////////////////////////////////////////////////////////
    // SetRaidTeamId()
    /////////////////////////////////////////////////////////////////////////////////////////
    public bool SetRaidTeamId(int orderIndex, long knightId, bool bSave = false)
    {
        // Same id and duplicate rules as SetGameTeamId, but there is no revalidation pass and
        // nothing is saved.
        if (knightId != 0)
        {
            if (IsExistId(knightId) == false)
            {
                return false;
            }

            for (int i = 0; i < ltRaidTeamId.Count; i++)
            {
                if (i != orderIndex && ltRaidTeamId[i] == knightId)
                {
                    ltRaidTeamId[i] = 0;
                }
            }
        }

        if (ltRaidTeamId[orderIndex] == knightId)
        {
            return false;
        }


        ltRaidTeamId[orderIndex] = knightId;

        return true;
    }
    ///< SetRaidTeamId()


    /////////////////////////////////////////////////////////////////////////////////////////
    // UpdateGameTeamId()
    /////////////////////////////////////////////////////////////////////////////////////////
    public void UpdateGameTeamId()
    {
        bool bChanged = false;

        for (int i = 0; i < ltGameTeamId.Count; i++)
        {
            long knightId = ltGameTeamId[i];
            if (knightId != 0)
            {
                // Ids no longer in the roster are cleared.
                if (IsExistId(knightId) == false)
                {
                    knightId = 0;
                    ltGameTeamId[i] = 0;
                    bChanged = true;
                }
                else
                {
                    // A later duplicate of a kept id is cleared, so the first occurrence stays:
                    // [5,5,9] with knight 9 gone becomes [5,0,0].
                    for (int j = 0; j < ltGameTeamId.Count; j++)
                    {
                        if (i != j && ltGameTeamId[j] == knightId)
                        {
                            ltGameTeamId[j] = 0;
                            bChanged = true;
                        }
                    }
                }
            }
        }

        // Saves only when a slot actually changed.
        if (bChanged == true)
        {
            SaveSelectKnightList();
        }
    }


    /////////////////////////////////////////////////////////////////////////////////////////
    // SortKnightAttackFunc()
    /////////////////////////////////////////////////////////////////////////////////////////
    // 공격력 순서대로 정렬 리턴이 양수이면 leftData가 아래.
    public int SortKnightAttackFunc(KnightPlayer leftData, KnightPlayer rightData)
    {
        // A negative result puts the left knight first, so higher attack rate comes first; ties go
        // to the higher job number, and full ties return 0.
        int leftAttackRate  = leftData.CalculateAttackPower_Rate();
        int rightAttackRate = rightData.CalculateAttackPower_Rate();

        if (leftAttackRate > rightAttackRate)
        {
            return -1; 
        }
        else if (leftAttackRate < rightAttackRate)
        {
            return 1;
        }

        // 클래스 넘버가 높은것부터 상위로 올라감.
        if (leftData.assetData._job > rightData.assetData._job)
        {
            return -1;
        }
        else if (leftData.assetData._job < rightData.assetData._job)
        {
            return 1;
        }

        return 0;
    }

    // 기사 정렬( 레벨, 승급 레벨, 무기 레벨 순서로 우선순위 )
    public int SortKnightDataFunc(KnightPlayer leftData, KnightPlayer rightData)
    {
        // Orders by level, then levelGrade, then weaponLevel, each descending, and returns 0 only
        // when all three match.
        if ((short)leftData.level > (short)rightData.level)
        {
            return -1;
        }
        else if ((short)leftData.level < (short)rightData.level)
        {
            return 1;
        }

        if ((int)leftData.levelGrade > (int)rightData.levelGrade)
        {
            return -1;
        }
        else if ((int)leftData.levelGrade < (int)rightData.levelGrade)
        {
            return 1;
        }

        if ((int)leftData.weaponLevel > (int)rightData.weaponLevel)
        {
            return -1;
        }
        else if ((int)leftData.weaponLevel < (int)rightData.weaponLevel)
        {
            return 1;
        }

        // 다 같으면 0 
        return 0;
    }
    ///< SortKnightDataFunc()


    /////////////////////////////////////////////////////////////////////////////////////////
    // SortKnightList()
    /////////////////////////////////////////////////////////////////////////////////////////
    public void SortKnightList()
    {
        // Every add, remove, load and clear goes through here, which keeps index 0 as the
        // strongest knight.
        ltKnightPlayer.Sort(SortKnightAttackFunc);
        
        if (ltKnightPlayer.size > 0)
        {
            // When the roster size differs from GuildManager's PvP list size, GuildManager is
            // asked to refresh that list.
            List<int> ltPvpKnightJob = GuildManager.Instance.GetPvpKnightList();

            if (ltKnightPlayer.size != ltPvpKnightJob.Count)
            {
                // 개수가 다르면 리프레쉬
                GuildManager.Instance.RefreshPvpKnightList();
            }
        }
    }

    // 길드전 방어덱 리스트 서버에서 받음
    public void SetPvpKnightList(List<short> _knightJobList)
    {
        // 길드마스터 방어덱. 훅에 있는 정보 업데이트..
        GuildManager.Instance.SetPvpKnightList(_knightJobList);
    }

    // PVP 방어덱 인덱스
    public KnightPlayer GetPvpPlayer(int _index)
    {
        // The index is checked against the roster size before the PvP list is fetched.
        if (_index < 0 || _index >= ltKnightPlayer.size)
        {
            return null;
        }

        List<int> pvpKnightIndex = GuildManager.Instance.GetPvpKnightList();

        // A size mismatch triggers a refresh and a second fetch.
        if (ltKnightPlayer.size != pvpKnightIndex.Count)
        {
            // 개수가 다르면 리프레쉬
            GuildManager.Instance.RefreshPvpKnightList();

            // 한번더 얻어오기..
            pvpKnightIndex = GuildManager.Instance.GetPvpKnightList();
        }

        // Still guarded because the refreshed list may be shorter than the roster.
        if (_index >= pvpKnightIndex.Count)
        {
            return null;
        }

        // PvP entries are job numbers, resolved to the strongest owned knight of that job.
        int jobIndex = pvpKnightIndex[_index];

        return FindJob((short)jobIndex);
    }

    // PVP 방어덱 클래스 넘버 리스트 입력
    public void SetDefenceJobIndex(List<int> _ltJobIndex)
    {
        // The old list is emptied and the caller's list reference is kept, so later changes the
        // caller makes to that list show up here; the new order is persisted at once.
        ltDefenceJobIndex.Clear();

        ltDefenceJobIndex = _ltJobIndex;

        PlayerPrefsX.SetIntArray("defenseJobIndex", ltDefenceJobIndex.ToArray());
    }

    // PVP 방어덱 클래스 넘버 리스트
    public List<int> GetDefenceJobIndex()
    {
        // Returns the live list, not a copy.
        return ltDefenceJobIndex;
    }

    // PVP 방어덱 기사
    public KnightPlayer GetDefencePlayer(int _index)
    {
        // An index past the end returns null; a job no longer owned also yields null through
        // FindJob.
        if(ltDefenceJobIndex.Count > _index)
        {
            return FindJob((short)ltDefenceJobIndex[_index]);
        }

        return null;
    }

    public void SetUnlockKnight(short _jobIndex)
    {
        nowUnlockKnight = _jobIndex;
    }

    public short GetUnlockKnight()
    {
        return nowUnlockKnight;
    }

    /////////////////////////////////////////////////////////////////////////////////////////
    // UpdateThumbnail()
    /////////////////////////////////////////////////////////////////////////////////////////
    public void UpdateThumbnail(bool bFileCheck)
    {
        // Each knight refreshes its own thumbnail; the flag is passed through unchanged.
        for (short j = 0; j < ltKnightPlayer.size; ++j)
        {
            KnightPlayer knightPlayer = ltKnightPlayer[j];
            knightPlayer.SetThumbnail(bFileCheck);
        }
    }
    ///< UpdateThumbnail()

    /////////////////////////////////////////////////////////////////////////////////////////
    // CreateKnight()
    /////////////////////////////////////////////////////////////////////////////////////////
    public bool CreateKnight(KnightPlayer pKnightPlayer)
    {
        // Goes through AddKnight, so the knight is sorted in and may fill a free team slot.
        bool rvalue = AddKnight(pKnightPlayer);
        return rvalue;
    }
    ///< CreateKnight()

    /////////////////////////////////////////////////////////////////////////////////////////
    // CreateKnight()
    /////////////////////////////////////////////////////////////////////////////////////////
    public bool CreateKnight(int _playerType, int code)
    {
        // 인게임 신규 생성은 code로 생성
        KnightPlayer knightPlayer = new KnightPlayer(_playerType, code, code);
        // New in-game knights get their code as both id and code.
        bool rvalue = AddKnight(knightPlayer);
        return rvalue;
    }
    ///< CreateKnight()

    /////////////////////////////////////////////////////////////////////////////////////////
    // GetCreatePlayer()
    /////////////////////////////////////////////////////////////////////////////////////////
    // Local 생성 기사 정보 얻기.
    public KnightPlayer GetCreatePlayer(int _playerType, int code)
    {
        // Using the code as id matches the normalisation in Load_KnightList.
        long knightId = code;

        KnightPlayer newKnightPlayer = new KnightPlayer(_playerType, knightId, code);
        return newKnightPlayer;
    }
    ///< GetCreatePlayer()

    public KnightPlayer GetCreateTempPlayer(int _playerType, int _code, long _knightId, bool _rand )
    {
        // A random id is a negative number between -100000 and -1000, because Range excludes its
        // upper bound of 100001; temp players are not added to the roster.
        if( _rand )
        {
            int randNum = UnityEngine.Random.Range( 1000, 100001 );
            _knightId = -randNum;
        }

        KnightPlayer tempPlayer = new KnightPlayer( _playerType, _knightId, _code );
        return tempPlayer;
    }

    public void SetTempKnightPlayer( int _index, KnightPlayer _player )
    {
        tempKnightPlayer[_index] = _player;
    }

    // 임시 생성
    public void SetTempKnightPlayer( int _index, int _code )
    {
        // Temporary knights built here all carry id -1.
        tempKnightPlayer[_index] = GetCreateTempPlayer( 0, _code, -1, false );
    }

    public KnightPlayer GetTempKnightPlayer( int _index )
    {
        return tempKnightPlayer[_index];
    }

    public void ClearTempKnightPlayer()
    {
        // Clears all three temporary raid slots.
        for( int i = 0 ; i < 3 ; ++i )
        {
            tempKnightPlayer[i] = null;
        }
    }

    /////////////////////////////////////////////////////////////////////////////////////////
    // ChangeKnightState()
    /////////////////////////////////////////////////////////////////////////////////////////
    // 기사 상태 변화.
    public void ChangeKnightState(KnightPlayer _knightPlayer, eKnightActionType state)
    {
        // 기사 동작 지정.
        if (_knightPlayer != null)
        {
            // A null knight is ignored.
            _knightPlayer.SetAction(state);
        }
    }
    ///< ChangeKnightState()


    
    /////////////////////////////////////////////////////////////////////////////////////////
    // RandomActionState()
    /////////////////////////////////////////////////////////////////////////////////////////
    public int RandomActionState(KnightPlayer _knightPlayer)
    {
        // Returns 0 for a null knight.
        if(_knightPlayer == null)
        {
            return 0;
        }
        
        List<int> saveList = new List<int>();

        // Candidates are action values 1 to MAX - 1 that no roster knight currently uses; with MAX
        // = 5 and actions 1 and 3 in use, the pick is between 2 and 4.
        int maxCount = (int)eKnightActionType.MAX;
        for(int i = 1; i < maxCount; i++)
        {
            saveList.Add(i);
        }

        for(int j = 0; j < ltKnightPlayer.size; j++)
        {
            saveList.Remove((int)ltKnightPlayer[j].actionType);
        }

        int listCount = saveList.Count;
        // When every action is taken the result falls back to Normal.
        int rtnAction = (int)eKnightActionType.Normal;
        if(saveList.Count > 0)
        {
            int randomNum = UnityEngine.Random.Range(0, saveList.Count);
            rtnAction = saveList[randomNum];
        }

        return rtnAction;
    }
    ///< RandomActionState()


    /////////////////////////////////////////////////////////////////////////////////////////
    // SetActionEnergy()
    /////////////////////////////////////////////////////////////////////////////////////////
    public void SetActionEnergy(long knightId, short energy, int _saveType)
    {
        // Unknown ids are ignored; the save type is passed to the knight unchanged.
        KnightPlayer knightPlayer = FindId(knightId);
        if (knightPlayer == null)
        {
            return;
        }

        knightPlayer.SetActionEnergy(energy, _saveType);
    }
    ///< SetActionEnergy()


    /////////////////////////////////////////////////////////////////////////////////////////
    // GetActionEnergy()
    /////////////////////////////////////////////////////////////////////////////////////////
    public int GetActionEnergy(long knightId)
    {
        // Unknown ids report 0 energy.
        KnightPlayer knightPlayer = FindId(knightId);
        if (knightPlayer == null)
        {
            return 0;
        }

        return knightPlayer.GetActionEnergy();
    }
    ///< GetActionEnergy()

    /////////////////////////////////////////////////////////////////////////////////////////
    // CheckEnergyTime()
    /////////////////////////////////////////////////////////////////////////////////////////
    public void CheckEnergyTime(bool _save)
    {
        // Each knight updates its own energy; the save flag is passed through.
        for (int i = 0; i < ltKnightPlayer.size; i++)
        {
            ltKnightPlayer[i].UpdateActionEnergy(_save);
        }
    }
    ///< CheckEnergyTime()

    /////////////////////////////////////////////////////////////////////////////////////////
    // SetEnterRaid()
    /////////////////////////////////////////////////////////////////////////////////////////
    public void SetEnterRaid(bool _on)
    {
        // Every knight flagged as in a raid is released, and each is saved with type 1, which
        // writes its local record and sends a packet holding only that knight.
        for (int i = 0; i < ltKnightPlayer.size; i++)
        {
            if (ltKnightPlayer[i].GetEnterRaid() == true)
            {
                ltKnightPlayer[i].SetEnterRaid(false);

                KnightManager.Instance.Save_KnightData(1, (int)ltKnightPlayer[i].code);
            }
        }
    }
    ///< SetEnterRaid()


    /////////////////////////////////////////////////////////////////////////////////////////
    // GetActionEnergyRemainTime()
    /////////////////////////////////////////////////////////////////////////////////////////
    public long GetActionEnergyRemainTime(long knightId)
    {
        // Unknown ids report 0 remaining time.
        KnightPlayer knightPlayer = FindId(knightId);
        if (knightPlayer != null)
        {
            return knightPlayer.GetActionChargeRemainTime();
        }

        return 0;
    }
    ///< GetActionEnergyRemainTime()


    // 캐릭터 이미지 삭제
    public void RemoveCharacterImage(KnightPlayer knightPlayer)
    {
        if (knightPlayer != null)
        {
            // The file name comes from the knight's capture image name.
            string fileName = knightPlayer.GetCaptureImgName();

            RemoveImageFile(fileName, "/knights/");
        }
    }
    public void RemoveImageFile(string fileName, string folderName)
    {
        // The path is persistentDataPath + folder + name + ".png", so name abc in "/knights/"
        // gives persistentDataPath + "/knights/abc.png"; the result is only logged.
        string file = UnityEngine.Application.persistentDataPath + folderName + fileName + ".png";
        if (HiStdUtil.removeFile(file) == true)
        {
            Debug.Log("@@@@@@ DELETE Image.." + file);
        }
        else
        {
            Debug.Log("@@@@@@ DELETE Image..FAIL !!!!!" + file);
        }
    }

    /////////////////////////////////////////////////////////////////////////////////////////
    // GetNeedMedalCount()
    /////////////////////////////////////////////////////////////////////////////////////////
    // 각성하기 위해 필요한 선혈의 증표 개수 리턴.
    public int GetNeedMedalCount(int upgrade)
    {
        // Ten medals per step: upgrade 0 needs 10 and upgrade 2 needs 30.
        int medalCount = (upgrade + 1) * 10;
        return medalCount;
    }
    ///< GetNeedMedalCount()

    // 당일 첫 접속시 기사 상태 초기화
    public void OnTodayFirstLogin()
    {
        for (int i = 0; i < ltKnightPlayer.size; ++i)
        {
            // Each knight runs its own daily reset with false passed in.
            ltKnightPlayer[i].OnTodayFirstLogin(false);
        }

        // Saved locally only, with no packet sent.
        SaveData(0);
    }

    // 기사 승급 시 필요속성 수집품
    public int GetNeedItemCodeLevelGrade(int _attribute)
    {
        int itemCode = 0;

        // Attributes 1 to 4 each map to a fixed item code; any other value returns 0.
        switch(_attribute)
        {
            case 1:
            {
                itemCode = 10004201;             
            }
            break;
            case 2:
            {
                itemCode = 10004202;
            }
            break;
            case 3:
            {
                itemCode = 10004203;
            }
            break;
            case 4:
            {
                itemCode = 10004204;
            }
            break;
        }

        return itemCode;
    }



}
///< Class KnightManager
