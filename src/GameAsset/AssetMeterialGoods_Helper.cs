/*
 * Holds the built-in table of material-goods shop rows and a grade filter over it. RegistData
 * packs its thirteen arguments into one AssetMeterialGoods and hands it, together with the ID,
 * code and index, to the inherited Add, returning whatever Add reports. RegistryDefaultData is an
 * override that fills the table by calling RegistData once per hard-coded row. FindGradeList then
 * reads the inherited assetDataList, so it only sees rows that were added before it runs.
 */
using System.Collections.Generic;

namespace GameAsset
{
    public class AssetMeterialGoods_Helper : AssetHelper<AssetMeterialGoods>
    {
        public AssetMeterialGoods_Helper()
			: base() {}

        /// <summary>
        /// Argument order must match the AssetMeterialGoods constructor exactly: twelve of the
        /// thirteen values are ints, so a swapped pair still compiles and silently stores the wrong
        /// field.
        /// </summary>
        public bool RegistData(
            int ID
            , int _code
            , int _index
            , string _name
            , int _goodsType
            , int _itemGrade
            , int _itemIndex
            , int _buyType
            , int _buyCost
            , int _property
            , int _rewardType
            , int _rewardCode
            , int _rewardCount )
        {
            AssetMeterialGoods data = new AssetMeterialGoods(
                 ID
                , _code
                , _index
                , _name
                , _goodsType
                , _itemGrade
                , _itemIndex
                , _buyType
                , _buyCost
                , _property
                , _rewardType
                , _rewardCode
                , _rewardCount );



            // ID, code and index go to Add alongside the data object, and Add's result is returned
            // unchanged, so the caller learns from it whether the row was taken.
            return Add( ID, _code, _index, data );
        }

