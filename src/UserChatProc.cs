/*
 * Adds nothing to ChatProcess; all chat behaviour is inherited unchanged.
 */
using UnityEngine;

public class UserChatProc : ChatProcess
{	
	public UserChatProc()
	{
	}
};
