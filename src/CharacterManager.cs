/*
 * Builds and rebuilds a knight's visible model from separate parts: body, hair, face, glass and
 * wing. Each part is loaded from Resources by an equipment resource name and parented to named
 * bones of a Bip01 skeleton. The body is the root, so every other part attaches to a dummy on the
 * current body; replacing the body therefore detaches the other parts first and reattaches them
 * afterwards. The class also fills stage combat stats and moves weapons between the spine, the
 * hands and an arbitrary display parent. A shared flag stops weapon slide coroutines.
 */
using TalvoLio;
using EvvafenStd;
using UnityEngine;
using System.Collections;
using GameAsset;

public class CharacterManager : MonoBehaviour 
{
    //싱글톤 인스턴스
    private static CharacterManager _instance;
    //임시 위치 값 변수
    Vector3 testPos = new Vector3(0, 0.02f, -0.1f);
    /// <summary>
    /// 싱글톤 get 속성
    /// </summary>
    public static CharacterManager Instance
    {
        // _instance is assigned only here, so the first access always creates a new
        // "CharacterManager" GameObject with this component.
        get
        {
            // 인스턴스가 비었을경우 새로 생성
            if (_instance == null)
            {
                //this gameobject 생성
                GameObject _this = new GameObject("CharacterManager");
                //this gameobject에 컴포넌트 추가
                _instance = _this.AddComponent<CharacterManager>();
            }
            // 인스턴스 리턴
            return _instance;
        }
    }
    /// <summary>
    /// 캐릭터 외형 설정 : 부위 타입, 부위 인덱스
    /// </summary>
    public KnightPlayer SetCharacter(int _part, int _index, long _knightId)
    {
        // The knight is looked up by id. A null result passes through SetCharacterFromDetail,
        // which ignores it, and is then returned unchanged.
        KnightPlayer knightPlayer = Singleton<KnightManager>.Instance.FindId(_knightId);
        Debug.Log("  _part" + _part + "_index" + _index + "_knightId" + _knightId);
        SetCharacterFromDetail(_part, _index, knightPlayer);
        return knightPlayer;
    }