        /// <summary>
        /// Every row below uses the same number for ID and code, and its index is the code's last
        /// three digits, e.g. 350000104 gives index 104. Names repeat (the last four rows share one
        /// name), so a name alone cannot tell rows apart.
        /// </summary>
        public override void RegistryDefaultData()
		{
			// 생산 재료	
			RegistData( 350000100, 350000100, 100, "재료_아이템1_1", 10, 1, 0, 1, 6000, 300, 20, 10001101, 3 );
			RegistData( 350000101, 350000101, 101, "재료_아이템1_2", 10, 1, 1, 1, 6000, 300, 20, 10001102, 3 );
			RegistData( 350000102, 350000102, 102, "재료_아이템1_3", 10, 1, 2, 1, 6000, 300, 20, 10001103, 3 );
			RegistData( 350000103, 350000103, 103, "재료_아이템1_4", 10, 1, 3, 1, 6000, 300, 20, 10001104, 3 );
			// Rows 104 to 107 reuse the names and reward codes of rows 100 to 103 but differ in
			// buy type, cost, property and reward count, so the same reward code appears in two
			// rows.
			RegistData( 350000104, 350000104, 104, "재료_아이템1_1", 10, 1, 4, 3, 70, 20, 20, 10001101, 5 );
			RegistData( 350000105, 350000105, 105, "재료_아이템1_2", 10, 1, 5, 3, 70, 20, 20, 10001102, 5 );
			RegistData( 350000106, 350000106, 106, "재료_아이템1_3", 10, 1, 6, 3, 70, 20, 20, 10001103, 5 );
			RegistData( 350000107, 350000107, 107, "재료_아이템1_4", 10, 1, 7, 3, 70, 20, 20, 10001104, 5 );
			
			RegistData( 350000200, 350000200, 200, "재료_아이템2_1", 10, 2, 0, 1, 12000, 200, 20, 10001201, 1 );
			RegistData( 350000201, 350000201, 201, "재료_아이템2_2", 10, 2, 1, 1, 12000, 200, 20, 10001202, 1 );
			RegistData( 350000202, 350000202, 202, "재료_아이템2_3", 10, 2, 2, 1, 12000, 200, 20, 10001203, 1 );
			RegistData( 350000203, 350000203, 203, "재료_아이템2_4", 10, 2, 3, 1, 12000, 200, 20, 10001204, 1 );

			RegistData( 350000300, 350000300, 300, "재료_아이템3_1", 10, 3, 0, 2, 10, 30, 20, 10001301, 3 );
			RegistData( 350000301, 350000301, 301, "재료_아이템3_2", 10, 3, 1, 2, 10, 30, 20, 10001302, 3 );
			RegistData( 350000302, 350000302, 302, "재료_아이템3_3", 10, 3, 2, 2, 10, 30, 20, 10001303, 3 );
			RegistData( 350000303, 350000303, 303, "재료_아이템3_4", 10, 3, 3, 2, 10, 30, 20, 10001304, 3 );
			// 물약
			RegistData( 350000501, 350000501, 501, "물약_1_1", 10, 1, 0, 1, 10000, 300, 20, 10004101, 2 );
			RegistData( 350000502, 350000502, 502, "물약_1_2", 10, 1, 1, 1, 10000, 300, 20, 10004102, 2 );
			RegistData( 350000503, 350000503, 503, "물약_1_3", 10, 1, 2, 1, 10000, 300, 20, 10004103, 2 );
			RegistData( 350000504, 350000504, 504, "물약_1_4", 10, 1, 3, 1, 10000, 300, 20, 10004104, 2 );
			RegistData( 350000505, 350000505, 505, "물약_1_1", 10, 1, 4, 3, 90, 20, 20, 10004101, 5 );
			RegistData( 350000506, 350000506, 506, "물약_1_2", 10, 1, 5, 3, 90, 20, 20, 10004102, 5 );
			RegistData( 350000507, 350000507, 507, "물약_1_3", 10, 1, 6, 3, 90, 20, 20, 10004103, 5 );
			RegistData( 350000508, 350000508, 508, "물약_1_4", 10, 1, 7, 3, 90, 20, 20, 10004104, 5 );

			RegistData( 350000601, 350000601, 601, "물약_2_1", 10, 2, 0, 2, 10,  100, 20, 10004201, 5 );
			RegistData( 350000602, 350000602, 602, "물약_2_2", 10, 2, 1, 2, 10,  100, 20, 10004202, 5 );
			RegistData( 350000603, 350000603, 603, "물약_2_3", 10, 2, 2, 2, 10,  100, 20, 10004203, 5 );
			RegistData( 350000604, 350000604, 604, "물약_2_4", 10, 2, 3, 2, 10,  100, 20, 10004204, 5 );
			// 이벤트용
            RegistData( 350000701, 350000701, 701, "별사탕", 10, 1, 0, 3, 150, 300, 20, 10003102, 3 );
			RegistData( 350000702, 350000702, 702, "고기", 10, 1, 1, 2, 30, 200, 20, 10003103, 5 );
			// 일반 상점
			RegistData( 350000801, 350000801, 801, "빵", 10, 1, 0, 3, 50, 100, 09, 00000000, 10 );
			RegistData( 350000802, 350000802, 802, "빵", 10, 1, 1, 3, 100, 50, 09, 00000000, 20 );
			RegistData( 350000803, 350000803, 803, "빵", 10, 1, 2, 3, 200, 10, 09, 00000000, 40 );
			RegistData( 350000804, 350000804, 804, "빵", 10, 1, 2, 3, 300, 5, 09, 00000000, 80 );
			// 뽑기권
			RegistData( 350000901, 350000901, 901, "1성 날개 뽑기권", 10, 1, 1, 1, 985000, 300, 99, 650001039, 1 );
            RegistData( 350000902, 350000902, 902, "2성 날개 뽑기권", 10, 2, 2, 1, 3150000, 50, 99, 650001040, 1 );
            RegistData( 350000903, 350000903, 903, "3성 날개 뽑기권", 10, 3, 3, 2, 180, 10, 99, 650001041, 1 );
            RegistData( 350000904, 350000904, 904, "4성 날개 뽑기권", 10, 4, 4, 2, 420, 1, 99, 650001042, 1 );
        }

        /// <summary>
        /// Finds the grade list.
        /// </summary>
        /// <param name="_grade">Grade.</param>
        /// <param name="_outList">Out list.</param>
        public void FindGradeList( int _grade, out List<AssetMeterialGoods> _outList )
        {
            // The list is created before the search, so the caller always receives a non-null
            // list, which is empty when no row has the requested grade.
            _outList = new List<AssetMeterialGoods>();

			// finds
			List<AssetContext> items = assetDataList.FindAll( item => item._assetData._itemGrade == _grade );
            
			for( int i = 0; i < items.Count; i++ )
			{
				// Each match is unwrapped, so the caller gets the goods objects themselves rather
				// than their AssetContext wrappers.
				_outList.Add( items[ i ]._assetData );
			}
        }
    };
}
