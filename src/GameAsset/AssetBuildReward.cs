namespace GameAsset
{
    //-------------------------------------------------------------------------------
    // 설명_ : 건설 보상에 대한 자료구조 정의
    //-------------------------------------------------------------------------------
    public class AssetBuildReward
    {
        //-------------------------------------------------------------------------------
        // 설명_ : 건설 보상 데이터 구조
        //-------------------------------------------------------------------------------
        /// <summary>
        /// 인덱스
        /// </summary>
        public int ID;
        /// <summary>
        /// 기본 인덱스
        /// </summary>
        public short _index;
        /// <summary>
        /// 유니크 코드.[타입코드(5)][번호(3)]
        /// </summary>
        public int _code;
        /// <summary>
        /// 연결되는 빌드타입 코드
        /// </summary>
        public int _buildCode;
        /// <summary>
        /// 보상 등급 (1~7) eRewardGrade_Common ~ eRewardGrade_Legend
        /// </summary>
        public short _rewardLevel;
        /// <summary>
        /// 보상 히도 확률 : % 단위
        /// </summary>
        public int _probability;

        /// <summary>
        /// 보상 타입 (없음, 재화류(베지), 실버, 캐쉬, 아이템, 장비(텍스트:추후삭제))
        /// </summary>
        public short _rewardType;
        /// <summary>
        /// 아이템&장비 일 경우 코드 번호 (재화일 경우 무시)
        /// </summary>
        public int _rewardItemCode;
        /// <summary>
        /// 아이템&장비 일 경우 갯수 (재화일 경우 갯수)
        /// </summary>
        public int _rewardItemCount;

        public int _subType;
        //-------------------------------------------------------------------------------
        // 설명_ : 생성자
        //-------------------------------------------------------------------------------
        public AssetBuildReward()
        {
            ID = 0;
            _index = 0;
            _code = 0;
            _buildCode = 0;

            _rewardLevel = 0;
            _probability = 0;
            _rewardType = 0;
            _rewardItemCode = 0;
            _rewardItemCount = 0;
            _subType = 0;
        }

        //-------------------------------------------------------------------------------
        // 설명_ : 생성자
        //-------------------------------------------------------------------------------
        public AssetBuildReward(int ID, short _index, int _code, int _buildCode, short _rewardLevel, int _probability, short _rewardType, int _rewardItemCode, int _rewardItemCount, int _subType)
        {
            this.ID = ID;
            this._index = _index;
            this._code = _code;
            this._buildCode = _buildCode;

            this._rewardLevel = _rewardLevel;
            this._probability = _probability;
            this._rewardType = _rewardType;
            this._rewardItemCode = _rewardItemCode;
            this._rewardItemCount = _rewardItemCount;
            this._subType = _subType;
        }

        //-------------------------------------------------------------------------------
        // 설명_ : 소멸자
        //-------------------------------------------------------------------------------
        ~AssetBuildReward()
        {
        }
    }
}
