/*
 * Holds fixed integer code tables for pets, maps, monsters and stage settings. It also has two
 * helpers that pack and unpack the decimal digit fields of item codes and map codes, and a helper
 * that seeds a list of story entries. The code tables are plain const ints that nothing in this
 * file reads. HiItemCode and HiMapCode keep a whole code and its decoded parts side by side;
 * HiItemCode's setters rebuild the code whenever a part changes. AssetStory_Helper turns each row
 * of RegistryDefaultData into an AssetStory through RegistData and hands it to the base class's
 * Add.
 */
using System;
using UnityEngine;

namespace GameAsset
{
    /// <summary>
    /// Only const ints, so every use is inlined at compile time. Changing a value needs callers
    /// recompiled, not just this class. Every value here is 70000000 plus the number in its name.
    /// </summary>
    public class defPetCode
    {
        #region Petcode
        /// <summary>
        /// Pet_0 through Pet_24: twenty-five consecutive values from 70000000.
        /// </summary>
        public const int Pet_0 = 70000000;
        public const int Pet_1 = 70000001;
        public const int Pet_2 = 70000002;
        public const int Pet_3 = 70000003;
        public const int Pet_4 = 70000004;
        public const int Pet_5 = 70000005;
        public const int Pet_6 = 70000006;
        public const int Pet_7 = 70000007;
        public const int Pet_8 = 70000008;
        public const int Pet_9 = 70000009;
        public const int Pet_10 = 70000010;
        public const int Pet_11 = 70000011;
        public const int Pet_12 = 70000012;
        public const int Pet_13 = 70000013;
        public const int Pet_14 = 70000014;
        public const int Pet_15 = 70000015;
        public const int Pet_16 = 70000016;
        public const int Pet_17 = 70000017;
        public const int Pet_18 = 70000018;
        public const int Pet_19 = 70000019;
        public const int Pet_20 = 70000020;
        public const int Pet_21 = 70000021;
        public const int Pet_22 = 70000022;
        public const int Pet_23 = 70000023;
        public const int Pet_24 = 70000024;
        #endregion
        #region Skillcode
        /// <summary>
        /// Pet_100 through Pet_124 start at offset 100, so they can never collide with the first
        /// block while that block stays under 100 entries.
        /// </summary>
        public const int Pet_100 = 70000100;
        public const int Pet_101 = 70000101;
        public const int Pet_102 = 70000102;
        public const int Pet_103 = 70000103;
        public const int Pet_104 = 70000104;
        public const int Pet_105 = 70000105;
        public const int Pet_106 = 70000106;
        public const int Pet_107 = 70000107;
        public const int Pet_108 = 70000108;
        public const int Pet_109 = 70000109;
        public const int Pet_110 = 70000110;
        public const int Pet_111 = 70000111;
        public const int Pet_112 = 70000112;
        public const int Pet_113 = 70000113;
        public const int Pet_114 = 70000114;
        public const int Pet_115 = 70000115;
        public const int Pet_116 = 70000116;
        public const int Pet_117 = 70000117;
        public const int Pet_118 = 70000118;
        public const int Pet_119 = 70000119;
        public const int Pet_120 = 70000120;
        public const int Pet_121 = 70000121;
        public const int Pet_122 = 70000122;
        public const int Pet_123 = 70000123;
        public const int Pet_124 = 70000124;
        #endregion
        #region SkillGrow
        /// <summary>
        /// Pet_200 through Pet_224 start at offset 200, mirroring the two blocks above with the
        /// same 25-entry width.
        /// </summary>
        public const int Pet_200 = 70000200;
        public const int Pet_201 = 70000201;
        public const int Pet_202 = 70000202;
        public const int Pet_203 = 70000203;
        public const int Pet_204 = 70000204;
        public const int Pet_205 = 70000205;
        public const int Pet_206 = 70000206;
        public const int Pet_207 = 70000207;
        public const int Pet_208 = 70000208;
        public const int Pet_209 = 70000209;
        public const int Pet_210 = 70000210;
        public const int Pet_211 = 70000211;
        public const int Pet_212 = 70000212;
        public const int Pet_213 = 70000213;
        public const int Pet_214 = 70000214;
        public const int Pet_215 = 70000215;
        public const int Pet_216 = 70000216;
        public const int Pet_217 = 70000217;
        public const int Pet_218 = 70000218;
        public const int Pet_219 = 70000219;
        public const int Pet_220 = 70000220;
        public const int Pet_221 = 70000221;
        public const int Pet_222 = 70000222;
        public const int Pet_223 = 70000223;
        public const int Pet_224 = 70000224;
        #endregion
    }
    #region 11010100
    /// <summary>
    /// Map constants share the nine-digit layout that HiMapCode decodes. Low three digits are the
    /// index, the thousands digit is the grade, and the digits from ten-thousands up (mod 1000) are
    /// the level.
    /// </summary>
    public class defMapCode
    {
        /// <summary>
        /// Through HiMapCode's getters, Map0 (100011000) reads as index 0, grade 1, level 1. Map24
        /// (100251024) reads as index 24, grade 1, level 25. In this block the index follows the
        /// name and the grade is always 1.
        /// </summary>
        public const int Map0 = 100011000;
        public const int Map1 = 100021001;
        public const int Map2 = 100031002;
        public const int Map3 = 100041003;
        public const int Map4 = 100051004;
        public const int Map5 = 100061005;
        public const int Map6 = 100071006;
        public const int Map7 = 100081007;
        public const int Map8 = 100091008;
        public const int Map9 = 100101009;
        public const int Map10 = 100111010;
        public const int Map11 = 100121011;
        public const int Map12 = 100131012;
        public const int Map13 = 100141013;
        public const int Map14 = 100151014;
        public const int Map15 = 100161015;
        public const int Map16 = 100171016;
        public const int Map17 = 100181017;
        public const int Map18 = 100191018;
        public const int Map19 = 100201019;
        public const int Map20 = 100211020;
        public const int Map21 = 100221021;
        public const int Map22 = 100231022;
        public const int Map23 = 100241023;
        public const int Map24 = 100251024;


