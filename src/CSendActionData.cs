/*
 * Bundles a pending request's action, parameters, loading flag and send time.
 */
using System;

/// @brief 보류된 요청
public class CSendActionData
{
	public GameAction m_gameAction = null;
	public ActionParam m_actionParam = null;
	public bool m_hasLoading = false;
	public DateTime m_sendDate;
};
