namespace GameAsset
{

    public class AssetKnightData
    {
        /// <summary>
        /// Knight ID
        /// </summary>
        public int ID;

        /// <summary>
        /// 코드
        /// </summary>
        public int _code;

        /// <summary>
        /// 인덱스
        /// </summary>
        public short _index;

        /// <summary>
        /// 리소스 명
        /// </summary>
        public string _resName;

        /// <summary>
        /// 직업
        /// </summary>
        public short _job;

        /// <summary>
        /// 성별
        /// </summary>
        public short _sex;

        /// <summary>
        /// 총알 종류 코드
        /// </summary>
        public int _bulletKind;

        /// <summary>
        /// 근접무기 타입
        /// </summary>
        public int _swingIndex;

        /// <summary>
        /// 오른손 무기 리소스 명
        /// </summary>
        public string _weaponName_R;

        /// <summary>
        /// 왼손 무기 리소스 명
        /// </summary>
        public string _weaponName_L;

        public float _fireCenter;

        /// <summary>
        /// 원거리 투사체 생성 Z 위치
        /// </summary>
        public float _firePos_Z;

        /// <summary>
        /// 최대 체력
        /// </summary>
        public short _maxhp;

        /// <summary>
        /// 공격력
        /// </summary>
        public short _attackPow;

        /// <summary>
        /// 방어력
        /// </summary>
        public short _defence;

        /// <summary>
        /// 일반 스킬 배율
        /// </summary>
        public float _exSkillPow;

        /// <summary>
        /// 궁극 스킬 배율
        /// </summary>
        public float _ultimateSkillPow;

        /// <summary>
        /// 공격 속도
        /// </summary>
        public float _attackRate;

        /// <summary>
        /// 일반 스킬 강화도
        /// </summary>
        public float _exSkillUpgrade;

        /// <summary>
        /// 어빌리티 레벨
        /// </summary>
        public int _abilCode;

        /// <summary>
        /// 기사 캐쉬 구매 비용
        /// </summary>
        public int _buyCashCost;

        /// <summary>
        /// 기사 골드 구매 비용
        /// </summary>
        public int _buyGoldCost;

        /// <summary>
        /// 기사 구매 조건 종류
        /// </summary>
        public int _unLockType;

        /// <summary>
        /// 기사 구매 조건 값
        /// </summary>
        public int _unLockValue;

        /// <summary>
        /// 속성
        /// </summary>
        public int _attribute;

        /// <summary>
        /// 기사 상태
        /// </summary>
        public int _status;

        public AssetKnightData()
        {
            this.ID = 0;
            this._code = 0;
            this._index = 0;
            this._resName = string.Empty;
            this._job = 0;
            this._sex = 0;
            this._bulletKind = 0;
            this._swingIndex = 0;
            this._weaponName_R = string.Empty;
            this._weaponName_L = string.Empty;
            this._fireCenter = 0;
            this._firePos_Z = 0;
            this._maxhp = 0;
            this._attackPow = 0;
            this._defence = 0;
            this._exSkillPow = 0;
            this._ultimateSkillPow = 0;
            this._attackRate = 0;
            this._exSkillUpgrade = 0;
            this._abilCode = 0;
            this._buyCashCost = 0;
            this._buyGoldCost = 0;
            this._unLockType = 0;
            this._unLockValue = 0;
            this._attribute = 0;
            this._status = 0;
        }

       public AssetKnightData(int ID, int _code, short _index, string _resName, short _job, short _sex, int _bulletKind, int _swingIndex, string _weaponName_R, string _weaponName_L, float _fireCenter, float _firePos_Z, short _maxhp, short _attackPow, short _defence, float _exSkillPow, float _ultimateSkillPow, float _attackRate, float _exSkillUpgrade, int _abilCode, int _buyCashCost, int _buyGoldCost, int _unLockType, int _unLockValue, int _attribute, int _status)
       {
            this.ID = ID;
            this._code = _code;
            this._index = _index;
            this._resName = _resName;
            this._job = _job;
            this._sex = _sex;
            this._bulletKind = _bulletKind;
            this._swingIndex = _swingIndex;
            this._weaponName_R = _weaponName_R;
            this._weaponName_L = _weaponName_L;
            this._fireCenter = _fireCenter;
            this._firePos_Z = _firePos_Z;
            this._maxhp = _maxhp;
            this._attackPow = _attackPow;
            this._defence = _defence;
            this._exSkillPow = _exSkillPow;
            this._ultimateSkillPow = _ultimateSkillPow;
            this._attackRate = _attackRate;
            this._exSkillUpgrade = _exSkillUpgrade;
            this._abilCode = _abilCode;
            this._buyCashCost = _buyCashCost;
            this._buyGoldCost = _buyGoldCost;
            this._unLockType = _unLockType;
            this._unLockValue = _unLockValue;
            this._attribute = _attribute;
            this._status = _status;
        }

        ~AssetKnightData()
        {
        }
    };

}