        /// <summary>
        /// These decode with grade 2 and levels 26 to 50. The index is the name minus 100, e.g.
        /// Map100 = 100262000 gives index 0, grade 2, level 26.
        /// </summary>
        public const int Map100 = 100262000;
        public const int Map101 = 100272001;
        public const int Map102 = 100282002;
        public const int Map103 = 100292003;
        public const int Map104 = 100302004;
        public const int Map105 = 100312005;
        public const int Map106 = 100322006;
        public const int Map107 = 100332007;
        public const int Map108 = 100342008;
        public const int Map109 = 100352009;
        public const int Map110 = 100362010;
        public const int Map111 = 100372011;
        public const int Map112 = 100382012;
        public const int Map113 = 100392013;
        public const int Map114 = 100402014;
        public const int Map115 = 100412015;
        public const int Map116 = 100422016;
        public const int Map117 = 100432017;
        public const int Map118 = 100442018;
        public const int Map119 = 100452019;
        public const int Map120 = 100462020;
        public const int Map121 = 100472021;
        public const int Map122 = 100482022;
        public const int Map123 = 100492023;
        public const int Map124 = 100502024;


        /// <summary>
        /// These decode with grade 3 and levels 51 to 75. The level keeps counting up from the
        /// previous block, so level alone is unique across all 75 map constants.
        /// </summary>
        public const int Map200 = 100513000;
        public const int Map201 = 100523001;
        public const int Map202 = 100533002;
        public const int Map203 = 100543003;
        public const int Map204 = 100553004;
        public const int Map205 = 100563005;
        public const int Map206 = 100573006;
        public const int Map207 = 100583007;
        public const int Map208 = 100593008;
        public const int Map209 = 100603009;
        public const int Map210 = 100613010;
        public const int Map211 = 100623011;
        public const int Map212 = 100633012;
        public const int Map213 = 100643013;
        public const int Map214 = 100653014;
        public const int Map215 = 100663015;
        public const int Map216 = 100673016;
        public const int Map217 = 100683017;
        public const int Map218 = 100693018;
        public const int Map219 = 100703019;
        public const int Map220 = 100713020;
        public const int Map221 = 100723021;
        public const int Map222 = 100733022;
        public const int Map223 = 100743023;
        public const int Map224 = 100753024;
        /// <summary>
        /// Breaks the pattern above. Under HiMapCode's getters it reads as index 999, grade 0,
        /// level 0, so it matches none of the levels used by the MapN constants.
        /// </summary>
        public const int MapEnd = 100000999;
    }
    #endregion
    #region 20020200
    /// <summary>
    /// Monster constants are 200000000 plus an offset. Mon values use offsets below 1000, and Boss
    /// values start at offset 1000, which keeps the two ranges apart.
    /// </summary>
    public class defMonCode
    {
        /// <summary>
        /// Mon0 to Mon24: each value equals the base plus the name's number.
        /// </summary>
        public const int Mon0 = 200000000;
        public const int Mon1 = 200000001;
        public const int Mon2 = 200000002;
        public const int Mon3 = 200000003;
        public const int Mon4 = 200000004;
        public const int Mon5 = 200000005;
        public const int Mon6 = 200000006;
        public const int Mon7 = 200000007;
        public const int Mon8 = 200000008;
        public const int Mon9 = 200000009;
        public const int Mon10 = 200000010;
        public const int Mon11 = 200000011;
        public const int Mon12 = 200000012;
        public const int Mon13 = 200000013;
        public const int Mon14 = 200000014;
        public const int Mon15 = 200000015;
        public const int Mon16 = 200000016;
        public const int Mon17 = 200000017;
        public const int Mon18 = 200000018;
        public const int Mon19 = 200000019;
        public const int Mon20 = 200000020;
        public const int Mon21 = 200000021;
        public const int Mon22 = 200000022;
        public const int Mon23 = 200000023;
        public const int Mon24 = 200000024;

