/*
 * Requests friend data for one friend type. The reply becomes a result code, the echoed type and
 * four record lists, stored under Children_1 through Children_4. The reader is consumed strictly
 * in sequence: each list is a count followed by that many records. The lists must therefore be
 * read in exactly this order, and changing any record's fields shifts every later read. The
 * constructor ties id 2010 to NetGuild.Recv_LoadFriend, and GetResponseData returns null until a
 * decode has run.
 */
using System;
using UnityEngine;
using PrinoNia;

[Serializable]
public class Action2010 : GameAction
{
    private ActionResult actionResult = null;

    public Action2010()
        : base(2010, NetGuild.Recv_LoadFriend)
    {
    }

	protected override void SendParameter(NetWriter writer, ActionParam actionParam)
    {
		// Only the friend type is sent. It is taken from the parameter key friendType and written
		// under FriendType.
		writer.writeInt32( "FriendType", actionParam.Get<int>("friendType") );
    }

    protected override void DecodePackage(NetReader reader)
    {
		actionResult = new ActionResult();

		actionResult["resultCode"] = (int)reader.getInt();
		actionResult["FriendType"] = (int)reader.getInt();
		// Records in this first list carry three flag bytes after the nine common fields. The
		// three lists that follow do not have these bytes.
		int useArray_count = reader.getInt();
		ActionResult[] useArray_dataArray = new ActionResult[useArray_count];
		// A count of 0 skips the loop, so Children_1 is still set, to an empty array. A negative
		// count throws OverflowException at the allocation above.
		for( int useArray_i=0; useArray_i<useArray_count; ++useArray_i ) {
			ActionResult useArray_action_result = new ActionResult();
			reader.recordBegin();
			useArray_action_result["UserId"] = (int)reader.getInt();
			useArray_action_result["FriendType"] = (int)reader.getInt();
			useArray_action_result["NickName"] = (string)reader.readString();
			useArray_action_result["IconIndex"] = (int)reader.getInt();
			useArray_action_result["GuildLevel"] = (int)reader.getInt();
			useArray_action_result["PvpPoint"] = (int)reader.getInt();
			useArray_action_result["LoginDate"] = (long)reader.getLong();
			useArray_action_result["KnightJobType"] = (int)reader.getInt();
			useArray_action_result["KnightLevel"] = (int)reader.getInt();
			// Each flag is one byte turned into a bool. Any nonzero byte, such as 1 or 255,
			// becomes true, and only 0 becomes false.
			useArray_action_result["useFriend"] = (bool)(reader.getByte() != 0 ? true : false);
			useArray_action_result["sendItem"] = (bool)(reader.getByte() != 0 ? true : false);
			useArray_action_result["recvItem"] = (bool)(reader.getByte() != 0 ? true : false);
			reader.recordEnd();
			useArray_dataArray[ useArray_i ] = useArray_action_result;
		}
		actionResult[ "Children_1" ] = useArray_dataArray;
		// The second list starts right after the last flag byte of the first list's final record.
		// Its records hold only the nine common fields and land under Children_2.
		int receiveArray_count = reader.getInt();
		ActionResult[] receiveArray_dataArray = new ActionResult[receiveArray_count];
		for( int receiveArray_i=0; receiveArray_i<receiveArray_count; ++receiveArray_i ) {
			ActionResult receiveArray_action_result = new ActionResult();
			reader.recordBegin();
			receiveArray_action_result["UserId"] = (int)reader.getInt();
			receiveArray_action_result["FriendType"] = (int)reader.getInt();
			receiveArray_action_result["NickName"] = (string)reader.readString();
			receiveArray_action_result["IconIndex"] = (int)reader.getInt();
			receiveArray_action_result["GuildLevel"] = (int)reader.getInt();
			receiveArray_action_result["PvpPoint"] = (int)reader.getInt();
			receiveArray_action_result["LoginDate"] = (long)reader.getLong();
			receiveArray_action_result["KnightJobType"] = (int)reader.getInt();
			receiveArray_action_result["KnightLevel"] = (int)reader.getInt();
			reader.recordEnd();
			receiveArray_dataArray[ receiveArray_i ] = receiveArray_action_result;
		}
		actionResult[ "Children_2" ] = receiveArray_dataArray;
		// The third list uses the same nine-field layout and is stored under Children_3.
		int sendArray_count = reader.getInt();
		ActionResult[] sendArray_dataArray = new ActionResult[sendArray_count];
		for( int sendArray_i=0; sendArray_i<sendArray_count; ++sendArray_i ) {
			ActionResult sendArray_action_result = new ActionResult();
			reader.recordBegin();
			sendArray_action_result["UserId"] = (int)reader.getInt();
			sendArray_action_result["FriendType"] = (int)reader.getInt();
			sendArray_action_result["NickName"] = (string)reader.readString();
			sendArray_action_result["IconIndex"] = (int)reader.getInt();
			sendArray_action_result["GuildLevel"] = (int)reader.getInt();
			sendArray_action_result["PvpPoint"] = (int)reader.getInt();
			sendArray_action_result["LoginDate"] = (long)reader.getLong();
			sendArray_action_result["KnightJobType"] = (int)reader.getInt();
			sendArray_action_result["KnightLevel"] = (int)reader.getInt();
			reader.recordEnd();
			sendArray_dataArray[ sendArray_i ] = sendArray_action_result;
		}
		actionResult[ "Children_3" ] = sendArray_dataArray;
		// The fourth and last list uses the same layout and is stored under Children_4. Nothing is
		// read after it.
		int requestArray_count = reader.getInt();
		ActionResult[] requestArray_dataArray = new ActionResult[requestArray_count];
		for( int requestArray_i=0; requestArray_i<requestArray_count; ++requestArray_i ) {
			ActionResult requestArray_action_result = new ActionResult();
			reader.recordBegin();
			requestArray_action_result["UserId"] = (int)reader.getInt();
			requestArray_action_result["FriendType"] = (int)reader.getInt();
			requestArray_action_result["NickName"] = (string)reader.readString();
			requestArray_action_result["IconIndex"] = (int)reader.getInt();
			requestArray_action_result["GuildLevel"] = (int)reader.getInt();
			requestArray_action_result["PvpPoint"] = (int)reader.getInt();
			requestArray_action_result["LoginDate"] = (long)reader.getLong();
			requestArray_action_result["KnightJobType"] = (int)reader.getInt();
			requestArray_action_result["KnightLevel"] = (int)reader.getInt();
			reader.recordEnd();
			requestArray_dataArray[ requestArray_i ] = requestArray_action_result;
		}
		actionResult[ "Children_4" ] = requestArray_dataArray;
    }

    public override ActionResult GetResponseData()
    {
        return actionResult;
    }

}
