/*
 * The stage ground. It rotates around the axis 78.5 below the origin as the party runs, and
 * everything it spawns is its child, so spawned objects come toward the party. It reads the stage
 * chosen in StageManager, spawns a wave of monsters (and an obstacle) per map of the stage, then
 * the boss, drops gold, and tells Cha_Control when the stage is cleared or failed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EvvafenStd;
using TalvoLio;
using GameAsset;

public class Respawn : MonoBehaviour
{
	public Texture curMapTex;
	public Texture originToonTex;
	public Texture hitToonTex;
	public Texture freezeToonTex;
	public Texture poisonToonTex;

	public Transform shadow;
	public Transform coin;
	public Transform monDestroy;
	public Transform gauge_hp;
	public Transform ef_poison;

	/// <summary>
	/// The ground turns about the point (0, -78.5, 0). Update, AngleForZ and every spawn placement
	/// use this same radius.
	/// </summary>
	const float RADIUS = 78.5f;

	Transform myTransform;
	Cha_Control script_cha;
	UI_ingame script_ui;
	BulletManager script_bullet;

	AssetStageData stageAsset;
	/// <summary>
	/// Holds up to three maps. Map codes that are not found are skipped, so ltMap[1] is not always
	/// _mapCode2.
	/// </summary>
	List<AssetMapData> ltMap = new List<AssetMapData>();
	int gameMode;
	int stageLevel;

	/// <summary>
	/// ltObj, ltShadow and ltGauge are parallel lists indexed by AddObj's return value. DestroyObj
	/// sets slots to null instead of removing them, so indexes already handed out stay valid, and
	/// GetAliveCount counts the non-null slots.
	/// </summary>
	List<Transform> ltObj = new List<Transform>();
	List<Transform> ltShadow = new List<Transform>();
	List<Gauge_3d> ltGauge = new List<Gauge_3d>();
	/// <summary>
	/// Extra targets registered from outside with no index. They are searched by GetTargets but not
	/// counted as alive.
	/// </summary>
	List<Transform> ltEtcObj = new List<Transform>();
	/// <summary>
	/// A coin pool. ltCoinUse[i] tells whether ltCoin[i] is out; CoinDrop gets the index and frees
	/// the slot through DisableGoldItem.
	/// </summary>
	List<Transform> ltCoin = new List<Transform>();
	List<bool> ltCoinUse = new List<bool>();

	float runSpeed;
	float boostGold = 1f;
	/// <summary>
	/// Set once Regen has spawned everything; CheckClear does nothing before it.
	/// </summary>
	bool regenFinish;
	/// <summary>
	/// Set by the first clear, fail or finish so later calls cannot report a second result.
	/// </summary>
	bool finish;
	/// <summary>
	/// Loop condition of SummonExtra and Meteo; StopAllExtraAttack clears it to end both early.
	/// </summary>
	bool extraAttack;
	AssetMonData bossAsset;
	Color originAmbient;

	void Awake()
	{
		myTransform = transform;
		script_cha = GameObject.FindWithTag("Player").GetComponent<Cha_Control>();
		script_ui = GameObject.FindWithTag("ui").GetComponent<UI_ingame>();
		script_bullet = GameObject.FindWithTag("bulletManager").GetComponent<BulletManager>();

		gameMode = Singleton<StageManager>.Instance.m_gameMode;
		stageAsset = Singleton<StageManager>.Instance.m_selectStageAsset;
		stageLevel = 1;
		if (stageAsset != null)
		{
			// Stage level is at least 1, so hp and attack scaling never start from 0.
			stageLevel = Mathf.Max(1, (int)stageAsset._level);
			int[] mapCodes = new int[] { stageAsset._mapCode1, stageAsset._mapCode2, stageAsset._mapCode3 };
			for (int i = 0; i < mapCodes.Length; i++)
			{
				AssetMapData map = Singleton<AssetManager>.Instance.MapList.FindCode(mapCodes[i]);
				if (map != null)
				{
					ltMap.Add(map);
				}
			}
		}
		if (gameMode == GAMEMODE.WEEKLY)
		{
			// Weekly mode replaces the stage level with weeklyLevel × 6, e.g. weekly level 3 gives
			// 18. This value is not floored at 1.
			stageLevel = (int)Singleton<StageManager>.Instance.GetPlayData().weeklyLevel * 6;
		}

		if (ltMap.Count > 0)
		{
			// The ground texture comes from the first map only.
			Texture mapTex = Resources.Load("Map/" + ltMap[0]._resName) as Texture;
			if (mapTex != null)
			{
				curMapTex = mapTex;
			}
		}
		// Saved so StartSkillCast can restore the ambient light after a cast.
		originAmbient = RenderSettings.ambientLight;
	}

	void Start()
	{
		if (stageAsset != null && ltMap.Count > 0)
		{
			script_ui.SetStageLV(stageAsset._chapterNum, stageAsset._stageNum, ltMap[0]._resName);
		}

		// Gauge type passed to the UI: 0 in the tutorial, 2 in escort/transport, 1 otherwise.
		// Max(1, …) gives the UI at least one segment when no map was found.
		int gaugeType = 1;
		if (gameMode == GAMEMODE.TUTORIAL)
		{
			gaugeType = 0;
		}
		else if (IsDistanceMode())
		{
			gaugeType = 2;
		}
		script_ui.SetStageTime(Mathf.Max(1, ltMap.Count), gaugeType);

		StartCoroutine(Regen());
	}

	bool IsDistanceMode()
	{
		return gameMode == GAMEMODE.ESCORT || gameMode == GAMEMODE.TRANSPORT;
	}

	// 시간이 끝나면 클리어되는 모드 (거리 달리기, 방어).
	bool IsClearByTime()
	{
		return IsDistanceMode() || gameMode == GAMEMODE.DEFENSE;
	}

	bool IsPvpMode()
	{
		return gameMode == GAMEMODE.PVP || gameMode == GAMEMODE.PVPCONTROL;
	}

	void Update()
	{
		if (runSpeed != 0f)
		{
			// The angle is speed·dt/RADIUS radians turned into degrees, so a point on the rim
			// moves speed·dt units. At speed 10 and dt 0.02 that is 0.2 units, about 0.146°.
			myTransform.RotateAround(Vector3.up * -RADIUS, -Vector3.right, runSpeed * Time.deltaTime * Mathf.Rad2Deg / RADIUS);
		}
	}

	#region regen
	IEnumerator Regen()
	{
		// A 3-second lead-in before anything spawns.
		yield return new WaitForSeconds(3f);

		// PvP spawns nothing. regenFinish is set, but CheckClear ignores PvP anyway.
		if (IsPvpMode())
		{
			regenFinish = true;
			yield break;
		}

		if (gameMode != GAMEMODE.TUTORIAL)
		{
			// Modes cleared by time repeat all waves until finish is set. Other modes run the
			// waves once. The ltMap.Count check stops an empty loop from spinning.
			do
			{
				for (int i = 0; i < ltMap.Count; i++)
				{
					yield return StartCoroutine(SpawnWave(ltMap[i]));

					// Each wave waits until every indexed object, hurdle included, is gone before
					// the next map starts.
					while (GetAliveCount() > 0)
					{
						yield return new WaitForSeconds(0.5f);
					}
				}
				// Defence: each round of waves ends with a boss, scored when it falls (UI_ingame.BossAppear).
				if (gameMode == GAMEMODE.DEFENSE)
				{
					SpawnBoss();
					while (GetAliveCount() > 0)
					{
						yield return new WaitForSeconds(0.5f);
					}
				}
			}
			while (IsClearByTime() && !finish && ltMap.Count > 0);
		}

		// regenFinish is set before the boss spawns. If a boss exists, the CheckClear right after
		// sees it alive. With no boss and nothing left, the stage clears here.
		regenFinish = true;
		if (gameMode != GAMEMODE.DEFENSE)
		{
			SpawnBoss();
		}
		CheckClear();
	}

	IEnumerator SpawnWave(AssetMapData _map)
	{
		// 4 monsters plus one per 10 levels, capped at 8. Level 25 gives 6; level 40 or more gives
		// 8.
		int monCount = Mathf.Clamp(4 + stageLevel / 10, 4, 8);
		for (int i = 0; i < monCount; i++)
		{
			// Even slots use _monCode1 and odd slots use _monCode2.
			int monCode = (i % 2 == 0) ? _map._monCode1 : _map._monCode2;
			// Ground monsters start between z 55 and 65.
			SpawnMonster(monCode, false, 55f + Random.Range(0f, 10f));
			yield return new WaitForSeconds(Random.Range(0.5f, 1f));
		}

		if (_map._flycode != 0)
		{
			SpawnMonster(_map._flycode, true, 60f);
		}

		SpawnHurdle(_map);
	}

	float AngleForZ(float _z)
	{
		// The tilt that puts a point at height z on the rim is asin(z/R). z = 55 gives about
		// 44.5°. The clamp makes any z beyond ±78.5 give ±90°.
		return Mathf.Asin(Mathf.Clamp(_z / RADIUS, -1f, 1f)) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// A null gauge is still added when no gauge prefab is set, so the three lists stay aligned
	/// with the returned index.
	/// </summary>
	int AddObj(Transform _obj, Transform _shadow)
	{
		ltObj.Add(_obj);
		ltShadow.Add(_shadow);

		Gauge_3d gauge = null;
		if (gauge_hp != null)
		{
			Transform gaugeObj = Instantiate(gauge_hp) as Transform;
			gaugeObj.parent = myTransform;
			gauge = gaugeObj.GetComponent<Gauge_3d>();
			gauge.Init(_obj, 5f);
		}
		ltGauge.Add(gauge);
		return ltObj.Count - 1;
	}

	Transform NewShadow()
	{
		Transform newShadow = Instantiate(shadow) as Transform;
		newShadow.parent = myTransform;
		newShadow.gameObject.SetActive(false);
		return newShadow;
	}

	Transform SpawnMonster(int _monCode, bool _flying, float _z)
	{
		AssetMonData mon = Singleton<AssetManager>.Instance.MonList.FindCode(_monCode);
		if (mon == null)
		{
			return null;
		}

		Transform enemy = GameManager.Instance.ResourcesLoadGameObject("Enemy/" + mon._resName);
		if (enemy == null)
		{
			return null;
		}
		enemy.parent = myTransform;

		// The spawned object's kind: a boss becomes 1000 if it has an extra bullet and 10 if not,
		// a flying monster becomes 5, and any other monster keeps its _monType. Kinds of 10 and
		// above pay 10 coins in DestroyObj.
		int enemyKind = mon._monType;
		if (mon._monType == defMonType.Boss)
		{
			enemyKind = (mon._bulletIndex_extra > 0) ? 1000 : 10;
		}
		else if (_flying)
		{
			enemyKind = 5;
		}

		Transform newShadow = NewShadow();
		int index = AddObj(enemy, newShadow);

		short[] attribute = new short[] { mon._attribute_melee, mon._attribute_gun, mon._attribute_range, mon._attribute_magic };
		// Hp scales with level + 1; base 100 at level 3 gives 400.
		int hp = mon._hp * (stageLevel + 1);
		// The tutorial's boss stands through the ultimates' hint, until Cha_Control.BossKillDirect.
		if (gameMode == GAMEMODE.TUTORIAL && enemyKind >= 10)
		{
			// Only tutorial bosses get this; other tutorial monsters keep their scaled hp.
			hp = int.MaxValue;
		}
		// Attack gains 2 per level; base 20 at level 5 gives 30.
		int atk = mon._atk + stageLevel * 2;

		enemy.GetComponent<Enemy_Control>().SetStat(this, (short)stageLevel, hp, atk, mon._def, enemyKind, attribute, index, newShadow,
			mon._bulletIndex, mon._bulletIndex_extra, mon._bulletKind, mon._bulletKind_extra, mon._bulletLevel, gameMode);

		// Flying monsters (kind 5) keep their prefab position; every other kind is tilted to its
		// z.
		if (enemyKind != 5)
		{
			enemy.RotateAround(Vector3.up * -RADIUS, Vector3.right, AngleForZ(_z));
		}
		return enemy;
	}

	void SpawnHurdle(AssetMapData _map)
	{
		// The hurdle prefab is chosen by map index and placed at z 50. Its last argument is 5 +
		// stage level.
		Transform hurdle = GameManager.Instance.ResourcesLoadGameObject("Hurdle/hurdle" + _map._index);
		if (hurdle == null)
		{
			return;
		}
		hurdle.parent = myTransform;
		hurdle.position = Vector3.zero;
		hurdle.RotateAround(Vector3.up * -RADIUS, Vector3.right, AngleForZ(50f));

		Transform newShadow = NewShadow();
		newShadow.position = hurdle.position;
		int index = AddObj(hurdle, newShadow);
		hurdle.GetComponent<Hurdle_Move>().SetInit(this, index, newShadow, 5 + stageLevel);
	}

	/// <summary>
	/// The stage's own boss code wins; 0 falls back to the last map's boss. bossAsset is kept for
	/// Meteo, and if it is null no boss spawns and StartMeteoDirect does nothing.
	/// </summary>
	void SpawnBoss()
	{
		int bossCode = 0;
		if (stageAsset != null)
		{
			bossCode = stageAsset._bossmonCode;
			if (bossCode == 0 && ltMap.Count > 0)
			{
				bossCode = ltMap[ltMap.Count - 1]._bossCode;
			}
		}
		bossAsset = Singleton<AssetManager>.Instance.MonList.FindCode(bossCode);
		if (bossAsset != null)
		{
			SpawnMonster(bossCode, false, 60f);
		}
	}

	int GetAliveCount()
	{
		int count = 0;
		for (int i = 0; i < ltObj.Count; i++)
		{
			if (ltObj[i] != null)
			{
				count++;
			}
		}
		return count;
	}

	public bool IsRegenFinish()
	{
		return regenFinish;
	}

	/// <summary>
	/// Only kill-everything modes clear here. It runs after every DestroyObj and once at the end of
	/// Regen.
	/// </summary>
	void CheckClear()
	{
		if (finish || !regenFinish || IsPvpMode() || IsClearByTime())
		{
			return;
		}
		if (GetAliveCount() == 0)
		{
			finish = true;
			script_cha.StageClear();
		}
	}

	/// <summary>
	/// When time runs out, time-based modes clear and all others fail. Only the first call counts.
	/// </summary>
	public void TimeOver()
	{
		if (finish)
		{
			return;
		}
		finish = true;
		if (IsClearByTime())
		{
			script_cha.StageClear();
		}
		else
		{
			script_cha.StageFail();
		}
	}

	/// <summary>
	/// Stops Regen and SummonExtra/Meteo, ends extra attacks and stops the ground turning.
	/// </summary>
	public void FinishStage(int _status)
	{
		finish = true;
		StopAllCoroutines();
		StopAllExtraAttack();
		Rotation_Run(0f);
	}
	#endregion

	#region objects
	public void DestroyObj(int _chaIndex, Transform _obj, int _enemyKind, int _objIndex, Vector3 _pos, Texture _lastImage)
	{
		// An index out of range, such as -1 for an extra object, skips the slot bookkeeping but
		// still removes the object from ltEtcObj.
		if (_objIndex >= 0 && _objIndex < ltObj.Count)
		{
			ltObj[_objIndex] = null;
			if (ltShadow[_objIndex] != null)
			{
				Destroy(ltShadow[_objIndex].gameObject);
			}
			if (ltGauge[_objIndex] != null)
			{
				Destroy(ltGauge[_objIndex].gameObject);
			}
		}
		ltEtcObj.Remove(_obj);

		// A negative character index means no character destroyed it: no reward and no sound. A
		// negative kind is a breakable object, which only plays the break sound.
		if (_chaIndex >= 0)
		{
			if (_enemyKind < 0)
			{
				script_cha.SoundBoxBreak(0);
			}
			else
			{
				script_cha.WinBattle(_obj, _chaIndex);
				script_ui.KillCount(_enemyKind);
				// 10 coins for kinds 10 and 1000, 2 for any other; GetGold then multiplies by
				// boostGold.
				GetGold(_pos, (_enemyKind >= 10) ? 10 : 2);
				ShowDead(_obj, _pos, _lastImage);
			}
		}
		CheckClear();
	}

	void ShowDead(Transform _obj, Vector3 _pos, Texture _lastImage)
	{
		if (monDestroy == null || _lastImage == null)
		{
			return;
		}
		Transform dead = Instantiate(monDestroy, _pos, _obj.rotation) as Transform;
		dead.parent = myTransform;
		dead.GetChild(0).renderer.material.mainTexture = _lastImage;
		dead.gameObject.SetActive(true);
	}

	public void DamageObj(int _objIndex, float _ratio)
	{
		if (_objIndex >= 0 && _objIndex < ltGauge.Count && ltGauge[_objIndex] != null)
		{
			ltGauge[_objIndex].SetLength(_ratio);
		}
	}

	public void DamageBoss(float _ratio)
	{
		script_ui.BossDamage(_ratio);
	}

	public void AddEtcObj(Transform _obj)
	{
		if (!ltEtcObj.Contains(_obj))
		{
			ltEtcObj.Add(_obj);
		}
	}

	public void RemoveEtcObj(Transform _obj)
	{
		ltEtcObj.Remove(_obj);
	}

	List<Transform> GetTargets()
	{
		List<Transform> targets = new List<Transform>();
		for (int i = 0; i < ltObj.Count; i++)
		{
			// Indexed objects are targetable only between z -4 and 60. Extra objects are
			// targetable anywhere.
			if (ltObj[i] != null && ltObj[i].position.z > -4f && ltObj[i].position.z < 60f)
			{
				targets.Add(ltObj[i]);
			}
		}
		for (int i = 0; i < ltEtcObj.Count; i++)
		{
			if (ltEtcObj[i] != null)
			{
				targets.Add(ltEtcObj[i]);
			}
		}
		return targets;
	}

	// [0] 가장 가까운 것 (달리기 거리), [1] 내 줄(x)에서 노릴 것.
	public Transform[] FindLineObj(float _posX)
	{
		Transform[] result = new Transform[2];
		float minZ = float.MaxValue;
		float minScore = float.MaxValue;
		foreach (Transform obj in GetTargets())
		{
			Vector3 pos = obj.position;
			if (pos.z < minZ)
			{
				minZ = pos.z;
				result[0] = obj;
			}
			// Sideways distance counts double. An object at z 20 straight ahead scores 20 and
			// beats one at z 10 that is 6 units aside, which scores 22.
			float score = pos.z + Mathf.Abs(pos.x - _posX) * 2f;
			if (score < minScore)
			{
				minScore = score;
				result[1] = obj;
			}
		}
		return result;
	}

	public Transform[] FindLineObjSingle(float _posX)
	{
		Transform[] result = new Transform[2];
		float minZ = float.MaxValue;
		foreach (Transform obj in GetTargets())
		{
			Vector3 pos = obj.position;
			// Only objects within 6 units of the lane, the nearest in z; both slots hold the same
			// object.
			if (Mathf.Abs(pos.x - _posX) < 6f && pos.z < minZ)
			{
				minZ = pos.z;
				result[0] = obj;
				result[1] = obj;
			}
		}
		return result;
	}

	public Transform FindNearObj()
	{
		Transform near = null;
		float minDist = float.MaxValue;
		foreach (Transform obj in GetTargets())
		{
			// Squared distance from the world origin, not from the player.
			float dist = obj.position.sqrMagnitude;
			if (dist < minDist)
			{
				minDist = dist;
				near = obj;
			}
		}
		return near;
	}
	#endregion

	#region gold
	public void SetBoostGoldValue(float _value)
	{
		boostGold = _value;
	}

	public void GetGold(Vector3 _pos, int _count)
	{
		if (coin == null)
		{
			return;
		}
		// Mathf.RoundToInt rounds halves to even: 2 × 1.5 gives 3, but 2 × 1.25 = 2.5 gives 2.
		int count = Mathf.RoundToInt(_count * boostGold);
		for (int i = 0; i < count; i++)
		{
			// Reuses the first free pooled coin and grows the pool only when none is free.
			int index = ltCoinUse.IndexOf(false);
			if (index < 0)
			{
				Transform newCoin = Instantiate(coin) as Transform;
				newCoin.gameObject.SetActive(false);
				ltCoin.Add(newCoin);
				ltCoinUse.Add(false);
				index = ltCoin.Count - 1;
			}
			Transform coinObj = ltCoin[index];
			ltCoinUse[index] = true;
			coinObj.parent = myTransform;
			coinObj.position = _pos + Vector3.up;
			coinObj.GetComponent<CoinDrop>().InitItem(index, 0, this);
			coinObj.gameObject.SetActive(true);
		}
	}

	public void DisableGoldItem(int _index)
	{
		if (_index >= 0 && _index < ltCoinUse.Count)
		{
			ltCoinUse[_index] = false;
		}
	}

	public void AllItemAbsorb(Transform _target)
	{
		for (int i = 0; i < ltCoin.Count; i++)
		{
			// Only coins still marked in use and active are pulled toward the target.
			if (ltCoinUse[i] && ltCoin[i].gameObject.activeSelf)
			{
				ltCoin[i].GetComponent<CoinDrop>().Homing(_target);
			}
		}
	}
	#endregion

	#region boss extra attack
	public void SummonExtraEnemyS(int _count)
	{
		if (ltMap.Count == 0 || finish)
		{
			return;
		}
		extraAttack = true;
		// Extra monsters always come from the first map, at z 45, alternating its two monster
		// codes.
		StartCoroutine(SummonExtra(ltMap[0], _count));
	}

	IEnumerator SummonExtra(AssetMapData _map, int _count)
	{
		for (int i = 0; i < _count && extraAttack; i++)
		{
			SpawnMonster((i % 2 == 0) ? _map._monCode1 : _map._monCode2, false, 45f);
			yield return new WaitForSeconds(0.3f);
		}
	}

	public void StartMeteoDirect()
	{
		if (bossAsset == null || finish)
		{
			return;
		}
		extraAttack = true;
		StartCoroutine(Meteo(5));
	}

	IEnumerator Meteo(int _count)
	{
		// The boss's extra bullet is preferred when it has one.
		int bulletIndex = (bossAsset._bulletIndex_extra > 0) ? bossAsset._bulletIndex_extra : bossAsset._bulletIndex;
		for (int i = 0; i < _count && extraAttack; i++)
		{
			// Meteors fall from height 25 at a random x in -8..8 and z in 0..10, shot along
			// -forward.
			Vector3 pos = new Vector3(Random.Range(-8f, 8f), 25f, Random.Range(0f, 10f));
			script_bullet.ShootEnemyBullets(null, pos, -Vector3.forward, bossAsset._atk + stageLevel * 2, 0, bulletIndex, 0, 1);
			yield return new WaitForSeconds(0.4f);
		}
	}

	public void StopAllExtraAttack()
	{
		extraAttack = false;
	}
	#endregion

	#region etc
	public bool IsNightTime()
	{
		return GameManager.Instance.IsNightTime();
	}

	public int GetStageID()
	{
		return (stageAsset == null) ? 0 : stageAsset.ID;
	}

	public void Rotation_Run(float _speed)
	{
		runSpeed = _speed;
	}

	public void EraseAllBullet()
	{
		script_bullet.EraseAllBullet();
	}

	public void EfOnPoison(Vector3 _pos)
	{
		if (ef_poison == null)
		{
			return;
		}
		ef_poison.position = _pos;
		ef_poison.gameObject.SetActive(true);
		ef_poison.particleEmitter.Emit();
	}

	public void StartSkillCast(bool _on, Vector3 _pos, Color _color)
	{
		// Turning the cast on tints the scene; turning it off restores the ambient light saved in
		// Awake.
		RenderSettings.ambientLight = _on ? _color : originAmbient;
	}
	#endregion
}