        /// <summary>
        /// Same base-plus-name rule, offsets 100 to 124.
        /// </summary>
        public const int Mon100 = 200000100;
        public const int Mon101 = 200000101;
        public const int Mon102 = 200000102;
        public const int Mon103 = 200000103;
        public const int Mon104 = 200000104;
        public const int Mon105 = 200000105;
        public const int Mon106 = 200000106;
        public const int Mon107 = 200000107;
        public const int Mon108 = 200000108;
        public const int Mon109 = 200000109;
        public const int Mon110 = 200000110;
        public const int Mon111 = 200000111;
        public const int Mon112 = 200000112;
        public const int Mon113 = 200000113;
        public const int Mon114 = 200000114;
        public const int Mon115 = 200000115;
        public const int Mon116 = 200000116;
        public const int Mon117 = 200000117;
        public const int Mon118 = 200000118;
        public const int Mon119 = 200000119;
        public const int Mon120 = 200000120;
        public const int Mon121 = 200000121;
        public const int Mon122 = 200000122;
        public const int Mon123 = 200000123;
        public const int Mon124 = 200000124;

        /// <summary>
        /// Same base-plus-name rule, offsets 200 to 224; the highest Mon value is 200000224.
        /// </summary>
        public const int Mon200 = 200000200;
        public const int Mon201 = 200000201;
        public const int Mon202 = 200000202;
        public const int Mon203 = 200000203;
        public const int Mon204 = 200000204;
        public const int Mon205 = 200000205;
        public const int Mon206 = 200000206;
        public const int Mon207 = 200000207;
        public const int Mon208 = 200000208;
        public const int Mon209 = 200000209;
        public const int Mon210 = 200000210;
        public const int Mon211 = 200000211;
        public const int Mon212 = 200000212;
        public const int Mon213 = 200000213;
        public const int Mon214 = 200000214;
        public const int Mon215 = 200000215;
        public const int Mon216 = 200000216;
        public const int Mon217 = 200000217;
        public const int Mon218 = 200000218;
        public const int Mon219 = 200000219;
        public const int Mon220 = 200000220;
        public const int Mon221 = 200000221;
        public const int Mon222 = 200000222;
        public const int Mon223 = 200000223;
        public const int Mon224 = 200000224;

        /// <summary>
        /// Boss0 to Boss7 are 200001000 plus the name's number.
        /// </summary>
        public const int Boss0 = 200001000;
        public const int Boss1 = 200001001;
        public const int Boss2 = 200001002;
        public const int Boss3 = 200001003;
        public const int Boss4 = 200001004;
        public const int Boss5 = 200001005;
        public const int Boss6 = 200001006;
        public const int Boss7 = 200001007;
        /// <summary>
        /// Boss100 to Boss107 do not follow the name. They start at 200001110, i.e. offset 1110,
        /// not 1100. A lookup that derives the value from the name would miss them.
        /// </summary>
        public const int Boss100 = 200001110;
        public const int Boss101 = 200001111;
        public const int Boss102 = 200001112;
        public const int Boss103 = 200001113;
        public const int Boss104 = 200001114;
        public const int Boss105 = 200001115;
        public const int Boss106 = 200001116;
        public const int Boss107 = 200001117;
    }
    #endregion
    /// <summary>
    /// Chapter numbers are zero-based (Chapter1 is 0, Chapter8 is 7), while difficulty modes start
    /// at 1 and are typed short, not int.
    /// </summary>
    public class defStage
    {
        public const int Chapter1 = 0;
        public const int Chapter2 = 1;
        public const int Chapter3 = 2;
        public const int Chapter4 = 3;
        public const int Chapter5 = 4;
        public const int Chapter6 = 5;
        public const int Chapter7 = 6;
        public const int Chapter8 = 7;