	public void SetCharacterFromDetail(int _part, int _code, KnightPlayer _knightPlayer)
    {
        if (_knightPlayer == null)
        {
            return;
        }
		// A negative part rebuilds everything, body first, so that hair, glass, face and wing
		// attach to the new body. Part 0 and unknown part numbers change nothing. The face is
		// rebuilt only on this full path.
		if(_part < 0)
		{
			SetBody(_knightPlayer, _knightPlayer.GetBodyCode());
			SetHair(_knightPlayer, _knightPlayer.GetHairCode());
			SetGlass(_knightPlayer, _knightPlayer.GetEtcCode());
			SetFace(_knightPlayer);
			SetWing(_knightPlayer, _knightPlayer.GetWingCode());
		}
		else
		{
			switch (_part)
			{
				//몸체 변경
				case 0:   break;
				//머리 변경
				case 1: SetHair(_knightPlayer, _code); break;
				//몸 변경
				case 2:  SetBody(_knightPlayer, _code); break;
				//얼굴 변경
				case 3: SetGlass(_knightPlayer, _code); break;
				//날개 변경
                case 4: SetWing(_knightPlayer, _code); break;
			}
		}
    }
	// 몸 //
	private bool SetBody(KnightPlayer _knightPlayer, int _equipCode)
	{
		string resName = string.Empty;
		// A positive equipCode2 overrides the requested code. Otherwise a negative code falls back
		// to the knight's body code, and a code with no asset falls back to the common male body
		// (sex 0) or the common female body (any other value).
		if(_knightPlayer.equipCode2 <= 0)
		{
			if(_equipCode < 0){
				_equipCode = _knightPlayer.GetBodyCode();
			}
			AssetEquipData asset = Singleton<AssetManager>.Instance.EquipList.FindCode(_equipCode);
			if (asset != null)
			{
				resName = asset._resName;
			}
			else
			{
				if(_knightPlayer.assetData._sex == 0){
					resName = "body_CommonMale";
				}
				else{
					resName = "body_CommonFemale";
				}
			}
		}
		else
		{
			resName = Singleton<AssetManager>.Instance.EquipList.FindCode(_knightPlayer.equipCode2)._resName;
		}
		GameObject prefabBody = Resources.Load("CharacterBody/" + resName) as GameObject;
		
		
		// If no prefab is found for the chosen name, the default body code is tried instead.
		if (null == prefabBody)
		{
			_equipCode = _knightPlayer.GetDefBodyCode(0);
			resName = Singleton<AssetManager>.Instance.EquipList.FindCode(_equipCode)._resName;
			prefabBody = Resources.Load("CharacterBody/" + resName) as GameObject;
		}
		
		// 기존 파츠가 있다면 먼저 분리
		if(_knightPlayer.body != null)
		{
			// Destroying the body destroys its whole hierarchy. Each attached part is therefore
			// unparented first so it survives, then it is reattached to the new body below.
			if (_knightPlayer.face != null)
			{
				_knightPlayer.face.parent = null;
			}
			if (_knightPlayer.hair != null)
			{
				_knightPlayer.hair.parent = null;
			}
			if (_knightPlayer.glass != null)
			{
				_knightPlayer.glass.parent = null;
			}
			if (_knightPlayer.wing != null)
			{
				_knightPlayer.wing.parent = null;
			}
			Destroy(_knightPlayer.body.gameObject);
		}
		// 몸 인스턴스 생성하고
		Transform instanceTransformBody = Instantiate(prefabBody.transform, Vector3.zero, Quaternion.identity) as Transform;
		// Every new body gets a Cha_Animator_Receiver component.
		instanceTransformBody.gameObject.AddComponent<Cha_Animator_Receiver>();
		
		
		// 몸 파츠를 최상위 플레이어 UI에 설정해준다.
		_knightPlayer.SetBody(instanceTransformBody); // body 할당한다.
		
		// 몸을 다 갈아 끼운상태에서 머리 달아주고
		FindDummyHair(_knightPlayer.hair, instanceTransformBody);
		// 표정 달아주고
		FindDummyHair(_knightPlayer.face, instanceTransformBody);
		// 유등 파츠 달아주고
		FindDummyHair(_knightPlayer.glass, instanceTransformBody);
		// 날개 달아주고
		FindDummyWing(_knightPlayer.wing, instanceTransformBody);
		
		return true;
	}
    // 머리 //
    private bool SetHair(KnightPlayer _knightPlayer, int _equipCode)
    {
		string resName = string.Empty;
		// A positive equipCode1 overrides the requested code. If no asset exists for the code, the
		// method returns false and leaves the current hair untouched.
		if(_knightPlayer.equipCode1 <= 0)
		{
			if(_equipCode < 0){
				_equipCode = _knightPlayer.GetHairCode();
			}
			AssetEquipData asset = Singleton<AssetManager>.Instance.EquipList.FindCode(_equipCode);
			if (asset == null)
				return false;
			
			resName = asset._resName;
		}
		else
		{
			resName = Singleton<AssetManager>.Instance.EquipList.FindCode(_knightPlayer.equipCode1)._resName;
		}
		GameObject prefabHead = Resources.Load("CharacterHead/" + resName) as GameObject;
		
		// If the prefab is missing, the default hair code is tried instead.
		if (null == prefabHead)
		{
			_equipCode = _knightPlayer.GetDefHairCode(0);
			resName = Singleton<AssetManager>.Instance.EquipList.FindCode(_equipCode)._resName;
			prefabHead = Resources.Load("CharacterHead/" + resName) as GameObject;
		}
		// The old hair is destroyed before the replacement is attached to the head dummy. This
		// needs _knightPlayer.body to exist already.
		if (_knightPlayer.hair != null)
		{
			Destroy(_knightPlayer.hair.gameObject);
		}
		// 머리 인스턴스 생성하고
		// 머리에 달아주기
		Transform instanceTransformHead = Instantiate(prefabHead.transform, Vector3.zero, Quaternion.identity) as Transform;
		// set part
		// 머리 파츠를 최상위 플레이어 UI에 설정해준다.
		_knightPlayer.SetHair(instanceTransformHead);
		// 몸에 머리를 달아준다.
		FindDummyHair(instanceTransformHead, _knightPlayer.body);
        return true;
    }
    // 표정 //
    private bool SetFace(KnightPlayer _knightPlayer)
    {
        // The face prefab is chosen by job name. If it is missing, an error is logged and
        // face_Knight is used. The method returns false only when both prefabs are missing.
        string resName = "face_" + _knightPlayer.GetJobName();
        GameObject prefabFace = Resources.Load("CharacterFace/" + resName) as GameObject;
		if (null == prefabFace)
		{
			Debug.LogError("SetFace Load Error! name: " + resName);
			prefabFace = Resources.Load("CharacterFace/face_Knight") as GameObject;
			if (null == prefabFace) return false;
		}
        // 표정 인스턴스 생성하고
        Transform instanceTransformFace = Instantiate(prefabFace.transform, Vector3.zero, Quaternion.identity) as Transform;
        // set part
        // 표정 파츠를 최상위 플레이어 UI에 설정해준다.
        _knightPlayer.SetFace(instanceTransformFace);
        // 몸에 표정을 달아준다.
        FindDummyHair(instanceTransformFace, _knightPlayer.body);
        return true;
    }
    // 멋안경 //
    private bool SetGlass(KnightPlayer _knightPlayer, int _equipCode)
    {
		GameObject prefabGlass = null;
		Transform instanceTransformGlass = null;
		string resName = string.Empty;
		// A positive equipCode3 overrides the requested code. When no asset is found, resName
		// stays empty, which means "no glass": the current glass is destroyed and null is stored.
		if(_knightPlayer.equipCode3 <= 0)
		{
			if(_equipCode < 0){
				_equipCode = _knightPlayer.GetEtcCode();
			}
			AssetEquipData asset = Singleton<AssetManager>.Instance.EquipList.FindCode(_equipCode);
			if (asset != null)
			{
				resName = asset._resName;
			}
		}
		else
		{
			resName = Singleton<AssetManager>.Instance.EquipList.FindCode(_knightPlayer.equipCode3)._resName;
		}
		
		if(string.Empty != resName)
		{
			prefabGlass = Resources.Load("CharacterGlass/" + resName) as GameObject;
			// A failed load returns before anything is destroyed, so the existing glass stays
			// attached.
			if (null == prefabGlass)
			{
				Debug.Log ("SetFace Load Error! name: " + resName);
				return false;
			}
		}
		// 안경 인스턴스 생성하고
		if (_knightPlayer.glass != null) Destroy(_knightPlayer.glass.gameObject);
		if(prefabGlass != null)
		{
			instanceTransformGlass = Instantiate(prefabGlass.transform, Vector3.zero, Quaternion.identity) as Transform;
			// 몸에 안경을 달아준다.
			FindDummyHair(instanceTransformGlass, _knightPlayer.body);
		}
		_knightPlayer.SetGlass(instanceTransformGlass);

        return true;
    }
    // 날개 //
    private bool SetWing(KnightPlayer _knightPlayer, int _equipCode)
    {
		GameObject prefabWing = null;
		Transform instanceTransformWing = null;
		// A code of zero or less means "no wing": any current wing is destroyed and null is
		// stored. An unknown code or a failed load returns false and keeps the current wing.
		if(_equipCode > 0)
		{
			AssetEquipData _equip = Singleton<AssetManager>.Instance.EquipList.FindCode(_equipCode);
			if (_equip == null)
				return false;
			
			prefabWing = Resources.Load("CharacterWing/" + _equip._resName) as GameObject;
			if (null == prefabWing)
			{
				Debug.Log ("SetWing Load Error! name: " + _equip._resName);
				return false;
			}
		}
		// 날개 인스턴스 생성하고
		if (_knightPlayer.wing != null) Destroy(_knightPlayer.wing.gameObject);
		if (prefabWing != null)
		{
			instanceTransformWing = Instantiate(prefabWing.transform, Vector3.zero, Quaternion.identity) as Transform;
			// The wing's "wing" animation plays at half speed.
			instanceTransformWing.animation["wing"].speed = .5f;
			// 몸에 날개를 달아준다.
			FindDummyWing(instanceTransformWing, _knightPlayer.body);
		}
		_knightPlayer.SetWing(instanceTransformWing);

        return true;
    }

