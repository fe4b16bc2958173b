/*
 * Holds the in-game purchase catalogue. RegistryDefaultData creates one AssetBillingItem per store
 * row through RegistData, which hands each one to the inherited Add together with its ID, code and
 * index. The Find methods then filter the inherited assetDataList, reading each item through the
 * _assetData of its AssetContext. Rows are grouped by an exact _platform string and by _eventType.
 * Event type is 0 for gem and gift rows and 1 for package rows, with one gift row as the
 * exception. A platform string that is not registered here yields an empty list or a default item
 * rather than an error.
 */
using System.Collections.Generic;

namespace GameAsset
{
    /// <summary>
    /// Specialises the generic helper for AssetBillingItem, so every _assetData read below is
    /// already typed as AssetBillingItem and its fields are used without casts.
    /// </summary>
    public class AssetBillingItem_Helper : AssetHelper<AssetBillingItem>
    {
        public AssetBillingItem_Helper() : base() { }

        /// <summary>
        /// Builds the item from the arguments in constructor order and returns whatever Add
        /// reports. The 19 positions are ID, _code, _index, _innateNumber, _ProductID, _BuyCash,
        /// _BonusCash, _name, _cost, _itemIndex, _itemCount, _rewardType, _firstTimeCash, _type,
        /// _vipPoint, _CountryCode, _platform, _eventType and _icon, which is the key for reading
        /// the long calls below.
        /// </summary>
        public bool RegistData(
            int ID, int _code, int _index, int _innateNumber,
            string _ProductID, int _BuyCash, int _BonusCash, string _name,
            float _cost, int _itemIndex, int _itemCount,
            int _rewardType, int _firstTimeCash, int _type, int _vipPoint, string _CountryCode,
            string _platform, int _eventType, string _icon)
        {
            // Many neighbouring parameters share the int type, for example _rewardType,
            // _firstTimeCash, _type and _vipPoint. This call and the constructor must keep exactly
            // the same order, because a swap would still compile and silently store values in the
            // wrong fields.
            AssetBillingItem data
                = new AssetBillingItem(
                    ID, _code, _index, _innateNumber,
                    _ProductID, _BuyCash, _BonusCash, _name,
                    _cost, _itemIndex, _itemCount,
                    _rewardType, _firstTimeCash, _type, _vipPoint,

                    _CountryCode, _platform, _eventType, _icon);

            // Only ID, _code and _index are handed to Add as keys. Platform and event type travel
            // inside the item, which is why the Find methods below filter assetDataList on those
            // fields.
            return Add(ID, _code, _index, data);
        }