        /// <summary>
        /// Three modes, 1 to 3; zero matches none of them.
        /// </summary>
        public const short EasyMode = 1;
        public const short NormalMode = 2;
        public const short HardMode = 3;
    }
    
    /// <summary>
    /// Packs and unpacks an item code of the form 10000000 + type*1000 + grade*100 + index. The
    /// whole code and its three parts are stored together and kept in step by the setters.
    /// </summary>
    public class HiItemCode
    {
        /// <summary>
        /// Decoding reads only the low five digits, so any higher digits of itemCode stay in _code
        /// but affect no part. Example: 10003205 gives index 5, grade 2, type 3. A negative code
        /// yields negative parts, because C# % keeps the sign, and is therefore invalid.
        /// </summary>
        public HiItemCode(int itemCode)
        {
            _code = itemCode;
            _type = getType(itemCode);
            _grade = getGrade(itemCode);
            _index = getIndex(itemCode);
            // Validity is judged on the decoded parts, not on the 10000000 prefix.
            _isValid = isValidCode(_type, _grade, _index);
        }
        /// <summary>
        /// Parts are stored as given, even out of range. Validity is only reported, never enforced.
        /// </summary>
        public HiItemCode(int type, int grade, int index)
        {
            _type = type;
            _grade = grade;
            _index = index;
            // Out-of-range parts carry into neighbouring digits. Type 3, grade 2, index 150 gives
            // 10003350, which decodes back as grade 3, index 50, while _isValid is false because
            // index >= 100.
            _code = (10000000 + (type * 1000) + (grade * 100) + index);
            _isValid = isValidCode(type, grade, index);
        }
        public int _code { get; private set; }
        public int _type { get; private set; }
        public int _grade { get; private set; }
        public int _index { get; private set; }
        /// <summary>
        /// Set by both constructors and by every setter; it always reflects the current type, grade
        /// and index.
        /// </summary>
        public bool _isValid { get; private set; }
        /// <summary>
        /// Accepted ranges: type 1 to 99, grade 1 to 5, index 0 to 99. Grade digits 6 to 9 still
        /// decode, but are rejected here.
        /// </summary>
        public static bool isValidCode(int type, int grade, int index)
        {
            // Type occupies two decimal digits, so 100 and above cannot round-trip through
            // getType.
            if (type >= 100)
                return false;
            if (type < 1)
                return false;

            // Grade 0 is rejected too, so a code whose hundreds digit is 0, such as 10003005, is
            // invalid.
            if (grade > 5)
                return false;
            if (grade < 1)
                return false;

            // Index occupies two decimal digits; larger values would overwrite the grade digit.
            if (index >= 100)
                return false;
            if (index < 0)
                return false;

            return true;
        }
        /// <summary>
        /// Low two digits; e.g. 10003205 gives 5.
        /// </summary>
        public static int getIndex(int itemCode)
        {
            return itemCode % 100;
        }
        /// <summary>
        /// Hundreds digit; e.g. 10003205 / 100 = 100032, % 10 gives 2.
        /// </summary>
        public static int getGrade(int itemCode)
        {
            return (itemCode / 100) % 10;
        }
        /// <summary>
        /// Thousands and ten-thousands digits; e.g. 10003205 / 1000 = 10003, % 100 gives 3.
        /// </summary>
        public static int getType(int itemCode)
        {
            return (itemCode / 1000) % 100;
        }
        /// <summary>
        /// Stores the new type, then builds a temporary HiItemCode from all three current parts to
        /// recompute _code and _isValid. An invalid type is still kept; the false return is the
        /// only signal.
        /// </summary>
        public bool SetType(int type)
        {
            _type = type;
            // Rebuilding through the three-part constructor also drops any higher digits that the
            // int constructor had kept in _code.
            var newCode = new HiItemCode(_type, _grade, _index);
            _code = newCode._code;
            _isValid = newCode._isValid;
            // Returns validity of all three parts, not just the one changed, so an earlier bad
            // grade or index still yields false.
            return _isValid;
        }
        /// <summary>
        /// Same rebuild as SetType, for the grade digit.
        /// </summary>
        public bool SetGrade(int grade)
        {
            _grade = grade;
            var newCode = new HiItemCode(_type, _grade, _index);
            _code = newCode._code;
            _isValid = newCode._isValid;
            return _isValid;
        }
        /// <summary>
        /// Same rebuild as SetType, for the index digits.
        /// </summary>
        public bool SetIndex(int index)
        {
            _index = index;
            var newCode = new HiItemCode(_type, _grade, _index);
            _code = newCode._code;
            _isValid = newCode._isValid;
            return _isValid;
        }
    }
    /// <summary>
    /// Packs and unpacks a map code of the form 100000000 + level*10000 + grade*1000 + index.
    /// Unlike HiItemCode it has no validity check and no setters, so all parts are fixed at
    /// construction.
    /// </summary>
    public class HiMapCode
    {
        /// <summary>
        /// The getters read only the low seven digits, with level limited to three digits. Example:
        /// 100262000 gives index 0, grade 2, level 26.
        /// </summary>
        public HiMapCode(int mapCode)
        {
            _code = mapCode;
            _index = getIndex(mapCode);
            _grade = getGrade(mapCode);
            _level = getLevel(mapCode);
        }
        /// <summary>
        /// Parameter order is index, grade, level, the reverse of the digit order in the code.
        /// </summary>
        public HiMapCode(int index, int grade, int level)
        {
            // Each stored part keeps only the width its getter would extract: index 0 to 999,
            // grade 0 to 9, level 0 to 999.
            _index = index % 1000;
            _grade = grade % 10;
            _level = level % 1000;
            // Built from the arguments as passed. For example level 1, grade 1, index 0 gives
            // 100011000, the value of defMapCode.Map0.
            _code = 100000000 + (level * 10000) + (grade * 1000) + (index);
        }
        public int _code { get; private set; }
        public int _level { get; private set; }
        public int _grade { get; private set; }
        public int _index { get; private set; }
        /// <summary>
        /// Low three digits.
        /// </summary>
        public static int getIndex(int mapCode)
        {
            return mapCode % 1000;
        }
        /// <summary>
        /// Thousands digit only.
        /// </summary>
        public static int getGrade(int mapCode)
        {
            return (mapCode / 1000) % 10;
        }
        /// <summary>
        /// Digits from ten-thousands upward, mod 1000; e.g. 100753024 / 10000 = 10075, giving 75.
        /// </summary>
        public static int getLevel(int mapCode)
        {
            return (mapCode / 10000) % 1000;
        }
    }