	/// <summary>
	/// These bone lookups are relative to the body transform and return null when the path does not
	/// exist in its hierarchy.
	/// </summary>
	public Transform GetTransformSpine(Transform in_body)
	{
		return in_body.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/d_spine");
	}

	public Transform GetTransformHandL(Transform in_body)
	{
		return in_body.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand/d_sheild");
	}

	public Transform GetTransformHandR(Transform in_body)
	{
		return in_body.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/d_weapon");
	}

	public Transform GetTransformHair(Transform in_body)
	{
		return in_body.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 Head/d_head");
	}

    /// <summary>
    /// Used for hair, face and glass. It parents the part to the d_head dummy with zero local
    /// rotation and the testPos offset (0, 0.02, -0.1). A null part is ignored.
    /// </summary>
    private void FindDummyHair(Transform _trans, Transform _body)
    {
        if (null != _trans)
        {
            _trans.parent = _body.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 Head/d_head");
            _trans.localRotation = Quaternion.identity;
            _trans.localPosition = testPos;
        }
    }

    /// <summary>
    /// The wing hangs from the Spine1 bone at the origin, rotated by Euler angles (-90, 90, 0).
    /// </summary>
    private void FindDummyWing(Transform _trans, Transform _body)
    {
        if (null != _trans)
        {
            _trans.parent = _body.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1");
            _trans.localRotation = Quaternion.Euler(-90f, 90f, 0f);
            _trans.localPosition = Vector3.zero;
        }
    }
    /// <summary>
    /// 스테이지 처리를 위한 직업 데이터 설정
    /// </summary>
    public bool SetStageCharacterJobData(KnightPlayer player, ref stageCharacter refData)
    {
        // Fills refData from the knight's asset data and ability values. The caller must set
        // refData._isEnemy beforehand, because only non-enemies get the stage buff rate.
        if (player == null)
        {
            return false;
        }
        refData._bulletKind = (int)player.assetData._bulletKind;
        refData._firePosZ = player.assetData._firePos_Z;
        refData._centerFire = player.assetData._fireCenter > 0f ? true : false;
        refData._exPower = (float)player.CalculateExSkillPow();
        refData._ultimatePower = player.assetData._ultimateSkillPow;
		float appBuffRate = 1f;
		if(!refData._isEnemy) 
		{
			appBuffRate = Singleton<StageManager>.Instance.GetBuffAmount_Rate(player.assetData._attribute);
		}
		// Example: an attack power of 1000 with a buff rate of 1.2 gives 1200. Any fractional part
		// is truncated.
		refData._atkPower = (int)((float)player.CalculateAttackPower() * appBuffRate);
		// An ability value of 25 becomes a multiplier of 1.25.
		refData._powerBoost_freeStyle = player.GetAbilityValue(eAbilityType.freeStyle) * 0.01f + 1f;
		refData._powerBoost_normal = player.GetAbilityValue(eAbilityType.boss_killer) * 0.01f + 1f;
        // The ability value is truncated before scaling. For example, 3.7 becomes 3, and 3 × 10 +
        // 1 gives 31. A critical damage ability of 15 gives 35.
        refData._criticalRate = (int)player.GetAbilityValue(eAbilityType.critical_rate) * 10 + 1;
        refData._criticalPower = (int)player.GetAbilityValue(eAbilityType.critical_damage) + 20;
		// A null parent places the weapons on the spine, so the body must already exist.
		SetWeapon(player, null);
        return true;
    }