        //-------------------------------------------------------------------------------
        // 설명_ : 기본 기초 데이터
        //-------------------------------------------------------------------------------
        public override void RegistryDefaultData()
        {
            //----------------------------------------------
            // 1. 보석 (한국 - 안드로이드)
            //----------------------------------------------
            RegistData(0, 62000001, 0, 1000001, "gem_30", 30, 0, "gem_30", 3300.0f, 0, 0, 0, 15, 0, 30, "kor", "kor_android", 0, "icon_won");
            // Each gem row keeps the same _name and _innateNumber on every platform while
            // _ProductID varies by store. For example, this row and IDs 101, 202, 302, 2002 and
            // 3002 all carry gem_50 with innate number 1000002.
            RegistData(1, 62000002, 1, 1000002, "gem_50", 50, 0, "gem_50", 5500.0f, 0, 0, 0, 25, 0, 50, "kor", "kor_android", 0, "icon_won");
            RegistData(2, 62000003, 2, 1000003, "gem_100", 100, 0, "gem_100", 11000.0f, 0, 0, 0, 50, 0, 100, "kor", "kor_android", 0, "icon_won");
            // Here _BuyCash (330) exceeds the number in _name (300). _firstTimeCash is half of the
            // number in _name (150) and _vipPoint equals it (300), rather than following _BuyCash.
            // The next two rows repeat this with 570/250/500 and 1200/500/1000.
            RegistData(3, 62000004, 3, 1000004, "gem_300", 330, 0, "gem_300", 33000.0f, 0, 0, 0, 150, 0, 300, "kor", "kor_android", 0, "icon_won");
            RegistData(4, 62000005, 4, 1000005, "gem_500", 570, 0, "gem_500", 55000.0f, 0, 0, 0, 250, 0, 500, "kor", "kor_android", 0, "icon_won");
            RegistData(5, 62000006, 5, 1000006, "gem_1000", 1200, 0, "gem_1000", 110000.0f, 0, 0, 0, 500, 0, 1000, "kor", "kor_android", 0, "icon_won");
            // Gift rows restart _index at 0, set _rewardType 29 and leave _firstTimeCash at 0.
            // They still share _platform and event type 0 with the gem rows above.
            RegistData(6, 62000051, 0, 1005001, "gift_100", 100, 0, "gift_100", 11000.0f, 0, 0, 29, 0, 0, 100, "kor", "kor_android", 0, "icon_won");
            RegistData(7, 62000052, 1, 1005002, "gift_300", 300, 0, "gift_300", 33000.0f, 0, 0, 29, 0, 0, 300, "kor", "kor_android", 0, "icon_won");
            RegistData(8, 62000053, 2, 1005003, "gift_500", 500, 0, "gift_500", 55000.0f, 0, 0, 29, 0, 0, 500, "kor", "kor_android", 0, "icon_won");


            //----------------------------------------------
            // 2. 보석 (한국 - iOS)
            //----------------------------------------------
            RegistData(100, 62000101, 0, 1000001, "evvafen.roguelife.gem_30", 30, 0, "gem_30", 2.99f, 0, 0, 0, 15, 0, 30, "kor", "kor_ios", 0, "icon_dollar");
            // The iOS block reuses the Android rows' _index, _innateNumber and _name but has its
            // own ID range (100 and up), _code range and _ProductID strings. Its _cost values
            // follow their own scale, for example 2.99 here against 3300.0 for the same gem_30 on
            // Android. This block registers no gift rows.
            RegistData(101, 62000102, 1, 1000002, "evvafen.roguelife.gem_50", 50, 0, "gem_50", 4.99f, 0, 0, 0, 25, 0, 50, "kor", "kor_ios", 0, "icon_dollar");
            RegistData(102, 62000103, 2, 1000003, "evvafen.roguelife.gem_100", 100, 0, "gem_100", 9.99f, 0, 0, 0, 50, 0, 100, "kor", "kor_ios", 0, "icon_dollar");
            // The product ID text ends in 330 while _name stays gem_300. Across platforms, the
            // same product is lined up by _name and _innateNumber, not by the product ID.
            RegistData(103, 62000104, 3, 1000004, "evvafen.roguelife.gem_330", 330, 0, "gem_300", 29.99f, 0, 0, 0, 150, 0, 300, "kor", "kor_ios", 0, "icon_dollar");
            RegistData(104, 62000105, 4, 1000005, "evvafen.roguelife.gem_570", 570, 0, "gem_500", 49.99f, 0, 0, 0, 250, 0, 500, "kor", "kor_ios", 0, "icon_dollar");
            RegistData(105, 62000106, 5, 1000006, "evvafen.roguelife.gem_1200", 1200, 0, "gem_1000", 99.99f, 0, 0, 0, 500, 0, 1000, "kor", "kor_ios", 0, "icon_dollar");

            //----------------------------------------------
            // 3. 보석 (필리핀 - 안드로이드)
            //----------------------------------------------
            RegistData(201, 62000201, 0, 1000001, "evvafen.roguelife.gem_30", 30, 0, "gem_30", 90.0f, 0, 0, 0, 15, 0, 30, "phl", "phl_android", 0, "icon_peso");
            // The Philippine block starts at ID 201, so ID equals _index plus 201 here. Its
            // _ProductID strings are identical to those of kor_ios, so a product ID only
            // identifies a row when paired with _platform.
            RegistData(202, 62000202, 1, 1000002, "evvafen.roguelife.gem_50", 50, 0, "gem_50", 150.0f, 0, 0, 0, 25, 0, 50, "phl", "phl_android", 0, "icon_peso");
            RegistData(203, 62000203, 2, 1000003, "evvafen.roguelife.gem_100", 100, 0, "gem_100", 300.0f, 0, 0, 0, 50, 0, 100, "phl", "phl_android", 0, "icon_peso");
            RegistData(204, 62000204, 3, 1000004, "evvafen.roguelife.gem_330", 330, 0, "gem_300", 900.0f, 0, 0, 0, 150, 0, 300, "phl", "phl_android", 0, "icon_peso");
            RegistData(205, 62000205, 4, 1000005, "evvafen.roguelife.gem_570", 570, 0, "gem_500", 1500.0f, 0, 0, 0, 250, 0, 500, "phl", "phl_android", 0, "icon_peso");
            RegistData(206, 62000206, 5, 1000006, "evvafen.roguelife.gem_1200", 1200, 0, "gem_1000", 3000.0f, 0, 0, 0, 500, 0, 1000, "phl", "phl_android", 0, "icon_peso");
            // As on kor_android, these gift rows reuse indices 0 to 2 alongside the gem rows under
            // event type 0.
            RegistData(207, 62000251, 0, 1005001, "evvafen.roguelife.gift_100", 100, 0, "gift_100", 300.0f, 0, 0, 29, 0, 0, 100, "phl", "phl_android", 0, "icon_peso");
            RegistData(208, 62000252, 1, 1005002, "evvafen.roguelife.gift_300", 300, 0, "gift_300", 900.0f, 0, 0, 29, 0, 0, 300, "phl", "phl_android", 0, "icon_peso");
            RegistData(209, 62000253, 2, 1005003, "evvafen.roguelife.gift_500", 500, 0, "gift_500", 1500.0f, 0, 0, 29, 0, 0, 500, "phl", "phl_android", 0, "icon_peso");

            //----------------------------------------------
            // 4. 보석 (필리핀 - iOS)
            //----------------------------------------------
            RegistData(301, 62000301, 0, 1000001, "evvafen.roguelife.gem_30", 30, 0, "gem_30", 1.99f, 0, 0, 0, 15, 0, 30, "phl", "phl_ios", 0, "icon_dollar");
            // Mirrors the phl_android gem rows with IDs 301 to 306 and, like kor_ios, has no gift
            // rows.
            RegistData(302, 62000302, 1, 1000002, "evvafen.roguelife.gem_50", 50, 0, "gem_50", 3.99f, 0, 0, 0, 25, 0, 50, "phl", "phl_ios", 0, "icon_dollar");
            RegistData(303, 62000303, 2, 1000003, "evvafen.roguelife.gem_100", 100, 0, "gem_100", 6.99f, 0, 0, 0, 50, 0, 100, "phl", "phl_ios", 0, "icon_dollar");
            RegistData(304, 62000304, 3, 1000004, "evvafen.roguelife.gem_330", 330, 0, "gem_300", 19.99f, 0, 0, 0, 150, 0, 300, "phl", "phl_ios", 0, "icon_dollar");
            RegistData(305, 62000305, 4, 1000005, "evvafen.roguelife.gem_570", 570, 0, "gem_500", 32.99f, 0, 0, 0, 250, 0, 500, "phl", "phl_ios", 0, "icon_dollar");
            RegistData(306, 62000306, 5, 1000006, "evvafen.roguelife.gem_1200", 1200, 0, "gem_1000", 64.99f, 0, 0, 0, 500, 0, 1000, "phl", "phl_ios", 0, "icon_dollar");

            //----------------------------------------------
            // 5. 패키지 상품 (한국 - 안드로이드), 이벤트타입 = 1
            //----------------------------------------------
            RegistData(1000, 62000011, 0, 1100001, "package_bowman", 0, 0, "package_bowman", 10890.0f, 64000001, 1, 26, 0, 1, 100, "kor", "kor_android", 1, "icon_won");
            // Package rows use event type 1, innate numbers 1100001 to 1100008 and _index 0 to 7,
            // so each index resolves to one row per platform. Rows with a nonzero _itemIndex set
            // _itemCount 1 and _BuyCash 0. The 30days_1 row instead grants _BuyCash 30 with
            // _BonusCash 10 and no item. _firstTimeCash is 0 in every package row.
            RegistData(1001, 62000012, 1, 1100002, "30days_1", 30, 10, "30days_1", 10890.0f, 0, 0, 27, 0, 2, 100, "kor", "kor_android", 1, "icon_won");
            RegistData(1002, 60000013, 2, 1100003, "package_firstbuygem", 500, 0, "package_firstbuygem", 32890.0f, 0, 0, 0, 0, 1, 300, "kor", "kor_android", 1, "icon_won");
            RegistData(1003, 62000014, 3, 1100004, "package_arthur", 0, 0, "package_arthur", 5500.0f, 64000002, 1, 26, 0, 1, 50, "kor", "kor_android", 1, "icon_won");
            RegistData(1004, 62000015, 4, 1100005, "package_khan", 0, 0, "package_khan", 5500.0f, 64000003, 1, 26, 0, 1, 50, "kor", "kor_android", 1, "icon_won");
            RegistData(1005, 62000016, 5, 1100006, "package_jeanne", 0, 0, "package_jeanne", 5500.0f, 64000004, 1, 26, 0, 1, 50, "kor", "kor_android", 1, "icon_won");
            RegistData(1006, 62000017, 6, 1100007, "package_1000", 0, 0, "package_1000", 1100.0f, 64000005, 1, 26, 0, 1, 10, "kor", "kor_android", 1, "icon_won");
            // This row and 30days_1 are the packages with _type 2; every other package uses 1.
            // _rewardType 28 appears only on package_glowup rows.
            RegistData(1007, 62000018, 7, 1100008, "package_glowup", 0, 0, "package_glowup", 27500.0f, 64000006, 1, 28, 0, 2, 250, "kor", "kor_android", 1, "icon_won");

            //----------------------------------------------
            // 6. 패키지 상품(한국 - iOS), 이벤트타입 = 1
            //----------------------------------------------
            RegistData(1100, 62000111, 0, 1100001, "evvafen.roguelife.package_vin", 0, 0, "package_bowman", 9.99f, 64000001, 1, 26, 0, 1, 100, "kor", "kor_ios", 1, "icon_dollar");
            // Every _ProductID in this block differs from its _name, for example package_vin
            // against package_bowman. The Android and iOS purchase of one package therefore match
            // only through _name and _innateNumber.
            RegistData(1101, 62000112, 1, 1100002, "evvafen.roguelife.package_30days", 30, 10, "30days_1", 9.99f, 0, 0, 27, 0, 2, 100, "kor", "kor_ios", 1, "icon_dollar");
            RegistData(1102, 62000113, 2, 1100003, "evvafen.roguelife.package_1chance", 500, 0, "package_firstbuygem", 29.99f, 0, 0, 0, 0, 1, 300, "kor", "kor_ios", 1, "icon_dollar");
            RegistData(1103, 62000114, 3, 1100004, "evvafen.roguelife.package_arthur", 0, 0, "package_arthur", 4.99f, 64000002, 1, 26, 0, 1, 50, "kor", "kor_ios", 1, "icon_dollar");
            RegistData(1104, 62000115, 4, 1100005, "evvafen.roguelife.package_khan", 0, 0, "package_khan", 4.99f, 64000003, 1, 26, 0, 1, 50, "kor", "kor_ios", 1, "icon_dollar");
            RegistData(1105, 62000116, 5, 1100006, "evvafen.roguelife.package_jeanne", 0, 0, "package_jeanne", 4.99f, 64000004, 1, 26, 0, 1, 50, "kor", "kor_ios", 1, "icon_dollar");
            RegistData(1106, 62000117, 6, 1100007, "evvafen.roguelife.package_1000", 0, 0, "package_1000", 0.99f, 64000005, 1, 26, 0, 1, 10, "kor", "kor_ios", 1, "icon_dollar");
            RegistData(1107, 62000118, 7, 1100008, "evvafen.roguelife.package_glowup", 0, 0, "package_glowup", 24.99f, 64000006, 1, 28, 0, 2, 250, "kor", "kor_ios", 1, "icon_dollar");

            //----------------------------------------------
            // 7. 패키지 상품 (필리핀 - 안드로이드), 이벤트타입 = 1
            RegistData(1201, 62000211, 0, 1100001, "evvafen.roguelife.package_vin", 0, 0, "package_bowman", 240.0f, 64000001, 1, 26, 0, 1, 100, "phl", "phl_android", 1, "icon_peso");
            // Philippine package IDs start at 1201, and the product ID strings repeat those of
            // kor_ios. This again leaves _platform as the field that separates the rows.
            RegistData(1202, 62000212, 1, 1100002, "evvafen.roguelife.package_30days", 30, 10, "30days_1", 240.0f, 0, 0, 27, 0, 2, 100, "phl", "phl_android", 1, "icon_peso");
            RegistData(1203, 62000213, 2, 1100003, "evvafen.roguelife.package_1chance", 500, 0, "package_firstbuygem", 750.0f, 0, 0, 0, 0, 1, 300, "phl", "phl_android", 1, "icon_peso");
            RegistData(1204, 62000214, 3, 1100004, "evvafen.roguelife.package_arthur", 0, 0, "package_arthur", 240.0f, 64000002, 1, 26, 0, 1, 50, "phl", "phl_android", 1, "icon_peso");
            RegistData(1205, 62000215, 4, 1100005, "evvafen.roguelife.package_khan", 0, 0, "package_khan", 240.0f, 64000003, 1, 26, 0, 1, 50, "phl", "phl_android", 1, "icon_peso");
            RegistData(1206, 62000216, 5, 1100006, "evvafen.roguelife.package_jeanne", 0, 0, "package_jeanne", 240.0f, 64000004, 1, 26, 0, 1, 50, "phl", "phl_android", 1, "icon_peso");
            RegistData(1207, 62000217, 6, 1100007, "evvafen.roguelife.package_1000", 0, 0, "package_1000", 40.0f, 64000005, 1, 26, 0, 1, 10, "phl", "phl_android", 1, "icon_peso");
            RegistData(1208, 62000218, 7, 1100008, "evvafen.roguelife.package_glowup", 0, 0, "package_glowup", 550.0f, 64000006, 1, 28, 0, 2, 250, "phl", "phl_android", 1, "icon_peso");

            //----------------------------------------------
            // 8. 패키지 상품(필리핀 - iOS), 이벤트타입 = 1
            //----------------------------------------------
            RegistData(1301, 62000311, 0, 1100001, "evvafen.roguelife.package_vin", 0, 0, "package_bowman", 5.99f, 64000001, 1, 26, 0, 1, 100, "phl", "phl_ios", 1, "icon_dollar");
            // Same package set, indices and innate numbers as phl_android, with IDs 1301 to 1308
            // and _platform phl_ios.
            RegistData(1302, 62000312, 1, 1100002, "evvafen.roguelife.package_30days", 30, 10, "30days_1", 5.99f, 0, 0, 27, 0, 2, 100, "phl", "phl_ios", 1, "icon_dollar");
            RegistData(1303, 62000313, 2, 1100003, "evvafen.roguelife.package_1chance", 500, 0, "package_firstbuygem", 16.99f, 0, 0, 0, 0, 1, 300, "phl", "phl_ios", 1, "icon_dollar");
            RegistData(1304, 62000314, 3, 1100004, "evvafen.roguelife.package_arthur", 0, 0, "package_arthur", 5.99f, 64000002, 1, 26, 0, 1, 50, "phl", "phl_ios", 1, "icon_dollar");
            RegistData(1305, 62000315, 4, 1100005, "evvafen.roguelife.package_khan", 0, 0, "package_khan", 5.99f, 64000003, 1, 26, 0, 1, 50, "phl", "phl_ios", 1, "icon_dollar");
            RegistData(1306, 62000316, 5, 1100006, "evvafen.roguelife.package_jeanne", 0, 0, "package_jeanne", 5.99f, 64000004, 1, 26, 0, 1, 50, "phl", "phl_ios", 1, "icon_dollar");
            RegistData(1307, 62000317, 6, 1100007, "evvafen.roguelife.package_1000", 0, 0, "package_1000", 0.99f, 64000005, 1, 26, 0, 1, 10, "phl", "phl_ios", 1, "icon_dollar");
            RegistData(1308, 62000318, 7, 1100008, "evvafen.roguelife.package_glowup", 0, 0, "package_glowup", 24.99f, 64000006, 1, 28, 0, 2, 250, "phl", "phl_ios", 1, "icon_dollar");

            //----------------------------------------------
            // 9. 보석 (한국 - 원스토어)
            //----------------------------------------------
            RegistData(2001, 62002001, 0, 1000001, "0910050213", 30, 0, "gem_30", 3300.0f, 0, 0, 0, 15, 0, 30, "kor", "onestore_android", 0, "icon_won");
            // Apart from IDs starting at 2001, codes starting at 62002001, its own _ProductID
            // strings and _platform, these gem rows copy the kor_android values, including _cost.
            // No gift rows are registered under event type 0 for this platform.
            RegistData(2002, 62002002, 1, 1000002, "0910050216", 50, 0, "gem_50", 5500.0f, 0, 0, 0, 25, 0, 50, "kor", "onestore_android", 0, "icon_won");
            RegistData(2003, 62002003, 2, 1000003, "0910050217", 100, 0, "gem_100", 11000.0f, 0, 0, 0, 50, 0, 100, "kor", "onestore_android", 0, "icon_won");
            RegistData(2004, 62002004, 3, 1000004, "0910050219", 330, 0, "gem_300", 33000.0f, 0, 0, 0, 150, 0, 300, "kor", "onestore_android", 0, "icon_won");
            RegistData(2005, 62002005, 4, 1000005, "0910050220", 570, 0, "gem_500", 55000.0f, 0, 0, 0, 250, 0, 500, "kor", "onestore_android", 0, "icon_won");
            RegistData(2006, 62002006, 5, 1000006, "0910050221", 1200, 0, "gem_1000", 110000.0f, 0, 0, 0, 500, 0, 1000, "kor", "onestore_android", 0, "icon_won");

            //----------------------------------------------
            // 10. 패키지 상품 (한국 - 원스토어), 이벤트타입 = 1
            //----------------------------------------------
            RegistData(2101, 62002101, 0, 1100001, "0910050226", 0, 0, "package_bowman", 10890.0f, 64000001, 1, 26, 0, 1, 100, "kor", "onestore_android", 1, "icon_won");
            RegistData(2102, 62002102, 1, 1100002, "0910050224", 30, 10, "30days_1", 10890.0f, 0, 0, 27, 0, 2, 100, "kor", "onestore_android", 1, "icon_won");
            RegistData(2103, 62002103, 2, 1100003, "0910050225", 500, 0, "package_firstbuygem", 32890.0f, 0, 0, 0, 0, 1, 300, "kor", "onestore_android", 1, "icon_won");
            RegistData(2104, 62002104, 3, 1100004, "0910050231", 0, 0, "package_arthur", 5500.0f, 64000002, 1, 26, 0, 1, 50, "kor", "onestore_android", 1, "icon_won");
            RegistData(2105, 62002105, 4, 1100005, "0910050233", 0, 0, "package_khan", 5500.0f, 64000003, 1, 26, 0, 1, 50, "kor", "onestore_android", 1, "icon_won");
            RegistData(2106, 62002106, 5, 1100006, "0910050234", 0, 0, "package_jeanne", 5500.0f, 64000004, 1, 26, 0, 1, 50, "kor", "onestore_android", 1, "icon_won");
            RegistData(2107, 62002107, 6, 1100007, "0910050236", 0, 0, "package_1000", 1100.0f, 64000005, 1, 26, 0, 1, 10, "kor", "onestore_android", 1, "icon_won");
            RegistData(2108, 62002108, 7, 1100008, "0910054559", 0, 0, "package_glowup", 27500.0f, 64000006, 1, 28, 0, 2, 250, "kor", "onestore_android", 1, "icon_won");
            // The only gift row registered with event type 1, and it takes index 8 after the
            // packages. On onestore_android it is therefore returned by FindList(platform, 1) and
            // not by FindList(platform, 0), the reverse of the gift rows on kor_android and
            // phl_android.
            RegistData(2109, 62002109, 8, 1005001, "0910055827", 100, 0, "gift_100", 11000.0f, 0, 0, 29, 0, 0, 100, "kor", "onestore_android", 1, "icon_won");

            //----------------------------------------------
            // 11. 보석 (중국 - 안드로이드)
            //----------------------------------------------
            RegistData(3001, 62003001, 0, 1000001, "30个钻石", 30, 0, "gem_30", 12.0f, 0, 0, 0, 15, 0, 12, "chn", "chn_android", 0, "icon_yen");
            // Chinese gem rows keep the shared _innateNumber and _name but grant different
            // _BuyCash (30, 75, 150, 520, 888, 2016). In every chn row, gem or package, _vipPoint
            // equals the _cost value, for example 30 and 30.0 here.
            RegistData(3002, 62003002, 1, 1000002, "75个钻石", 75, 0, "gem_50", 30.0f, 0, 0, 0, 38, 0, 30, "chn", "chn_android", 0, "icon_yen");
            RegistData(3003, 62003003, 2, 1000003, "150个钻石", 150, 0, "gem_100", 60.0f, 0, 0, 0, 75, 0, 60, "chn", "chn_android", 0, "icon_yen");
            RegistData(3004, 62003004, 3, 1000004, "520个钻石", 520, 0, "gem_300", 188.0f, 0, 0, 0, 260, 0, 188, "chn", "chn_android", 0, "icon_yen");
            RegistData(3005, 62003005, 4, 1000005, "888个钻石", 888, 0, "gem_500", 298.0f, 0, 0, 0, 450, 0, 298, "chn", "chn_android", 0, "icon_yen");
            RegistData(3006, 62003006, 5, 1000006, "2016个钻石", 2016, 0, "gem_1000", 648.0f, 0, 0, 0, 1008, 0, 648, "chn", "chn_android", 0, "icon_yen");

            //----------------------------------------------
            // 12. 패키지 상품 (중국 - 안드로이드), 이벤트타입 = 1
            //----------------------------------------------
            RegistData(3051, 62003051, 0, 2100001, "文森特终极礼包", 0, 0, "package_bowman", 40.0f, 64000001, 1, 26, 0, 1, 40, "chn", "chn_android", 1, "icon_yen");
            // Chinese packages use innate numbers 2100001 to 2100008 instead of the 1100001 range
            // used on the other platforms. FindItem(platform, innateNumber) on chn_android or
            // chn_ios must therefore be given the 21… number.
            RegistData(3052, 62003052, 1, 2100002, "30天钻石礼包", 30, 10, "30days_1", 40.0f, 0, 0, 27, 0, 2, 40, "chn", "chn_android", 1, "icon_yen");
            RegistData(3053, 62003053, 2, 2100003, "限量钻石大礼包", 500, 0, "package_firstbuygem", 118.0f, 0, 0, 0, 0, 1, 118, "chn", "chn_android", 1, "icon_yen");
            RegistData(3054, 62003054, 3, 2100004, "亚瑟专属套装礼包", 0, 0, "package_arthur", 18.0f, 64000002, 1, 26, 0, 1, 18, "chn", "chn_android", 1, "icon_yen");
            RegistData(3055, 62003055, 4, 2100005, "卡恩专属套装礼包", 0, 0, "package_khan", 18.0f, 64000003, 1, 26, 0, 1, 18, "chn", "chn_android", 1, "icon_yen");
            RegistData(3056, 62003056, 5, 2100006, "詹娜专属套装礼包", 0, 0, "package_jeanne", 18.0f, 64000004, 1, 26, 0, 1, 18, "chn", "chn_android", 1, "icon_yen");
            RegistData(3057, 62003057, 6, 2100007, "新手礼包", 0, 0, "package_1000", 6.0f, 64000005, 1, 26, 0, 1, 6, "chn", "chn_android", 1, "icon_yen");
            RegistData(3058, 62003058, 7, 2100008, "30天成长礼包", 0, 0, "package_glowup", 113.0f, 64000006, 1, 28, 0, 2, 113, "chn", "chn_android", 1, "icon_yen");

            //----------------------------------------------
            // 13. 보석 (중국 - iOS)
            //----------------------------------------------
            RegistData(3501, 62003101, 0, 1000001, "roguelife_1", 30, 0, "gem_30", 12.0f, 0, 0, 0, 15, 0, 12, "chn", "chn_ios", 0, "icon_yen");
            // Repeats the chn_android gem values. IDs start at 3501 while codes start at 62003101,
            // so ID and _code are independent values here rather than one derived from the other.
            RegistData(3502, 62003102, 1, 1000002, "roguelife_2", 75, 0, "gem_50", 30.0f, 0, 0, 0, 38, 0, 30, "chn", "chn_ios", 0, "icon_yen");
            RegistData(3503, 62003103, 2, 1000003, "roguelife_3", 150, 0, "gem_100", 60.0f, 0, 0, 0, 75, 0, 60, "chn", "chn_ios", 0, "icon_yen");
            RegistData(3504, 62003104, 3, 1000004, "roguelife_4", 520, 0, "gem_300", 188.0f, 0, 0, 0, 260, 0, 188, "chn", "chn_ios", 0, "icon_yen");
            RegistData(3505, 62003105, 4, 1000005, "roguelife_5", 888, 0, "gem_500", 298.0f, 0, 0, 0, 450, 0, 298, "chn", "chn_ios", 0, "icon_yen");
            RegistData(3506, 62003106, 5, 1000006, "roguelife_6", 2016, 0, "gem_1000", 648.0f, 0, 0, 0, 1008, 0, 648, "chn", "chn_ios", 0, "icon_yen");

            //----------------------------------------------
            // 14. 패키지 상품(중국 - iOS), 이벤트타입 = 1
            //----------------------------------------------
            RegistData(3552, 62003151, 0, 2100001, "roguelife_19", 0, 0, "package_bowman", 40.0f, 64000001, 1, 26, 0, 1, 40, "chn", "chn_ios", 1, "icon_yen");
            // IDs in this block run 3552 to 3559 against codes 62003151 to 62003158. Neither
            // column is computed from the other, so both must be kept unique by hand when rows are
            // added.
            RegistData(3553, 62003152, 1, 2100002, "roguelife_12", 30, 10, "30days_1", 40.0f, 0, 0, 27, 0, 2, 40, "chn", "chn_ios", 1, "icon_yen");
            RegistData(3554, 62003153, 2, 2100003, "roguelife_8", 500, 0, "package_firstbuygem", 118.0f, 0, 0, 0, 0, 1, 118, "chn", "chn_ios", 1, "icon_yen");
            RegistData(3555, 62003154, 3, 2100004, "roguelife_18", 0, 0, "package_arthur", 18.0f, 64000002, 1, 26, 0, 1, 18, "chn", "chn_ios", 1, "icon_yen");
            RegistData(3556, 62003155, 4, 2100005, "roguelife_17", 0, 0, "package_khan", 18.0f, 64000003, 1, 26, 0, 1, 18, "chn", "chn_ios", 1, "icon_yen");
            RegistData(3557, 62003156, 5, 2100006, "roguelife_16", 0, 0, "package_jeanne", 18.0f, 64000004, 1, 26, 0, 1, 18, "chn", "chn_ios", 1, "icon_yen");
            RegistData(3558, 62003157, 6, 2100007, "roguelife_20", 0, 0, "package_1000", 6.0f, 64000005, 1, 26, 0, 1, 6, "chn", "chn_ios", 1, "icon_yen");
            RegistData(3559, 62003158, 7, 2100008, "roguelife_7", 0, 0, "package_glowup", 113.0f, 64000006, 1, 28, 0, 2, 113, "chn", "chn_ios", 1, "icon_yen");
        }