    /// <summary>
    /// Storage, Add and assetDataList come from AssetHelper&lt;AssetStory&gt;. This class supplies
    /// the row layout and the default rows.
    /// </summary>
    public class AssetStory_Helper : AssetHelper<AssetStory>
    {
        public AssetStory_Helper()
        {

        }
        /// <summary>
        /// Looks up an entry by its asset code. The result of the lookup is not used to build the
        /// returned value.
        /// </summary>
        public string GetSkillName(int assetCode)
        {
            // Matches on _assetData._code; with more than one match, Find yields the first.
            var founded = assetDataList.Find(item => item._assetData._code == assetCode);
            if (founded != null)
            {
                var x = founded._assetData._index;
            }
            return string.Empty;
        }

        /// <summary>
        /// Parameters are passed to the AssetStory constructor in exactly this order. Adding a
        /// field means updating this signature, the constructor call and every row below together.
        /// </summary>
        public bool RegistData(
            int ID, int _code, int _index, int _subIndex, int _cha, string _imgName, int _emotion, int _lookX, int _txtPosX, int _txtBG, int _duration, int _chaPosX, int _fontSize, int _motion)
        {
            var assetData = new AssetStory(
                ID, _code, _index, _subIndex, _cha, _imgName, _emotion, _lookX, _txtPosX, _txtBG, _duration, _chaPosX, _fontSize, _motion);
            // ID, _code and _index are also passed separately to the base Add; the result is
            // whatever Add reports.
            return Add(ID, _code, _index, assetData);
        }
        /// <summary>
        /// Overrides the base hook that loads built-in rows. In each row ID and _code are equal,
        /// and rows are in ascending code order.
        /// </summary>
        public override void RegistryDefaultData()
        {
            // Rows are grouped by _index, the third argument. Within each group, _subIndex counts
            // 0, 1, 2 in row order; group 1, for example, runs 0 to 7. Keep that sequence when
            // inserting rows.
            RegistData(310000104, 310000104, 1, 0, 0, "story4", 0, 0, 0, 0, 3, 0, 22, -1);
            RegistData(310000105, 310000105, 1, 1, 0, "black", 0, 0, 0, 0, 2, 0, 20, -1);
            RegistData(310000106, 310000106, 1, 2, -1, "black", 0, 0, 0, 1, 2, 0, 26, -1);
            // From here on _imgName is String.Empty. Only the first three rows carry an image
            // name.
            RegistData(310000107, 310000107, 1, 3, 1, String.Empty, 4, 0, 0, 0, 2, 0, 22, 12);
            RegistData(310000108, 310000108, 1, 4, 1, String.Empty, 5, 0, 0, 0, 2, 0, 22, 29);
            RegistData(310000109, 310000109, 1, 5, 7, String.Empty, 3, 0, 0, 0, 2, 0, 22, 0);
            RegistData(310000110, 310000110, 1, 6, 7, String.Empty, 3, 0, 0, 0, 2, 0, 22, -1);
            RegistData(310000111, 310000111, 1, 7, 7, String.Empty, 3, 0, 0, 0, 2, 0, 22, 20);
            // Group values skip some numbers (3, 6, 9, 12, 18 and 22 never appear as _index).
            // Within a group the _chaPosX argument stays the same, e.g. -38 throughout group 2.
            RegistData(310000201, 310000201, 2, 0, 2, String.Empty, 3, 0, 0, 0, 1, -38, 22, 15);
            RegistData(310000202, 310000202, 2, 1, -1, String.Empty, 7, -100, 300, 0, 1, -38, 40, 2);
            RegistData(310000203, 310000203, 2, 2, -1, String.Empty, 1, -100, 300, 0, 1, -38, 40, -1);
            RegistData(310000204, 310000204, 2, 3, 2, String.Empty, 1, 0, 0, 0, 1, -38, 22, -1);
            RegistData(310000301, 310000301, 4, 0, 2, String.Empty, 7, 0, 0, 0, 2, 0, 22, 26);
            RegistData(310000302, 310000302, 4, 1, 7, String.Empty, 3, 0, 0, 0, 2, 0, 22, 30);
            RegistData(310000303, 310000303, 4, 2, 2, String.Empty, 5, 0, 0, 0, 2, 0, 22, 29);
            RegistData(310000304, 310000304, 4, 3, 1, String.Empty, 5, 0, 0, 0, 3, 0, 22, 32);
            RegistData(310000305, 310000305, 4, 4, 1, String.Empty, 5, 0, 0, 0, 3, 0, 22, 16);
            RegistData(310000306, 310000306, 4, 5, 1, String.Empty, 5, 0, 0, 0, 2, 0, 22, 17);
            RegistData(310000401, 310000401, 5, 0, 2, String.Empty, 1, 0, 0, 0, 2, 2, 22, 5);
            RegistData(310000402, 310000402, 5, 1, 7, String.Empty, 3, 0, 0, 0, 2, 2, 22, 0);
            RegistData(310000403, 310000403, 5, 2, 1, String.Empty, 0, 0, 0, 0, 2, 2, 22, 3);
            RegistData(310000404, 310000404, 5, 3, 1, String.Empty, 4, 0, 0, 0, 2, 2, 22, 14);
            RegistData(310000501, 310000501, 7, 0, 7, String.Empty, 3, 0, 0, 0, 2, -16, 22, 22);
            RegistData(310000502, 310000502, 7, 1, 1, String.Empty, 7, 0, 0, 0, 2, -16, 22, 16);
            RegistData(310000503, 310000503, 7, 2, 2, String.Empty, 3, 0, 0, 0, 2, -16, 22, 29);
            RegistData(310000504, 310000504, 7, 3, 2, String.Empty, 3, 0, 0, 0, 2, -16, 22, 31);
            RegistData(310000601, 310000601, 8, 0, 7, String.Empty, 2, 200, 0, 0, 2, 108, 22, 25);
            RegistData(310000602, 310000602, 8, 1, 2, String.Empty, 7, 200, 0, 0, 2, 108, 22, 26);
            RegistData(310000603, 310000603, 8, 2, 1, String.Empty, 1, 200, 0, 0, 2, 108, 22, 32);
            RegistData(310000604, 310000604, 8, 3, 1, String.Empty, 4, 200, 0, 0, 2, 108, 22, 31);
            RegistData(310000701, 310000701, 10, 0, 7, String.Empty, 3, 0, 0, 0, 2, -30, 22, 0);
            RegistData(310000702, 310000702, 10, 1, 1, String.Empty, 4, 0, 0, 0, 2, -30, 22, 5);
            RegistData(310000703, 310000703, 10, 2, 1, String.Empty, 7, 0, 0, 0, 2, -30, 22, 32);
            RegistData(310000704, 310000704, 10, 3, 2, String.Empty, 3, 0, 0, 0, 2, -30, 22, 14);
            RegistData(310000705, 310000705, 10, 4, 2, String.Empty, 3, 0, 0, 0, 2, -30, 22, 22);
            RegistData(310000801, 310000801, 11, 0, 2, String.Empty, 4, 0, 0, 0, 2, -30, 22, 17);
            RegistData(310000802, 310000802, 11, 1, 1, String.Empty, 7, 0, 0, 0, 2, -30, 22, 26);
            RegistData(310000803, 310000803, 11, 2, 7, String.Empty, 3, 0, 0, 0, 2, -30, 22, 0);
            RegistData(310000901, 310000901, 13, 0, 7, String.Empty, 2, 0, 0, 0, 2, 98, 22, 25);
            RegistData(310000902, 310000902, 13, 1, 2, String.Empty, 7, 0, 0, 0, 2, 98, 22, 27);
            RegistData(310000903, 310000903, 13, 2, 1, String.Empty, 5, 0, 0, 0, 2, 98, 22, 11);
            RegistData(310001101, 310001101, 14, 0, 7, String.Empty, 3, 0, 0, 0, 2, 75, 22, 5);
            RegistData(310001102, 310001102, 14, 1, 2, String.Empty, 7, 0, 0, 0, 2, 75, 22, 16);
            RegistData(310001103, 310001103, 14, 2, 1, String.Empty, 3, 0, 0, 0, 2, 75, 22, 18);
            RegistData(310001104, 310001104, 14, 3, 7, String.Empty, 3, 0, 0, 0, 2, 75, 22, 0);
            RegistData(310001201, 310001201, 15, 0, 7, String.Empty, 2, 0, 0, 0, 2, 48, 22, 29);
            RegistData(310001202, 310001202, 15, 1, 2, String.Empty, 0, 0, 0, 0, 2, 48, 22, 5);
            RegistData(310001203, 310001203, 15, 2, 1, String.Empty, 3, 0, 0, 0, 2, 48, 22, 14);
            RegistData(310001204, 310001204, 15, 3, 2, String.Empty, 0, 0, 0, 0, 2, 48, 22, 16);
            RegistData(310001205, 310001205, 15, 4, 1, String.Empty, 3, 0, 0, 0, 2, 48, 22, 21);
            RegistData(310001301, 310001301, 16, 0, 7, String.Empty, 4, 0, 0, 0, 2, -30, 22, 26);
            RegistData(310001302, 310001302, 16, 1, 2, String.Empty, 5, 0, 0, 0, 2, -30, 22, 25);
            RegistData(310001303, 310001303, 16, 2, 7, String.Empty, 3, 0, 0, 0, 2, -30, 22, 16);
            RegistData(310001304, 310001304, 16, 3, 7, String.Empty, 4, 0, 0, 0, 2, -30, 22, 29);
            RegistData(310001305, 310001305, 16, 4, 1, String.Empty, 4, 0, 0, 0, 2, -30, 22, 14);
            RegistData(310001401, 310001401, 17, 0, 7, String.Empty, 7, 0, 0, 0, 2, 25, 22, 24);
            RegistData(310001402, 310001402, 17, 1, 1, String.Empty, 2, 0, 0, 0, 2, 25, 22, 11);
            RegistData(310001403, 310001403, 17, 2, 2, String.Empty, 9, 0, 0, 0, 2, 25, 22, 2);
            RegistData(310001404, 310001404, 17, 3, 1, String.Empty, 2, 0, 0, 0, 2, 25, 22, 10);
            RegistData(310001405, 310001405, 17, 4, 2, String.Empty, 9, 0, 0, 0, 2, 25, 22, 16);
            RegistData(310001501, 310001501, 19, 0, 7, String.Empty, 3, -80, 0, 0, 2, -30, 22, 15);
            RegistData(310001502, 310001502, 19, 1, 1, String.Empty, 5, -80, 0, 0, 2, -30, 22, 17);
            RegistData(310001503, 310001503, 19, 2, 2, String.Empty, 4, -80, 0, 0, 2, -30, 22, 5);
            RegistData(310001504, 310001504, 19, 3, 1, String.Empty, 4, -80, 0, 0, 2, -30, 22, 11);
            RegistData(310001601, 310001601, 20, 0, 7, String.Empty, 3, 0, 0, 0, 2, 60, 22, 15);
            RegistData(310001602, 310001602, 20, 1, 1, String.Empty, 7, 0, 0, 0, 2, 60, 22, 29);
            RegistData(310001603, 310001603, 20, 2, 2, String.Empty, 1, 0, 0, 0, 2, 60, 22, 31);
            RegistData(310001604, 310001604, 20, 3, 7, String.Empty, 1, 0, 0, 0, 2, 60, 22, 18);
            RegistData(310001605, 310001605, 20, 4, 1, String.Empty, 4, 0, 0, 0, 2, 60, 22, 26);
            RegistData(310001701, 310001701, 21, 0, 7, String.Empty, 7, 0, 0, 0, 2, 5, 22, 12);
            RegistData(310001702, 310001702, 21, 1, 2, String.Empty, 7, 0, 0, 0, 2, 5, 22, 26);
            RegistData(310001703, 310001703, 21, 2, 1, String.Empty, 5, 0, 0, 0, 2, 5, 22, 11);
            RegistData(310001704, 310001704, 21, 3, 1, String.Empty, 4, 0, 0, 0, 2, 5, 22, 14);
            RegistData(310001801, 310001801, 23, 0, 7, String.Empty, 3, 0, 0, 0, 2, 15, 22, 22);
            RegistData(310001802, 310001802, 23, 1, 2, String.Empty, 9, 0, 0, 0, 2, 15, 22, 29);
            RegistData(310001803, 310001803, 23, 2, 1, String.Empty, 3, 0, 0, 0, 2, 15, 22, 5);
            RegistData(310001804, 310001804, 23, 3, 1, String.Empty, 3, 0, 0, 0, 2, 15, 22, 31);
            RegistData(310001901, 310001901, 24, 0, 7, String.Empty, 1, 0, 0, 0, 2, -10, 22, 0);
            RegistData(310001902, 310001902, 24, 1, 1, String.Empty, 7, 0, 0, 0, 2, -10, 22, 32);
            RegistData(310001903, 310001903, 24, 2, 2, String.Empty, 2, 0, 0, 0, 2, -10, 22, 16);
            RegistData(310001904, 310001904, 24, 3, 7, String.Empty, 3, 0, 0, 0, 2, -10, 22, 22);
            RegistData(310001905, 310001905, 24, 4, 1, String.Empty, 4, 0, 0, 0, 2, -10, 22, 21);
            RegistData(310002001, 310002001, 25, 0, 2, String.Empty, 3, 0, 0, 0, 2, -30, 22, 5);
            RegistData(310002002, 310002002, 25, 1, 7, String.Empty, 4, 0, 0, 0, 2, -30, 22, 20);
            RegistData(310002003, 310002003, 25, 2, 1, String.Empty, 4, 0, 0, 0, 2, -30, 22, 30);
            RegistData(310002004, 310002004, 25, 3, 7, String.Empty, 7, 0, 0, 0, 2, -30, 22, 16);
            RegistData(310002101, 310002101, 26, 0, 7, String.Empty, 3, 0, 0, 0, 2, 80, 22, 0);
            RegistData(310002102, 310002102, 26, 1, 1, String.Empty, 7, 0, 0, 0, 2, 80, 22, 26);
            RegistData(310002103, 310002103, 26, 2, 2, String.Empty, 7, 0, 0, 0, 2, 80, 22, 29);
            RegistData(310002104, 310002104, 26, 3, 1, String.Empty, 4, 0, 0, 0, 2, 80, 22, 32);
            RegistData(310002201, 310002201, 27, 0, 2, String.Empty, 7, 0, 0, 0, 2, 0, 22, 7);
            RegistData(310002202, 310002202, 27, 1, 7, String.Empty, 7, 0, 0, 0, 2, 0, 22, 5);
            RegistData(310002203, 310002203, 27, 2, 1, String.Empty, 3, 0, 0, 0, 2, 0, 22, 3);
            RegistData(310002204, 310002204, 27, 3, 1, String.Empty, 4, 0, 0, 0, 2, 0, 22, 30);
        }
    }
}