	public void SetWeapon(KnightPlayer _knightPlayer, Transform _parent)
	{
		// A hand whose weapon name is empty is skipped. Identical left and right names count as
		// dual wield. Each hand's previous weapon is destroyed before its replacement is created.
		string weaponNameR = _knightPlayer.assetData._weaponName_R;
		string weaponNameL = _knightPlayer.assetData._weaponName_L;
		int weaponGrade = _knightPlayer.GetWeaponGrade();
		bool duelWield = _knightPlayer.assetData._weaponName_L == _knightPlayer.assetData._weaponName_R ? true : false;
		Transform spine = GetTransformSpine(_knightPlayer.body);
		if(_parent == null) _parent = spine;

		if(weaponNameR != string.Empty)
		{
			if (_knightPlayer.weapon_R != null) Destroy(_knightPlayer.weapon_R.gameObject);
			_knightPlayer.weapon_R = CreatWeapon(weaponNameR, weaponGrade, true);
			// A parent other than the spine sends the weapon to ShowWeaponOnly's display layout,
			// without sliding.
			if(_parent == spine) WeponLinkSpine(_knightPlayer.weapon_R, _parent, true, duelWield);
			else ShowWeaponOnly(_knightPlayer, _parent, true, false);
		}	

		if(weaponNameL != string.Empty)
		{
			if (_knightPlayer.weapon_L != null) Destroy(_knightPlayer.weapon_L.gameObject);
			_knightPlayer.weapon_L = CreatWeapon(weaponNameL, weaponGrade, false);
			if(_parent == spine) WeponLinkSpine(_knightPlayer.weapon_L, _parent, false, duelWield);
			else ShowWeaponOnly(_knightPlayer, _parent, true, false);
		}
	}