        /// <summary>
        /// Collects every item whose _platform equals the argument and whose _eventType matches, in
        /// assetDataList order. With no match the result is an empty list, never null. For example,
        /// FindList("kor_ios", 1) returns the eight package rows with IDs 1100 to 1107.
        /// </summary>
        public List<AssetBillingItem> FindList(string _platform, int _eventType)
        {
            List<AssetBillingItem> billingitemList = new List<AssetBillingItem>();

            List<AssetContext> listContext = assetDataList.FindAll(delegate (AssetContext item) {
                // String.CompareTo returns 0 only for equal strings. A null argument compares as
                // greater, so it matches no row, but an item whose own _platform were null would
                // throw here.
                return item._assetData._platform.CompareTo(_platform) == 0 && item._assetData._eventType == _eventType;
            });

            // FindAll yields AssetContext wrappers; this loop unwraps each one so the caller
            // receives AssetBillingItem values directly.
            foreach (AssetContext context in listContext)
            {
                billingitemList.Add(context._assetData);
            }

            return billingitemList;
        }

        /// <summary>
        /// Same filter without the event-type condition, so gem, gift and package rows come back
        /// together. For example, FindList("onestore_android") returns the 15 rows with IDs 2001 to
        /// 2006 and 2101 to 2109.
        /// </summary>
        public List<AssetBillingItem> FindList(string _platform)
        {
            List<AssetBillingItem> billingitemList = new List<AssetBillingItem>();

            List<AssetContext> listContext = assetDataList.FindAll(delegate (AssetContext item) {
                return item._assetData._platform.CompareTo(_platform) == 0;
            });

            foreach (AssetContext context in listContext)
            {
                billingitemList.Add(context._assetData);
            }

            return billingitemList;
        }

