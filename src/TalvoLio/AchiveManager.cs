/*
 * Keeps the client's event and daily achievement lists in step with the server. Send_AchiveList
 * sends request 2011, and Recv_AchiveList handles the response. For a full-list reply it clears
 * the affected lists, builds a CAchiveData for each child row and hands it to UpdateAchiveData.
 * That method stores the entry in the list chosen by AchiveType, replacing any entry with the same
 * AchiveID. For event entries that carry an alarm type, it also schedules a local push for the
 * next start time.
 */
using System;
using System.Collections.Generic;
using PacketModel;
using UnityEngine;
using EvvafenStd;

namespace TalvoLio
{
	public class AchiveManager : Singleton<AchiveManager>
	{
		public AchiveManager()
		{
			this.m_eventAchiveList = new List<CAchiveData>();
			this.m_dailyAchiveList = new List<CAchiveData>();
		}

		public List<CAchiveData> m_eventAchiveList { get; private set; }

		public List<CAchiveData> m_dailyAchiveList { get; private set; }

		public void ClearEventData()
		{
			this.m_eventAchiveList = new List<CAchiveData>();
		}

		public void ClearDailyData()
		{
			this.m_dailyAchiveList = new List<CAchiveData>();
		}

		public List<CAchiveData> GetDailyList()
		{
			return this.m_dailyAchiveList;
		}

		public List<CAchiveData> GetEventList()
		{
			return this.m_eventAchiveList;
		}

		public CAchiveData FindEvent(int _achiveId)
		{
			return this.m_eventAchiveList.Find((CAchiveData m) => m.AchiveID == _achiveId);
		}

		public CAchiveData FindEvent_AchiveType(int _achiveType)
		{
			return this.m_eventAchiveList.Find((CAchiveData m) => m.AchiveType == _achiveType);
		}

		public CAchiveData FindDaily(int _achiveId)
		{
			return this.m_dailyAchiveList.Find((CAchiveData m) => m.AchiveID == _achiveId);
		}

		public CAchiveData FindDaily_AchiveType(int _achiveType)
		{
			return this.m_dailyAchiveList.Find((CAchiveData m) => m.AchiveType == _achiveType);
		}