	/// <summary>
	/// Puts a weapon on the back. Right: 40° tilt at (0.2, 0.2, -cz) when single, or (0.2, 0.6,
	/// -cz) when dual wielding. Left: 140° tilt at (0.2, -0.2, cz) when single, or (0, 0.6, cz)
	/// when dual wielding. Here cz is the mesh bounds centre z. The left weapon is mirrored with a
	/// y scale of -1.
	/// </summary>
	private void WeponLinkSpine(Transform _weapon, Transform _spine, bool _isRight, bool _duel)
	{
		float defMovePos = 0f;
		float moveAdd = 0f;
		if(_duel == true){
			defMovePos = 0f;
			moveAdd = .6f;
		}
		else{
			defMovePos = .2f;
			moveAdd = 0f;
		}
		_weapon.parent = _spine;
		if(_isRight == true)
		{
			_weapon.localRotation = Quaternion.Euler(40f, 0f, 0f);
			Bounds bound = _weapon.GetComponent<MeshFilter>().mesh.bounds;
			_weapon.localPosition = new Vector3(0.2f, defMovePos + moveAdd, -bound.center.z);
		}
		else
		{
			_weapon.localRotation = Quaternion.Euler(140f, 0f, 0f);
			Bounds bound = _weapon.GetComponent<MeshFilter>().mesh.bounds;
			_weapon.localPosition = new Vector3(defMovePos, -defMovePos + moveAdd, bound.center.z);
			_weapon.localScale = new Vector3(1, -1, 1);
		}
	}
	/// <summary>
	/// Example: the name "sword" with grade 3 loads "Weapon/wp_sword3" and names the instance
	/// "wp_sword3_R". The instance spawns at z -12 until it is reparented.
	/// </summary>
	private Transform CreatWeapon(string _weaponName, int _weaponGrade, bool _isRight)
	{
		GameObject prefab = Resources.Load("Weapon/wp_" + _weaponName + _weaponGrade.ToString()) as GameObject;
		Transform instance = Instantiate(prefab.transform, (Vector3.forward * -12), Quaternion.identity) as Transform;
		string lOrR = _isRight == true ? "_R" : "_L";
		instance.name = "wp_" + _weaponName + _weaponGrade.ToString() + lOrR;
		return instance;
	}
	/// <summary>
	/// Shared stop flag: running MoveTarget coroutines end once ShowWeaponOnly sets it false.
	/// </summary>
	bool weaponMove;
	/// <summary>
	/// When _on is true, a lone right weapon is turned 90° about y, and a pair is laid side by side
	/// at x ±0.6. Each weapon is centred by its mesh bounds. _moveOn slides the weapons there at 30
	/// units per second; otherwise they snap into place. When _on is false, the weapons return to
	/// the spine.
	/// </summary>
	public void ShowWeaponOnly(KnightPlayer _knightPlayer, Transform _parent, bool _on, bool _moveOn)
	{
		bool duelWield = _knightPlayer.assetData._weaponName_L == _knightPlayer.assetData._weaponName_R ? true : false;
		Transform body = _knightPlayer.body;
		Transform spine = GetTransformSpine(body);
		weaponMove = _on;
		if(_on)
		{
			if(_knightPlayer.weapon_L == null)
			{
				_knightPlayer.weapon_R.parent = _parent;
				_knightPlayer.weapon_R.localRotation = Quaternion.Euler(0f, 90f, 0);
				Bounds bound_R = _knightPlayer.weapon_R.GetComponent<MeshFilter>().mesh.bounds;
				// The offset swaps x and z to match the 90° turn. For example, a centre of (1, 2,
				// 3) gives (-3, -2, -1).
				Vector3 _moveNum = -new Vector3(bound_R.center.z, bound_R.center.y, bound_R.center.x);
				_knightPlayer.weapon_R.localScale = Vector3.one;
				if(_moveOn == true){
					StartCoroutine(MoveTarget(_knightPlayer.weapon_R, _moveNum, 30));
				}
				else {
					_knightPlayer.weapon_R.localPosition = _moveNum;
				}
			}
			else
			{
				_knightPlayer.weapon_R.parent = _parent;
				_knightPlayer.weapon_R.localRotation = Quaternion.identity;
				Bounds bound_R = _knightPlayer.weapon_R.GetComponent<MeshFilter>().mesh.bounds;
				// Example: a bounds centre of (0, 0.5, 0) gives (0.6, -0.5, 0).
				Vector3 _moveNum_R = (Vector3.right * .6f) - bound_R.center;
				_knightPlayer.weapon_R.localScale = Vector3.one;

				_knightPlayer.weapon_L.parent = _parent;
				_knightPlayer.weapon_L.localRotation = Quaternion.identity;
				Bounds bound_L = _knightPlayer.weapon_L.GetComponent<MeshFilter>().mesh.bounds;
				Vector3 _moveNum_L = (Vector3.right * -.6f) - bound_L.center;
				_knightPlayer.weapon_L.localScale = Vector3.one;
				if(_moveOn == true){
					StartCoroutine(MoveTarget(_knightPlayer.weapon_R, _moveNum_R, 30));
					StartCoroutine(MoveTarget(_knightPlayer.weapon_L, _moveNum_L, 30));
				}
				else{
					_knightPlayer.weapon_R.localPosition = _moveNum_R;
					_knightPlayer.weapon_L.localPosition = _moveNum_L;
				}
			}
		}
		else
		{
			if (_knightPlayer.weapon_R != null)	WeponLinkSpine(_knightPlayer.weapon_R, spine, true, duelWield);
			if (_knightPlayer.weapon_L != null)	WeponLinkSpine(_knightPlayer.weapon_L, spine, false, duelWield);
		}

	}

