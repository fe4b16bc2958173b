namespace GameAsset
{
    //-------------------------------------------------------------------------------
    // 설명_ : 개척지 종류에 대한 자료구조 정의
    //-------------------------------------------------------------------------------
    public class AssetBuildData
    {
        //-------------------------------------------------------------------------------
        // 설명_ : 개척지 데이터 구조
        //-------------------------------------------------------------------------------
        /// <summary>
        /// 인덱스
        /// </summary>
        public int ID;
        /// <summary>
        /// 유니크 코드.[타입코드(5)][번호(3)]
        /// </summary>
        public int _code;
        /// <summary>
        /// 기본 인덱스
        /// </summary>
        public short _index;
        /// <summary>
        /// 개척지 종류
        /// </summary>
        public int _buildType;
        /// <summary>
        /// 연결되는 활동
        /// </summary>
        public short _knightAction;
        /// <summary>
        /// 업그레이드 요금
        /// </summary>
        public int _upgradeCost;

        /// <summary>
        /// [리소스] 건물 오브젝트 이름
        /// </summary>
        public string _objName;
        /// <summary>
        /// [리소스] 건물 앞에 표시될 애니메이션 오브젝트 포인트
        /// </summary>
        public string _pointName;
        /// <summary>
        /// [리소스] 건물 아이콘
        /// </summary>
        public string _spriteName;
        /// <summary>
        /// [리소스] 작업에 필요한 도구
        /// </summary>
        public string _toolName;
        public int _requireEnergy;

        //-------------------------------------------------------------------------------
        // 설명_ : 생성자
        //-------------------------------------------------------------------------------
        public AssetBuildData()
        {
            ID = 0;
            _code = 0;
            _index = 0;

            _buildType = 0;
            _knightAction = 0;
            _upgradeCost = 0;
            _objName = string.Empty;
            _pointName = string.Empty;
            _spriteName = string.Empty;
            _toolName = string.Empty;
            _requireEnergy = 0;
        }

        //-------------------------------------------------------------------------------
        // 설명_ : 생성자
        //-------------------------------------------------------------------------------
        public AssetBuildData(int ID, int _code, short _index, int _buildType, short _knightAction, int _upgradeCost, string _objName, string _pointName, string _spriteName, string _toolName, int _requireEnergy)
        {
            this.ID = ID;
            this._code = _code;
            this._index = _index;

            this._buildType = _buildType;
            this._knightAction = _knightAction;
            this._upgradeCost = _upgradeCost;
            this._objName = _objName;
            this._pointName = _pointName;
            this._spriteName = _spriteName;
            this._toolName = _toolName;
            this._requireEnergy = _requireEnergy;
        }

        //-------------------------------------------------------------------------------
        // 설명_ : 소멸자
        //-------------------------------------------------------------------------------
        ~AssetBuildData()
        {
        }
    }
}