		public void UpdateAchiveData(CAchiveData _achiveData)
		{
			// Type 1 goes to the event list and type 2 to the daily list; entries of any other
			// type are not stored.
			if (_achiveData.AchiveType == 1)
			{
				// Removing before adding keeps at most one entry per AchiveID; the updated entry
				// ends up last in the list.
				CAchiveData cachiveData = this.FindEvent(_achiveData.AchiveID);
				if (cachiveData != null)
				{
					this.m_eventAchiveList.Remove(cachiveData);
				}
				this.m_eventAchiveList.Add(_achiveData);
				DateTime serverTime = Singleton<UserManager>.Instance.GetServerTime();
				// A push is scheduled only when the alarm type is positive and the server time
				// lies within StartDate..EndDate inclusive.
				if (_achiveData.AlramType > 0 && serverTime <= _achiveData.EndDate && serverTime >= _achiveData.StartDate)
				{
					DateTime dateTime = serverTime;
					if (_achiveData.ApplyWeek != -1)
					{
						// num is the number of days from today to the target weekday, with Sunday
						// as 0. Example: ApplyWeek 3 on a Friday (5) gives -2, which becomes 5
						// days ahead after the +7 below.
						int num = _achiveData.ApplyWeek - (int)serverTime.DayOfWeek;
						// For Sunday, num is never positive, so any other weekday adds 7. On
						// Sunday itself, a start hour that has already been reached pushes the
						// time to next week.
						if (_achiveData.ApplyWeek == 0)
						{
							if (num == 0)
							{
								if (serverTime.Hour >= _achiveData.ApplyStartTime)
								{
									num += 7;
								}
							}
							else
							{
								num += 7;
							}
						}
						else if (num == 0)
						{
							if (serverTime.Hour >= _achiveData.ApplyStartTime)
							{
								num += 7;
							}
						}
						else if (num < 0)
						{
							num += 7;
						}
						dateTime = serverTime.AddDays((double)num);
						// The target is the start of hour ApplyStartTime on that day; minutes and
						// seconds are dropped.
						dateTime = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, _achiveData.ApplyStartTime, 0, 0);
					}
					else if (_achiveData.ApplyTimeType == 2)
					{
						// Daily timing: today at ApplyStartTime if that hour has not come yet,
						// otherwise tomorrow. Example: start 20 at 21:30 gives tomorrow 20:00.
						if (serverTime.Hour >= _achiveData.ApplyStartTime)
						{
							dateTime = serverTime.AddDays(1.0);
						}
						else
						{
							dateTime = serverTime;
						}
						dateTime = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, _achiveData.ApplyStartTime, 0, 0);
					}
					else if (_achiveData.ApplyTimeType == 1)
					{
						TimeSpan timeSpan = _achiveData.StartDate - serverTime;
						// Type 1 targets StartDate itself and returns without scheduling unless
						// StartDate is still ahead of the server time. If ApplyWeek is -1 and the
						// type is neither 1 nor 2, dateTime stays at serverTime and the delay is
						// zero.
						if (timeSpan.TotalSeconds > 0.0)
						{
							dateTime = _achiveData.StartDate;
						}
						else
						{
							return;
						}
					}
					TimeSpan timeSpan2 = dateTime - serverTime;
					string text = _achiveData.EventName;
					if (!string.IsNullOrEmpty(text))
					{
						int num2 = _achiveData.AlramType;
						// The delay is cut to whole seconds and added back to serverTime. No push
						// is set when EventName is null or empty.
						GameManager.Instance.SetPush(num2, serverTime.AddSeconds((double)((long)timeSpan2.TotalSeconds)), text);
					}
				}
			}
			else if (_achiveData.AchiveType == 2)
			{
				CAchiveData cachiveData2 = this.FindDaily(_achiveData.AchiveID);
				if (cachiveData2 != null)
				{
					this.m_dailyAchiveList.Remove(cachiveData2);
				}
				this.m_dailyAchiveList.Add(_achiveData);
			}
		}

		public void Send_AchiveList(int _reqType, int _reqAchiveId)
		{
			ActionParam actionParam = new ActionParam();
			actionParam["ReqType"] = _reqType;
			actionParam["ReqAchiveId"] = _reqAchiveId;
			GameAction.Send(2011, actionParam, true, new Action<eNetReceiveType, GameAction>(this.Recv_AchiveList));
		}

		public void Recv_AchiveList(eNetReceiveType type, GameAction gameAction)
		{
			ActionResult responseData = gameAction.GetResponseData();
			int num = (int)responseData["ReqType"];
			int num2 = (int)responseData["ReqAchiveId"];
			// ReqAchiveId 0 marks a full-list reply: ReqType 0 clears both lists, 1 only events
			// and 2 only dailies. A nonzero id merges the reply into the existing lists.
			if (num2 == 0)
			{
				if (num == 0 || num == 1)
				{
					this.ClearEventData();
				}
				if (num == 0 || num == 2)
				{
					this.ClearDailyData();
				}
			}
			ActionResult[] array = (ActionResult[])responseData["Children_1"];
			foreach (ActionResult actionResult in array)
			{
				CAchiveData cachiveData = new CAchiveData();
				cachiveData.AchiveID = (int)actionResult["AchiveID"];
				cachiveData.EventType = (int)actionResult["EventType"];
				long l = (long)actionResult["StartDate"];
				// The server sends StartDate and EndDate as timestamps, and NetTimeUtil turns them
				// into DateTime values.
				cachiveData.StartDate = NetTimeUtil.TimeFromTimestamp(l);
				long l2 = (long)actionResult["EndDate"];
				cachiveData.EndDate = NetTimeUtil.TimeFromTimestamp(l2);
				cachiveData.RewardType = (int)actionResult["RewardType"];
				cachiveData.RewardCode = (int)actionResult["RewardCode"];
				cachiveData.RewardCount = (int)actionResult["RewardCount"];
				cachiveData.RewardMsg = (string)actionResult["RewardMsg"];
				cachiveData.EventName = (string)actionResult["EventName"];
				cachiveData.ApplyTimeType = (int)actionResult["ApplyTimeType"];
				cachiveData.ApplyStartTime = (int)actionResult["ApplyStartTime"];
				cachiveData.ApplyEndTime = (int)actionResult["ApplyEndTime"];
				cachiveData.ApplyWeek = (int)actionResult["ApplyWeek"];
				cachiveData.AchiveType = (int)actionResult["AchiveType"];
				cachiveData.ClearType = (int)actionResult["ClearType"];
				cachiveData.ConditionValue1 = (int)actionResult["ConditionValue1"];
				cachiveData.ConditionValue2 = (int)actionResult["ConditionValue2"];
				cachiveData.AlramType = (int)actionResult["AlramType"];
				cachiveData.UserCompleteType = (int)actionResult["UserCompleteType"];
				cachiveData.UserAchiveValue1 = (int)actionResult["UserAchiveValue1"];
				cachiveData.UserAchiveValue2 = (int)actionResult["UserAchiveValue2"];
				this.UpdateAchiveData(cachiveData);
			}
			if (Singleton<UI_Control>.Instance.IsOpenUI(eGUISetID.DailyMission))
			{
				// DontRequireReceiver avoids an error if the open DailyMission object has no
				// DrawUIAll method.
				Singleton<UI_Control>.Instance.GetScriptObj(eGUISetID.DailyMission).SendMessage("DrawUIAll", SendMessageOptions.DontRequireReceiver);
			}
			// pushOn makes SendAllPush run only after the first response this manager handles, and
			// never again.
			if (!this.pushOn)
			{
				GameManager.Instance.SendAllPush();
				this.pushOn = true;
			}
		}

		private bool pushOn;
	}
}
