namespace GameAsset
{
    public class AssetKnightWeapon
    {
        /// <summary>
        /// 보패 데이터 ID
        /// </summary>
        public int ID;

        /// <summary>
        /// 지정된 보패 코드
        /// </summary>
        public int _code;

        /// <summary>
        /// 인덱스
        /// </summary>
        public short _index;

        /// <summary>
        /// 장비 종류
        /// </summary>
        public int _equipType;

        /// <summary>
        /// 장비 레벨
        /// </summary>
        public int _level;

        /// <summary>
        /// 장비 등급
        /// </summary>
        public int _equipGrade;

        public int _levelIndex;

        /// <summary>
        /// 업그레이드 재료 아이템 1 코드
        /// </summary>
        public int _needItemCode1;

        /// <summary>
        /// 업그레이드 재료 아이템 1 개수
        /// </summary>
        public int _needItemCount1;

        /// <summary>
        /// 업그레이드 재료 아이템 2 코드
        /// </summary>
        public int _needItemCode2;

        /// <summary>
        /// 업그레이드 재료 아이템 2 개수
        /// </summary>
        public int _needItemCount2;

        /// <summary>
        /// 업그레이드 재료 아이템 3 코드
        /// </summary>
        public int _needItemCode3;

        /// <summary>
        /// 업그레이드 재료 아이템 3 개수
        /// </summary>
        public int _needItemCount3;

        /// <summary>
        /// 업그레이드 재료 아이템 4 코드
        /// </summary>
        public int _needItemCode4;

        /// <summary>
        /// 업그레이드 재료 아이템 4 개수
        /// </summary>
        public int _needItemCount4;

        /// <summary>
        /// 공격력
        /// </summary>
        public int _attackPoint;

        public AssetKnightWeapon()
        {
            this.ID = 0;
            this._code = 0;
            this._index = 0;
            this._equipType = 0;
            this._level = 0;
            this._equipGrade = 0;
            this._levelIndex = 0;
            this._needItemCode1 = 0;
            this._needItemCount1 = 0;
            this._needItemCode2 = 0;
            this._needItemCount2 = 0;
            this._needItemCode3 = 0;
            this._needItemCount3 = 0;
            this._needItemCode4 = 0;
            this._needItemCount4 = 0;
            this._attackPoint = 0;
        }

       public AssetKnightWeapon(int ID, int _code, short _index, int _equipType, int _level, int _equipGrade, int _levelIndex, int _needItemCode1, int _needItemCount1, int _needItemCode2, int _needItemCount2, int _needItemCode3, int _needItemCount3, int _needItemCode4, int _needItemCount4, int _attackPoint)
       {
            this.ID = ID;
            this._code = _code;
            this._index = _index;
            this._equipType = _equipType;
            this._level = _level;
            this._equipGrade = _equipGrade;
            this._levelIndex = _levelIndex;
            this._needItemCode1 = _needItemCode1;
            this._needItemCount1 = _needItemCount1;
            this._needItemCode2 = _needItemCode2;
            this._needItemCount2 = _needItemCount2;
            this._needItemCode3 = _needItemCode3;
            this._needItemCount3 = _needItemCount3;
            this._needItemCode4 = _needItemCode4;
            this._needItemCount4 = _needItemCount4;
            this._attackPoint = _attackPoint;
        }

        ~AssetKnightWeapon()
        {
        }
    };
}
