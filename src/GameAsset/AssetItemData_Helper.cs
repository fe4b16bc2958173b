/*
 * Builds and queries a table of item definitions on top of the generic AssetHelper base.
 * RegistData wraps thirteen column values in an AssetItemData and hands it to the base Add
 * together with its ID, code and index, passing Add's success flag back to the caller.
 * RegistryDefaultData fills the table with the built-in rows. The two Find methods scan the base's
 * assetDataList with a two-column predicate and return the matching record's data, or null. The
 * lookups see only rows that have already been registered, so RegistryDefaultData or RegistData
 * must run before them.
 */
namespace GameAsset
{
    public class AssetItemData_Helper : AssetHelper<AssetItemData>
    {
        public AssetItemData_Helper()
        {
        }

        /// <summary>
        /// Values pass through without checks. In every default row ID and code are equal, and Add
        /// receives ID, code and index alongside the finished record.
        /// </summary>
        public bool RegistData(int ID, int _code, short _index, short _type, short _grade, short _lifeType, string _sprName, int _sellGold, int _cash, short _max, short _point, int _dropRate, int _combine)
        {
            var item = new AssetItemData(ID, _code, _index, _type, _grade, _lifeType, _sprName, _sellGold, _cash, _max, _point, _dropRate, _combine);

            return Add(ID, _code, _index, item);
        }

