namespace GameAsset
{
	public class AssetChapterReward
	{
		public int ID;
		public int _clearType;
		public int _rewardId;
		public short _index;
		public int _chapterNum;
		public int _rewardIndex;
		public short _rewardType;
		public int _rewardCode;
		public int _rewardValue;

		public AssetChapterReward() { }

		public AssetChapterReward(int ID, int _clearType, int _rewardId, short _index, int _chapterNum, int _rewardIndex, short _rewardType, int _rewardCode, int _rewardValue)
		{
			this.ID = ID;
			this._clearType = _clearType;
			this._rewardId = _rewardId;
			this._index = _index;
			this._chapterNum = _chapterNum;
			this._rewardIndex = _rewardIndex;
			this._rewardType = _rewardType;
			this._rewardCode = _rewardCode;
			this._rewardValue = _rewardValue;
		}
	}
}
