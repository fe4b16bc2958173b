/*
 * Abstract pass-through to GameAction that forwards the action id and receive callback unchanged.
 */
using System;
using ZyGames.Framework.Common.Log;

public abstract class BaseAction : GameAction
{
    protected BaseAction(int actionId, Action<eNetReceiveType, GameAction> callback)
        : base(actionId, callback)
    {
    }
}
