/*
 * Computes per-level cost and value for property rows and registers a built-in set of them.
 * RegistryDefaultData passes twelve rows through RegistData, which builds an AssetProperty and
 * hands it to the base Add along with its ID, code and index. GetNeedPoint and GetValue then look
 * a row up by index with FindIndex and return the base amount plus the per-level increment times
 * the level.
 */
using System;

namespace GameAsset
{
    public class AssetProperty_Helper : AssetHelper<AssetProperty>
    {
        public AssetProperty_Helper() :
            base()
        {
        }


        ///< 다음 레벨에 필요한 포인트
        public int GetNeedPoint( int _index , int _level )
        {
            // With the default rows, level 3 costs 100 + (int)(50 × 3) = 250; a fractional product
            // such as 2.5 × 3 = 7.5 is truncated to 7.
            AssetProperty ASSET = FindIndex( _index );
            if (ASSET == null)
            {
                // An index with no row returns 9999 instead of throwing.
                return 9999;
            }

            int POINT = ASSET._defNeedCost;
            // Level 0 or below adds nothing; _maxLV is not read here, so callers must keep the
            // level in range themselves.
            if (_level > 0)
                POINT += ((int)(ASSET._addNeedCost * _level));

            return POINT;
        }

        ///< 해당 레벨에서의 속성값
        public int GetValue( int _index , int _level )
        {
            AssetProperty ASSET = FindIndex( _index );
            if (ASSET == null)
            {
                // A missing row yields 0 here, not the 9999 that GetNeedPoint returns.
                return 0;
            }

            // Default rows at level 3 give 10 + (int)(2 × 3) = 16.
            int VALUE = ASSET._defValue;
            if (_level > 0)
                VALUE += ((int)(ASSET._addValue * _level));

            return VALUE;
        }




        public bool RegistData( System.Int32 ID , System.Int32 _code , System.Int16 _index , System.Int32 _type , System.Int16 _maxLV , System.Int32 _defNeedCost , System.Single _addNeedCost , System.Int32 _defValue , System.Single _addValue )
        {
            AssetProperty TEMP = new AssetProperty( ID, _code, _index, _type, _maxLV, _defNeedCost, _addNeedCost, _defValue, _addValue );
            // Add's result is cast to bool and returned as the outcome of the registration.
            return (bool)( Add( ID , _code , _index , TEMP ) );
        }

        public override void RegistryDefaultData()
        {
            // In every row ID equals code, index runs 0 to 11 and type 1 to 12; all rows share max
            // level 20, cost 100 plus 50 per level, and value 10 plus 2 per level.
            RegistData( 310000001, 310000001, 0, 1, 20, 100, 50, 10, 2 );
            RegistData( 310000002, 310000002, 1, 2, 20, 100, 50, 10, 2 );
            RegistData( 310000003, 310000003, 2, 3, 20, 100, 50, 10, 2 );
            RegistData( 310000004, 310000004, 3, 4, 20, 100, 50, 10, 2 );
            RegistData( 310000005, 310000005, 4, 5, 20, 100, 50, 10, 2 );
            RegistData( 310000006, 310000006, 5, 6, 20, 100, 50, 10, 2 );
            RegistData( 310000007, 310000007, 6, 7, 20, 100, 50, 10, 2 );
            RegistData( 310000008, 310000008, 7, 8, 20, 100, 50, 10, 2 );
            RegistData( 310000009, 310000009, 8, 9, 20, 100, 50, 10, 2 );
            RegistData( 310000010, 310000010, 9, 10, 20, 100, 50, 10, 2 );
            RegistData( 310000011, 310000011, 10, 11, 20, 100, 50, 10, 2 );
            RegistData( 310000012, 310000012, 11, 12, 20, 100, 50, 10, 2 );
        }
    }

    public class AssetProperty
    {
        public AssetProperty()
        {
            /// Default Constructor
            ID = 0;
            _code = 0;
            _index = 0;
            _type = 0;
            _maxLV = 0;
            _defNeedCost = 0;
            _addNeedCost = 0;
            _defValue = 0;
            _addValue = 0;
        }

        public AssetProperty( System.Int32 ID, System.Int32 _code, System.Int16 _index, System.Int32 _type, System.Int16 _maxLV, System.Int32 _defNeedCost, System.Single _addNeedCost, System.Int32 _defValue, System.Single _addValue )
        {
            this.ID = ID;
            this._code = _code;
            this._index = _index;
            this._type = _type;
            this._maxLV = _maxLV;
            this._defNeedCost = _defNeedCost;
            this._addNeedCost = _addNeedCost;
            this._defValue = _defValue;
            this._addValue = _addValue;
        }

        ~AssetProperty()
        {
        }


        public System.Int32 ID;
        public System.Int32 _code;
        public System.Int16 _index;
        public System.Int32 _type;
        public System.Int16 _maxLV;
        public System.Int32 _defNeedCost;
        public System.Single _addNeedCost;
        public System.Int32 _defValue;
        public System.Single _addValue;
    }
}
