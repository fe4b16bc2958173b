/*
 * Holds one timed knight activity record made of id, type, knightId, applyTime and two generic
 * parameters, with setters limited to derived classes. Instances come from a zeroed default, a
 * field-by-field copy or a full constructor. ToString prints every field on one comma-separated
 * line.
 */
namespace TalvoLio
{
    /// <summary> KnightTime 데이타... 퀘스트/평가solo/auto/스카웃/홍보/경작 진행정보 </summary>
    /// <remarks> 기사 id + KnightTime 으로 컨트롤 </remarks>
    public class KnightTimeData
    {
        public KnightTimeData()
        {
            id = 0;
            type = eKnightTimeType.None;
            knightId = 0;
            applyTime = 0;
            param1 = 0;
            param2 = 0;
        }

        /// <summary>
        /// Every member is a long or enum value, so the copy shares no state with copyData.
        /// </summary>
        public KnightTimeData(KnightTimeData copyData)
        {
            id = copyData.id;
            type = copyData.type;
            knightId = copyData.knightId;
            applyTime = copyData.applyTime;
            param1 = copyData.param1;
            param2 = copyData.param2;
        }

        /// <summary> KnightTime 생성자</summary>
        // param1 : 시장 평가전일 경우 아이템 인덱스
        // param2 : 시장 평가전일 경우 평가 레벨
        public KnightTimeData(long id, eKnightTimeType type, long knightId, long time, long param1, long param2)
        {
            this.id = id;
            this.type = type;
            this.knightId = knightId;
            this.applyTime = time;
            this.param1 = param1;
            this.param2 = param2;
        }

        public long id { get; protected set; }
        public eKnightTimeType type { get; protected set; }
        public long knightId { get; protected set; }
        public long applyTime { get; protected set; }
        public long param1 { get; protected set; }
        public long param2 { get; protected set; }

        public override string ToString()
        {
            // A default instance prints id:0, type:None, knightId:0, time:0, param1:0, param2:0,
            // with applyTime labelled time.
            string text = "id:" + id.ToString()
                        + ", type:" + type.ToString()
                        + ", knightId:" + knightId.ToString()
                        + ", time:" + applyTime.ToString()
                        + ", param1:" + param1.ToString()
                        + ", param2:" + param2.ToString();

            return text;
        }
    }
}