	IEnumerator MoveTarget(Transform _obj, Vector3 _targetPos, int _speed)
	{
		if(_obj != null){
			// Vector3.MoveTowards lands exactly on the target, so the equality test ends the loop.
			while(_obj.localPosition != _targetPos)
			{
				if(weaponMove == false) break;
				_obj.localPosition = Vector3.MoveTowards(_obj.localPosition, _targetPos, Time.deltaTime * _speed);
				yield return null;
			}
		}
	}

	/// <summary>
	/// When _handOn is true, weapons snap to the d_weapon and d_sheild hand dummies with identity
	/// local transforms. Resetting the scale undoes the spine mirror on the left weapon. When
	/// _handOn is false, the weapons go back to the spine.
	/// </summary>
	public void EquipOn(KnightPlayer _knightPlayer, bool _handOn)
	{
		Transform body = _knightPlayer.body;
		Transform spine = GetTransformSpine(body);
		Transform handL = GetTransformHandL(body);
		Transform handR = GetTransformHandR(body);
		bool duelWield = _knightPlayer.assetData._weaponName_L == _knightPlayer.assetData._weaponName_R ? true : false;
		if(_handOn)
		{
			if(_knightPlayer.weapon_R != null)
			{
				_knightPlayer.weapon_R.parent = handR;
				_knightPlayer.weapon_R.localRotation = Quaternion.identity;
				_knightPlayer.weapon_R.localPosition = Vector3.zero;
				_knightPlayer.weapon_R.localScale = Vector3.one;
			}
			if(_knightPlayer.weapon_L != null)
			{
				_knightPlayer.weapon_L.parent = handL;
				_knightPlayer.weapon_L.localRotation = Quaternion.identity;
				_knightPlayer.weapon_L.localPosition = Vector3.zero;
				_knightPlayer.weapon_L.localScale = Vector3.one;
			}
		}
		else
		{
			if (_knightPlayer.weapon_R != null)	WeponLinkSpine(_knightPlayer.weapon_R, spine, true, duelWield);
			if (_knightPlayer.weapon_L != null)	WeponLinkSpine(_knightPlayer.weapon_L, spine, false, duelWield);
		}
		
	}
}
