/*
 * Builds and queries a table of delivery item records held by the generic AssetHelper base.
 * RegistData packs fifteen column values into an AssetDeliveryItem and hands it to the base Add
 * keyed by ID, code and index. RegistryDefaultData feeds thirty fixed rows through RegistData. The
 * Find methods then filter the base's assetDataList by life type, by grade with life type, or by
 * type with index. They unwrap each match's _assetData, so they only see rows that Add actually
 * stored.
 */
namespace GameAsset {
    using System.Collections.Generic;

    public class AssetDeliveryItem_Helper : GameAsset.AssetHelper<GameAsset.AssetDeliveryItem>
    {
        public AssetDeliveryItem_Helper() {

        }
        /// <summary>
        /// Parameters follow the AssetDeliveryItem constructor order exactly; many neighbours share
        /// a type (short, int), so a swapped argument still compiles and silently stores wrong
        /// values.
        /// </summary>
        public bool RegistData(int ID,int _code,short _index,short _type,short _grade,short _lifeType,string _sprName,int _coin,int _cash,short _max,short _point,
                    int _limitExp,int _rewardType,int _rewardCode,int _rewardCount)
        {
            var data = new GameAsset.AssetDeliveryItem(ID, _code, _index, _type, _grade, _lifeType, _sprName, _coin, _cash, _max, _point, _limitExp, _rewardType, _rewardCode, _rewardCount);
            // The result is whatever the base Add reports; RegistData adds no check of its own, so
            // a false return is the only sign a row was not stored.
            return Add(ID, _code, _index, data);
        }

        /// <summary>
        /// Rows come in six blocks of five, one block per _index value 1 to 6. Within a block,
        /// _grade runs 1 to 5 and _lifeType is the block's index minus one. So row 7 has index 2,
        /// grade 2 and lifeType 1. Coin, cash and point all rise with grade.
        /// </summary>
        public override void RegistryDefaultData()
        {
			RegistData(1,10001101,1,1,1,0,"item_11",10,10,999,10,100,12,20021001,1);
			RegistData(2,10001201,1,1,2,0,"item_12",50,20,999,50,100,12,20021002,1);
			RegistData(3,10001301,1,1,3,0,"item_13",250,30,999,100,100,12,20021003,1);
			RegistData(4,10001401,1,1,4,0,"item_14",1000,40,999,300,100,12,20021004,1);
			RegistData(5,10001501,1,1,5,0,"item_15",5000,50,999,1000,100,12,20021005,1);
			RegistData(6,10001102,2,1,1,1,"item_21",10,10,999,10,100,12,20022001,1);
			RegistData(7,10001202,2,1,2,1,"item_22",50,20,999,50,100,12,20022002,1);
			RegistData(8,10001302,2,1,3,1,"item_23",250,30,999,100,100,12,20022003,1);
			RegistData(9,10001402,2,1,4,1,"item_24",1000,40,999,300,100,12,20022004,1);
			RegistData(10,10001502,2,1,5,1,"item_25",5000,50,999,1000,100,12,20022005,1);
			RegistData(11,10001103,3,1,1,2,"item_31",10,10,999,10,100,12,20023001,1);
			RegistData(12,10001203,3,1,2,2,"item_32",50,20,999,50,100,12,20023002,1);
			RegistData(13,10001303,3,1,3,2,"item_33",250,30,999,100,100,12,20023003,1);
			RegistData(14,10001403,3,1,4,2,"item_34",1000,40,999,300,100,12,20023004,1);
			RegistData(15,10001503,3,1,5,2,"item_35",5000,50,999,1000,100,12,20023005,1);
			// This block alone uses reward type 13 with its own reward codes; the other blocks use
			// 12.
			RegistData(16,10001104,4,1,1,3,"item_41",10,10,999,10,100,13,70000000,1);
			RegistData(17,10001204,4,1,2,3,"item_42",50,20,999,50,100,13,70000001,1);
			RegistData(18,10001304,4,1,3,3,"item_43",250,30,999,100,100,13,70000002,1);
			RegistData(19,10001404,4,1,4,3,"item_44",1000,40,999,300,100,13,70000003,1);
			RegistData(20,10001504,4,1,5,3,"item_45",5000,50,999,1000,100,13,70000004,1);
			// This block reuses exactly the reward codes of the index 1 block.
			RegistData(21,10001105,5,1,1,4,"item_51",10,10,999,10,100,12,20021001,1);
			RegistData(22,10001205,5,1,2,4,"item_52",50,20,999,50,100,12,20021002,1);
			RegistData(23,10001305,5,1,3,4,"item_53",250,30,999,100,100,12,20021003,1);
			RegistData(24,10001405,5,1,4,4,"item_54",1000,40,999,300,100,12,20021004,1);
			RegistData(25,10001505,5,1,5,4,"item_55",5000,50,999,1000,100,12,20021005,1);
			RegistData(26,10001106,6,1,1,5,"item_61",10,10,999,10,100,12,20022001,1);
			RegistData(27,10001206,6,1,2,5,"item_62",50,20,999,50,100,12,20022002,1);
			RegistData(28,10001306,6,1,3,5,"item_63",250,30,999,100,100,12,20022003,1);
			RegistData(29,10001406,6,1,4,5,"item_64",1000,40,999,300,100,12,20022004,1);
			RegistData(30,10001506,6,1,5,5,"item_65",5000,50,999,1000,100,12,20022005,1);
        }

        /// <summary>
        /// outList is always a new list, so callers get an empty list rather than null when nothing
        /// matches. With the default rows, each lifeType 0 to 5 matches five rows.
        /// </summary>
        public void FindLifeTypeList(short lifeType, out List<AssetDeliveryItem> outList)
        {
            outList = new List<AssetDeliveryItem>();
            // FindAll keeps the matches in list order and copies them, so the loop below only
            // unwraps wrappers into item records.
            var findAll = assetDataList.FindAll(item => item._assetData._lifeType == lifeType);
            for( int i = 0; i < findAll.Count; ++i )
            {
                var data = findAll[i];
                outList.Add(data._assetData);
            }
        }//FindLifeTypeList()..

        public GameAsset.AssetDeliveryItem FindGradeAndLifeType(short grade, short lifeType)
        {
            // Find returns the first match or null. In the default rows each grade and lifeType
            // pair occurs once, so the result is unique there.
            var find = assetDataList.Find(item => item._assetData._grade == grade && item._assetData._lifeType == lifeType);
            if( null == find ) return null;
            return find._assetData;
        }//FindGradeAndLifeType()..

        public GameAsset.AssetDeliveryItem FindTypeAndIndex(short type, short index)
        {
            // In the default rows every item has type 1 and five grades share each index. Find
            // therefore returns whichever of those five comes first in assetDataList.
            var find = assetDataList.Find(item => item._assetData._type == type && item._assetData._index == index);
            if (null == find) return null;
            return find._assetData;
        }//FindTypeAndIndex()..
    }//end class..
}//end namespace..
