/*
 * Builds the request and decodes the reply for action 4104. SendParameter copies five named values
 * from the ActionParam into the writer: three ints, a long and a string. DecodePackage reads the
 * reply into one ActionResult, and GetResponseData hands it to the receive callback given to the
 * base class.
 */
using System.Collections.Generic;

public class Action4104 : GameAction
{
    ActionResult actionResult;

    public Action4104()
        : base(4104, PrinoNia.NetGameItem.Recv_UpdateGameItem) {

    }

    protected override void SendParameter(NetWriter writer, ActionParam actionParam) {
        writer.writeInt32("ReqType", actionParam.Get<int>("ReqType"));
        writer.writeInt32("ItemCode", actionParam.Get<int>("ItemCode"));
        writer.writeInt32("IntParam", actionParam.Get<int>("IntParam"));
        writer.writeInt64("LongParam", actionParam.Get<long>("LongParam"));
        writer.writeString("StrParam", actionParam.Get<string>("StrParam"));
    }

    /// <summary>
    /// Fields must be read in the exact order the server writes them. A count-prefixed list of
    /// Code/Count records follows the five scalar fields, and a count of 0 gives an empty
    /// Children_1 array.
    /// </summary>
    protected override void DecodePackage(NetReader reader) {
        actionResult = new ActionResult();
        actionResult["ReqType"] = reader.getInt();
        actionResult["ItemCode"] = reader.getInt();
        actionResult["IntParam"] = reader.getInt();
        actionResult["LongParam"] = reader.getLong();
        actionResult["StrParam"] = reader.readString();
        int Children_1_length = reader.getInt();
        List<ActionResult> Children_1_list = new List<ActionResult>();
        for(int i=0; i<Children_1_length; i++) {
            ActionResult record = new ActionResult();
            reader.recordBegin();
            record["Code"] = reader.getInt();
            record["Count"] = reader.getInt();
            reader.recordEnd();
            Children_1_list.Add(record);
        }
        ActionResult[] Children_1_result = Children_1_list.ToArray();
        actionResult["Children_1"] = Children_1_result;
    }

    public override ActionResult GetResponseData() {
        return actionResult;
    }
}