        /// <summary>
        /// Returns the first item matching platform, event type and index. When nothing matches it
        /// returns a newly constructed default AssetBillingItem instead of null, so callers cannot
        /// test the result for null. For example, FindItem("kor_android", 1, 7) yields ID 1007.
        /// </summary>
        public AssetBillingItem FindItem(string _platform, int _eventType, int _index)
        {
            // This instance is returned only when Find below yields null.
            AssetBillingItem item = new AssetBillingItem();

            // List.Find stops at the first match. On kor_android and phl_android under event type
            // 0, the gem and gift rows share indices 0 to 2, so for those indices the one that
            // comes earlier in assetDataList is returned.
            AssetContext data = assetDataList.Find(delegate (AssetContext item_) {
                return item_._assetData._platform.CompareTo(_platform) == 0 && item_._assetData._eventType == _eventType && item_._assetData._index == _index;
            });

            if(null != data)
            {
                return data._assetData;
            }

            return item;
        }

        /// <summary>
        /// Platform is part of this lookup because innate numbers repeat across platforms; 1000003,
        /// for instance, is registered on all seven. Within a single platform the registered innate
        /// numbers are distinct, so FindItem("phl_ios", 1000003) can only return ID 303. A miss
        /// again yields a default item.
        /// </summary>
        public AssetBillingItem FindItem(string _platform, int _innateNumber)
        {
            AssetBillingItem item = new AssetBillingItem();

            AssetContext data = assetDataList.Find(delegate (AssetContext item_) {
                // Event type is not checked here, so the onestore gift row under event type 1
                // (innate 1005001, ID 2109) is found the same way as gift rows registered under
                // event type 0.
                return item_._assetData._platform.CompareTo(_platform) == 0 && item_._assetData._innateNumber == _innateNumber;
            });

            if (null != data)
            {
                return data._assetData;
            }

            return item;
        }
    }
}
