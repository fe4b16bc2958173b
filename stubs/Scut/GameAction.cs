/*
 * Stands in for the Scut client's GameAction: one request of the game. Send finds the action class
 * "Action" + id, writes its parameters through NetWriter and hands it to Net; the reply body is
 * decoded by the action's DecodePackage and the callback runs on the frame after the send.
 */
using System;
using ZyGames.Framework.Common.Log;

public abstract class GameAction
{
	Action<eNetReceiveType, GameAction> _callback;
	ActionParam _requestData;
	internal Action _success, _fail;

	protected GameAction(int actionId, Action<eNetReceiveType, GameAction> callback)
	{
		ActionId = actionId;
		_callback = callback;
	}

	public int ActionId { get; private set; }
	public bool HasLoading { get; private set; }

	protected abstract void SendParameter(NetWriter writer, ActionParam actionParam);
	protected abstract void DecodePackage(NetReader reader);
	public abstract ActionResult GetResponseData();

	public ActionParam GetRequestData()
	{
		return _requestData;
	}

	public static void Send(int actionId, ActionParam actionParam, bool hasLoading, Action<eNetReceiveType, GameAction> callback)
	{
		Net.Instance.Send(actionId, actionParam, hasLoading, callback);
	}

	/// successCallback runs after the callback of a reply that succeeded; failCallback after a failure.
	public static void Send(int actionId, ActionParam actionParam, bool hasLoading, Action<eNetReceiveType, GameAction> callback, Action successCallback, Action failCallback)
	{
		Net.Instance.Send(actionId, actionParam, hasLoading, callback, successCallback, failCallback);
	}

	/// A null callback keeps the one the action's constructor names.
	public static GameAction Create(int actionId, Action<eNetReceiveType, GameAction> callback)
	{
		Type type = typeof(GameAction).Assembly.GetType("Action" + actionId);
		if (type == null || type.IsSubclassOf(typeof(GameAction)) == false)
		{
			TraceLog.WriteError("GameAction {0} not found", actionId);
			return null;
		}
		var action = (GameAction)Activator.CreateInstance(type);
		if (callback != null)
		{
			action._callback = callback;
		}
		return action;
	}

	internal byte[] BuildPackage(ActionParam actionParam, bool hasLoading)
	{
		_requestData = actionParam;
		HasLoading = hasLoading;
		NetWriter writer = NetWriter.Instance;
		NetWriter.resetData();
		writer.writeInt32("ActionId", ActionId);
		SendParameter(writer, actionParam);
		byte[] data = writer.PostData();
		NetWriter.resetData();
		return data;
	}

	internal bool TryDecodePackage(NetReader reader)
	{
		try
		{
			DecodePackage(reader);
			return true;
		}
		catch (Exception ex)
		{
			TraceLog.WriteError("GameAction {0} decode error: {1}", ActionId, ex);
			return false;
		}
	}

	internal void OnCallback(eNetReceiveType type)
	{
		if (_callback != null)
		{
			_callback(type, this);
		}
		if (_success != null)
		{
			_success();
		}
	}

	internal void OnFail(int errorCode, string errorMsg)
	{
		PrinoNia.HiNetError.OnCommonErrorCallback(ActionId, errorCode, errorMsg);
		if (_fail != null)
		{
			_fail();
		}
	}
}
