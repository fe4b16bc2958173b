/*
 * Defines one daily login reward row and a helper table that registers a fixed fourteen-day
 * schedule of these rows. RegistData builds an AssetLoginReward from its arguments and passes it
 * to the inherited Add, keyed by ID, _code and _index. RegistryDefaultData overrides the base hook
 * and calls RegistData once for each day.
 */
namespace GameAsset
{
    public class AssetLoginReward
    {
        public int ID;
        public int _code;
        public short _index;
        public int _dayCount;
        public short _rewardType;
        public int _rewardCode;
        public int _rewardValue;
        public int _vipValue;

        /// <summary>
        /// Zeroes every field. The full constructor runs this first, so any field it did not assign
        /// would stay zero.
        /// </summary>
        public AssetLoginReward()
            : base()
        {
           	this.ID = 0;
           	this._code = 0;
           	this._index = 0;
           	this._dayCount = 0;
           	this._rewardType = 0;
           	this._rewardCode = 0;
           	this._rewardValue = 0;
           	this._vipValue = 0;
        }

        /// <summary>
        /// Copies each argument into the field of the same name after the zeroing constructor has
        /// run.
        /// </summary>
        public AssetLoginReward(int ID, int _code, short _index, int _dayCount, short _rewardType, int _rewardCode, int _rewardValue, int _vipValue)
            : this()
        {
           	this.ID = ID;
           	this._code = _code;
           	this._index = _index;
           	this._dayCount = _dayCount;
           	this._rewardType = _rewardType;
           	this._rewardCode = _rewardCode;
           	this._rewardValue = _rewardValue;
           	this._vipValue = _vipValue;
        }

        ~AssetLoginReward()
        {
        }
    }
    
	public class AssetLoginReward_Helper : AssetHelper<AssetLoginReward>
	{
        public AssetLoginReward_Helper():base()
        {
        }

        /// <summary>
        /// Returns whatever Add reports for the new row. The three keys come from the same
        /// arguments that are stored in the row.
        /// </summary>
        public bool RegistData(int ID, int _code, short _index, int _dayCount, short _rewardType, int _rewardCode, int _rewardValue, int _vipValue)
        {
        	AssetLoginReward data = new AssetLoginReward(ID, _code, _index, _dayCount, _rewardType, _rewardCode, _rewardValue, _vipValue);
        	
        	return Add(ID, _code, _index, data);
        }

        public override void RegistryDefaultData()
        {
            // In every row ID equals _code, _index is _dayCount minus one (day 1 gets index 0, day
            // 14 gets index 13), and _vipValue is 0. Rows with _rewardType 99 carry a nonzero
            // _rewardCode and a _rewardValue of 1. Rows with type 1 or 9 leave _rewardCode at 0
            // and put the amount in _rewardValue.
            RegistData(370000001, 370000001, 0, 1, 1, 0, 100000, 0);
            RegistData(370000002, 370000002, 1, 2, 9, 0, 100, 0);
            RegistData(370000003, 370000003, 2, 3, 99, 650001018, 1, 0);
            RegistData(370000004, 370000004, 3, 4, 1, 0, 500000, 0);
            RegistData(370000005, 370000005, 4, 5, 9, 0, 200, 0);
            RegistData(370000006, 370000006, 5, 6, 99, 650001023, 1, 0);
            RegistData(370000007, 370000007, 6, 7, 99, 650001009, 1, 0);
            RegistData(370000008, 370000008, 7, 8, 9, 0, 300, 0);
            RegistData(370000009, 370000009, 8, 9, 99, 650001008, 1, 0);
            RegistData(370000010, 370000010, 9, 10, 1, 0, 1000000, 0);
            RegistData(370000011, 370000011, 10, 11, 9, 0, 400, 0);
            RegistData(370000012, 370000012, 11, 12, 99, 650001013, 1, 0);
            RegistData(370000013, 370000013, 12, 13, 1, 0, 2000000, 0);
            RegistData(370000014, 370000014, 13, 14, 99, 650001014, 1, 0);
        }
	}	
}
