/*
 * Holds one stage character's state as public fields with no methods: the knight, its animator and
 * its body, hand, weapon and effect transforms, plus combat stats and flags. Most numeric stats
 * and flags use the ObscuredTypes wrappers from CodeStage AntiCheat, which keep the value encoded
 * in memory while reading and writing like plain int, float, bool and short.
 */
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

using TalvoLio;
using EvvafenStd;
//========================
// 스테이지 캐릭터 정의
//========================
public class stageCharacter
{
    public TalvoLio.KnightPlayer _knightPlayer;

    public ObscuredBool _life;
    public ObscuredBool _isEnemy;
    public short _job;
    public int _index;
    public ObscuredInt _weaponLevel;
    public Animator _anim;
    public Transform _body;
    public Transform _d_hand_R;
    public Transform _d_hand_L;
    public Transform _d_spine;
    public Transform _face;
    public ObscuredInt _atkPower;
    public ObscuredBool _additionalAtk;
    public ObscuredInt _criticalRate;
    public ObscuredInt _criticalPower;
    public ObscuredInt _shootCount;
    public ObscuredFloat _exPower;
    public ObscuredFloat _ultimatePower;
    public bool _attackStop;
    public ObscuredShort _shootMode;
    public Transform _weaponR;
    public Transform _weaponL;
    public ObscuredInt _bulletKind;
    public float _delay_yell;
    public Transform _bulletEx;
    public Transform _childCollider;
    public Transform _extraEf;
    public Transform _shootEf;
    /// <summary>
    /// Sized for two fire points, so valid indexes are 0 and 1.
    /// </summary>
    public Transform[] _d_fire = new Transform[2];
    public bool _centerFire;
    public float _firePosZ;
    public Transform _ef_gather;
    public Transform _pt_burst;
    /// <summary>
    /// Sized for three skill slots.
    /// </summary>
    public short[] _skill = new short[3];
    public short _drawWeapon;
    public short _sideRange;
    public bool _onTimeSkillUse;
    public float _lookWeight;
    public float _curLookWeight;
    public float _delay_move;
    public Vector3 _chaTargetPos;
    public ObscuredBool _behit;
    public ObscuredBool _exAttack;
    /// <summary>
    /// Sized for six bullet transforms.
    /// </summary>
    public Transform[] _bulletTrans = new Transform[6];
    public bulletStat _extraBulletStat;
    // 필살기 준비 상태
    public ObscuredBool _ultimateSkillReady;
    public ObscuredBool _ultimateSkillOn;
    public ObscuredBool _superArmor;

    public ObscuredBool _dodgeAttack;

    public ObscuredBool _rideOn;
    public Transform _shadow;

    //총알 종류 번호
    public ObscuredInt _curBulletIndex;

    // 실드카운트
    public ObscuredInt _shieldCount;

    public bool _fixPos;

    public ObscuredBool _evadeCool;

    public ObscuredBool _autoMove;

    public ObscuredBool _ready;
    public AudioSource _audio;

    /// <summary>
    /// Starts at 0.
    /// </summary>
    public ObscuredFloat _weaponMasterPower = (ObscuredFloat)0.0f;

    //============================================
    //각 레벨별 파워 증가량 (유물레벨 업에 의해 증가한 양임)
    //============================================
    public ObscuredFloat _powerBoost_rage = (ObscuredFloat)1.0f;
    /// <summary>
    /// Like _powerBoost_rage, these start at 1.0.
    /// </summary>
    public ObscuredFloat _powerBoost_normal = (ObscuredFloat)1.0f;
    public ObscuredFloat _powerBoost_freeStyle = (ObscuredFloat)1.0f;

    /// <summary>
    /// Starts false.
    /// </summary>
    public ObscuredBool _afterDamage = (ObscuredBool)false;
}