        /// <summary>
        /// Each call lists its columns in constructor order: ID, code, index, type, grade,
        /// lifeType, sprite name, sell gold, cash, max, point, drop rate, combine. For example, the
        /// row for 10001203 has index 3, type 1, grade 2, lifeType 3 and sprite "item_32". It sells
        /// for 50 and costs 20 cash.
        /// </summary>
        public override void RegistryDefaultData()
        {
            // The type-1 rows form a grid. The hundreds digit of the ID equals the grade, 1 to 5,
            // and the last digit equals both index and lifeType, 1 to 6. Sell gold rises 10, 50,
            // 250, 1000, 5000 with the grade, and combine is 1 except at grade 5.
            RegistData(10001101, 10001101, 1, 1, 1, 1, "item_11", 10, 10, 9999, 0, 0, 1);
            RegistData(10001102, 10001102, 2, 1, 1, 2, "item_21", 10, 10, 9999, 0, 0, 1);
            RegistData(10001103, 10001103, 3, 1, 1, 3, "item_31", 10, 10, 9999, 0, 0, 1);
            RegistData(10001104, 10001104, 4, 1, 1, 4, "item_41", 10, 10, 9999, 0, 0, 1);
            RegistData(10001105, 10001105, 5, 1, 1, 5, "item_51", 10, 10, 9999, 0, 0, 1);
            RegistData(10001106, 10001106, 6, 1, 1, 6, "item_61", 10, 10, 9999, 0, 0, 1);
            RegistData(10001201, 10001201, 1, 1, 2, 1, "item_12", 50, 20, 9999, 0, 0, 1);
            RegistData(10001202, 10001202, 2, 1, 2, 2, "item_22", 50, 20, 9999, 0, 0, 1);
            RegistData(10001203, 10001203, 3, 1, 2, 3, "item_32", 50, 20, 9999, 0, 0, 1);
            RegistData(10001204, 10001204, 4, 1, 2, 4, "item_42", 50, 20, 9999, 0, 0, 1);
            RegistData(10001205, 10001205, 5, 1, 2, 5, "item_52", 50, 20, 9999, 0, 0, 1);
            RegistData(10001206, 10001206, 6, 1, 2, 6, "item_62", 50, 20, 9999, 0, 0, 1);
            RegistData(10001301, 10001301, 1, 1, 3, 1, "item_13", 250, 30, 9999, 0, 0, 1);
            RegistData(10001302, 10001302, 2, 1, 3, 2, "item_23", 250, 30, 9999, 0, 0, 1);
            RegistData(10001303, 10001303, 3, 1, 3, 3, "item_33", 250, 30, 9999, 0, 0, 1);
            RegistData(10001304, 10001304, 4, 1, 3, 4, "item_43", 250, 30, 9999, 0, 0, 1);
            RegistData(10001305, 10001305, 5, 1, 3, 5, "item_53", 250, 30, 9999, 0, 0, 1);
            RegistData(10001306, 10001306, 6, 1, 3, 6, "item_63", 250, 30, 9999, 0, 0, 1);
            RegistData(10001401, 10001401, 1, 1, 4, 1, "item_14", 1000, 40, 9999, 0, 0, 1);
            RegistData(10001402, 10001402, 2, 1, 4, 2, "item_24", 1000, 40, 9999, 0, 0, 1);
            RegistData(10001403, 10001403, 3, 1, 4, 3, "item_34", 1000, 40, 9999, 0, 0, 1);
            RegistData(10001404, 10001404, 4, 1, 4, 4, "item_44", 1000, 40, 9999, 0, 0, 1);
            RegistData(10001405, 10001405, 5, 1, 4, 5, "item_54", 1000, 40, 9999, 0, 0, 1);
            RegistData(10001406, 10001406, 6, 1, 4, 6, "item_64", 1000, 40, 9999, 0, 0, 1);
            RegistData(10001501, 10001501, 1, 1, 5, 1, "item_15", 5000, 50, 9999, 0, 0, 0);
            RegistData(10001502, 10001502, 2, 1, 5, 2, "item_25", 5000, 50, 9999, 0, 0, 0);
            RegistData(10001503, 10001503, 3, 1, 5, 3, "item_35", 5000, 50, 9999, 0, 0, 0);
            RegistData(10001504, 10001504, 4, 1, 5, 4, "item_45", 5000, 50, 9999, 0, 0, 0);
            RegistData(10001505, 10001505, 5, 1, 5, 5, "item_55", 5000, 50, 9999, 0, 0, 0);
            RegistData(10001506, 10001506, 6, 1, 5, 6, "item_65", 5000, 50, 9999, 0, 0, 0);
            // Rows with lifeType -1 share that value across several types, so FindGradeAndLifeType
            // cannot tell them apart. Grade 0 with lifeType -1 alone matches seven default rows:
            // three here and four of type 30 below.
            RegistData(10003101, 10003101, 1, 13, 0, -1, "item_garbage", 200, 1, 9999, 0, 0, 0);
            RegistData(10003102, 10003102, 1, 14, 0, -1, "item_star", 100, 1, 9999, 0, 0, 0);
            RegistData(10003103, 10003103, 1, 15, 0, -1, "item_meat", 100, 1, 9999, 0, 0, 0);
            RegistData(10004101, 10004101, 1, 4, 1, 11, "medicine_11", 100, 1, 9999, 0, 0, 1);
            RegistData(10004102, 10004102, 2, 4, 1, 12, "medicine_12", 100, 1, 9999, 0, 0, 1);
            RegistData(10004103, 10004103, 3, 4, 1, 13, "medicine_13", 100, 1, 9999, 0, 0, 1);
            RegistData(10004104, 10004104, 4, 4, 1, 14, "medicine_14", 100, 1, 9999, 0, 0, 1);
            RegistData(10004201, 10004201, 1, 4, 2, 11, "medicine_21", 100, 1, 9999, 0, 0, 0);
            RegistData(10004202, 10004202, 2, 4, 2, 12, "medicine_22", 100, 1, 9999, 0, 0, 0);
            RegistData(10004203, 10004203, 3, 4, 2, 13, "medicine_23", 100, 1, 9999, 0, 0, 0);
            RegistData(10004204, 10004204, 4, 4, 2, 14, "medicine_24", 100, 1, 9999, 0, 0, 0);
            // The type-12 rows trade sell price against drop rate: the price rises from 500 to
            // 10000 while _dropRate falls from 5000 to 100. They are the only default rows with a
            // nonzero drop rate or with zero cash.
            RegistData(10005501, 10005501, 1, 12, 1, -1, "item_sell1", 500, 0, 9999, 0, 5000, 0);
            RegistData(10005502, 10005502, 2, 12, 2, -1, "item_sell2", 1000, 0, 9999, 0, 2000, 0);
            RegistData(10005503, 10005503, 3, 12, 3, -1, "item_sell3", 2000, 0, 9999, 0, 1000, 0);
            RegistData(10005504, 10005504, 4, 12, 4, -1, "item_sell4", 5000, 0, 9999, 0, 500, 0);
            RegistData(10005505, 10005505, 5, 12, 5, -1, "item_sell5", 10000, 0, 9999, 0, 100, 0);
            RegistData(10006101, 10006101, 1, 11, 3, 21, "magicstone1", 100, 1, 9999, 0, 0, 0);
            RegistData(10006102, 10006102, 2, 11, 3, 22, "magicstone2", 100, 1, 9999, 0, 0, 0);
            RegistData(10006103, 10006103, 3, 11, 3, 23, "magicstone3", 100, 1, 9999, 0, 0, 0);
            RegistData(10006104, 10006104, 4, 11, 3, 24, "magicstone4", 100, 1, 9999, 0, 0, 0);
            RegistData(10006105, 10006105, 5, 11, 3, 25, "magicstone5", 100, 1, 9999, 0, 0, 0);
            RegistData(10007101, 10007101, 1, 30, 0, -1, "magic_fever", 100, 1, 9999, 0, 0, 0);
            RegistData(10007102, 10007102, 2, 30, 0, -1, "magic_block", 100, 1, 9999, 0, 0, 0);
            RegistData(10007103, 10007103, 3, 30, 0, -1, "magic_money", 100, 1, 9999, 0, 0, 0);
            RegistData(10007104, 10007104, 4, 30, 0, -1, "magic_time", 100, 1, 9999, 0, 0, 0);
            RegistData(10008101, 10008101, 1, 99, 1, -1, "icon_equip", 100, 1, 9999, 0, 0, 0);
            RegistData(10008102, 10008102, 2, 99, 2, -1, "icon_equip", 100, 1, 9999, 0, 0, 0);
            RegistData(10008103, 10008103, 3, 99, 3, -1, "icon_equip", 100, 1, 9999, 0, 0, 0);
            RegistData(10008104, 10008104, 4, 99, 4, -1, "icon_equip", 100, 1, 9999, 0, 0, 0);
            RegistData(10008105, 10008105, 5, 99, 5, -1, "icon_equip", 100, 1, 9999, 0, 0, 0);
            // These rows reuse lifeType 21 to 25 from the type-11 rows above, but with grade 2
            // instead of 3. A grade-plus-lifeType lookup therefore still separates the two sets.
            RegistData(10009101, 10009101, 1, 1, 2, 21, "magicstone1_1", 50, 1, 9999, 0, 0, 1);
            RegistData(10009102, 10009102, 2, 1, 2, 22, "magicstone2_1", 50, 1, 9999, 0, 0, 1);
            RegistData(10009103, 10009103, 3, 1, 2, 23, "magicstone3_1", 50, 1, 9999, 0, 0, 1);
            RegistData(10009104, 10009104, 4, 1, 2, 24, "magicstone4_1", 50, 1, 9999, 0, 0, 1);
            RegistData(10009105, 10009105, 5, 1, 2, 25, "magicstone5_1", 50, 1, 9999, 0, 0, 1);
            RegistData(10010001, 10010001, 1, 1, 4, 31, "magicstone1_2", 10000, 300, 9999, 0, 0, 0);
            RegistData(10010002, 10010002, 2, 1, 4, 32, "magicstone2_2", 10000, 300, 9999, 0, 0, 0);
            RegistData(10010003, 10010003, 3, 1, 4, 33, "magicstone3_2", 10000, 300, 9999, 0, 0, 0);
            RegistData(10010004, 10010004, 4, 1, 4, 34, "magicstone4_2", 10000, 300, 9999, 0, 0, 0);
            RegistData(10010005, 10010005, 5, 1, 4, 35, "magicstone5_2", 10000, 300, 9999, 0, 0, 0);
        }

        /// <summary>
        /// Compares both columns on each entry and returns null when none matches. For grade 3 and
        /// lifeType 2 the only match is 10001302, sprite "item_23". Where several rows share the
        /// pair, only one of them is returned.
        /// </summary>
        public AssetItemData FindGradeAndLifeType(short grade, short lifeType)
        {
            var result = assetDataList.Find(item =>
            {
                if (item._assetData._grade != grade)
                    return false;

                if (item._assetData._lifeType != lifeType)
                    return false;

                return true;
            });

            if (result == null)
                return null;

            return result._assetData;
        }

        /// <summary>
        /// Uses the same scan keyed on type and index, with the int index compared against the
        /// short field by widening. For type 30 and index 2 the result is 10007102, "magic_block".
        /// A pair such as type 4 and index 3 fits both 10004103 and 10004203, and only one comes
        /// back.
        /// </summary>
        public AssetItemData FindTypeAndIndex(short type, int index)
        {
            var result = assetDataList.Find(item =>
            {
                if (item._assetData._type != type)
                    return false;

                if (item._assetData._index != index)
                    return false;

                return true;
            });

            if (result == null)
                return null;

            return result._assetData;
        }

    }
}
