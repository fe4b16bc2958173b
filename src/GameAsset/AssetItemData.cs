namespace GameAsset
{

    public class AssetItemData
    {
        /// <summary>
        /// 아이템 ID
        /// </summary>
        public int ID;

        /// <summary>
        /// 설정된 아이템 코드
        /// </summary>
        public int _code;

        /// <summary>
        /// 인덱스
        /// </summary>
        public short _index;

        /// <summary>
        /// 타입
        /// </summary>
        public short _type;

        /// <summary>
        /// 등급
        /// </summary>
        public short _grade;

        /// <summary>
        /// 라이프 타입
        /// </summary>
        public short _lifeType;

        /// <summary>
        /// 스프라이트명
        /// </summary>
        public string _sprName;

        /// <summary>
        /// 판매금액
        /// </summary>
        public int _sellGold;

        /// <summary>
        /// 캐쉬
        /// </summary>
        public int _cash;

        /// <summary>
        /// 최대치
        /// </summary>
        public short _max;

        /// <summary>
        /// 포인트
        /// </summary>
        public short _point;

        /// <summary>
        /// 드랍률
        /// </summary>
        public int _dropRate;

        /// <summary>
        /// 조합 가능 인덱스
        /// </summary>
        public int _combine;

        public AssetItemData()
        {
            this.ID = 0;
            this._code = 0;
            this._index = 0;
            this._type = 0;
            this._grade = 0;
            this._lifeType = 0;
            this._sprName = string.Empty;
            this._sellGold = 0;
            this._cash = 0;
            this._max = 0;
            this._point = 0;
            this._dropRate = 0;
            this._combine = 0;
		}

       public AssetItemData(int ID, int _code, short _index, short _type, short _grade, short _lifeType, string _sprName, int _sellGold, int _cash, short _max, short _point, int _dropRate, int _combine)
       {
            this.ID = ID;
            this._code = _code;
            this._index = _index;
            this._type = _type;
            this._grade = _grade;
            this._lifeType = _lifeType;
            this._sprName = _sprName;
            this._sellGold = _sellGold;
            this._cash = _cash;
            this._max = _max;
            this._point = _point;
            this._dropRate = _dropRate;
            this._combine = _combine;
        }

        ~AssetItemData()
        {
        }
    };

}
