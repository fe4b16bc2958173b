/*
 * Serializable snapshot of a GuildData, filled by copying each field. Every list is copied into a
 * new list, so later changes to the GuildData's lists don't reach the snapshot. paramList is
 * forced to exactly 17 entries by truncating or padding with zeros, and idKeyList is padded to at
 * least four. The parameterless constructor leaves numbers at zero and lists and strings null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalvoLio
{
	public class SaveGuildData
	{
		[SerializeField]
		public
			long todayLoginTime;
		
		[SerializeField]
		public
			int dungeonTicket;
		
		[SerializeField]
		public
			long houseEventTime;
		
		[SerializeField]
		public
			int houseEventObj;
		
		[SerializeField]
		public
			int dailyStageHeart;
		
		/// <summary>
		/// Holds exactly 17 entries when built from a GuildData.
		/// </summary>
		[Serialize(Version = "v140414")]
		public
			List<int> paramList;

		// v130829n
		[SerializeField]
			public long optionData;
		[SerializeField]
			public int pvpPoint;
		
		// v131031
		[SerializeField]
			public int raidBossHP;
		[SerializeField]
			public int raidBossIndex;
		[SerializeField]
			public int raidBossLevel;

		//v131108
		[SerializeField]
			public int rideLevel;
		[SerializeField]
			public int rideExp;

		// v131111a
			[SerializeField]
			public long exploreTime;
		[SerializeField]
			public int exploreType;

		// v131218a
		[SerializeField]
			public int questClearCount;
		
		// v131231a
		[SerializeField]
			public int iconIndex;

		// v140828a
		public List<int> chapterClearList;

		// v140828a
		public List<int> chapterRewardList;

		// v140901a
		public long guildFlag;
		
		// v141116a
		[Serialize(Version = "v141116a")]
		public List<long>				idKeyList;
		[Serialize(Version = "v141116a")]
		public string					recommendName;
		
		// v141204a
		public long pvpWaitTimeTick;

		// v141211a
		public int weeklyCount;
		public int pvpMatchPoint;
		public int vipPoint;
		public List<int> pvpKnightList;
		public int defenseCount;
		public int defenseScore;
		public int defenseBestScore;

		//v141215a - weekly Clear History
		public int weeklyClearCount;
		
		// v141228a
		public int clanID;
		public string clanName;
		public long clanJoinDate;

		// v150105a
		public int gachaPoint;
				
		/// <summary>
		/// Inside this class only the copy constructor sets these.
		/// </summary>
		public int level { get; protected set; }
		public int exp { get; protected set; }
		public int gold { get; protected set; }
		public int cash { get; protected set; }
		public int coin { get; protected set; }
		public int redCube { get; protected set; }
		public int arenaIndex { get; protected set; }
		public List<int> guildSkillLevel { get; protected set; }
		
		public SaveGuildData()
		{
		}
		
		/// <summary>
		/// Every list on copyData must be non-null except pvpKnightList, which is replaced when
		/// null.
		/// </summary>
		public SaveGuildData(GuildData copyData)
		{
			level = copyData.level;
			exp = copyData.exp;
			gold = copyData.gold;
			cash = copyData.cash;
			coin = copyData.coin;
			redCube = copyData.redCube;
			arenaIndex = copyData.arenaIndex;
			todayLoginTime = copyData.todayLoginTime;
			
			guildSkillLevel = new List<int>();
			foreach( int data in copyData.guildSkillLevel )
				guildSkillLevel.Add(data);

			dungeonTicket = copyData.dungeonTicket;
			houseEventTime = copyData.houseEventTime;
			houseEventObj = copyData.houseEventObj;
			dailyStageHeart = copyData.dailyStageHeart;
			
			paramList = new List<int> ();
			foreach( int param in copyData.paramList )
			{
				paramList.Add(param);
			}
			// Over 17 entries the copy is rebuilt from the first 17 source entries, e.g. 20 params
			// keep indices 0 to 16; otherwise zeros pad it, e.g. 12 params get five zeros.
			if( paramList.Count > 17 )
			{
				paramList.Clear();
				for( int i = 0; i < copyData.paramList.Count; ++i )
				{
					paramList.Add(copyData.paramList[i]);
					if( paramList.Count >= 17 )
					{
						break;
					}
				}
			}
			else
			{
				for( int i = 0; i < 17; ++i )
				{
					if( i >= paramList.Count )
					{
						paramList.Add(0);
					}
				}
			}
			
			optionData = copyData.optionData;
			pvpPoint = copyData.pvpPoint;
			
			raidBossHP = copyData.raidBossHP;
			raidBossIndex = copyData.raidBossIndex;
			raidBossLevel = copyData.raidBossLevel;
			
			rideLevel = copyData.rideLevel;
			rideExp = copyData.rideExp;
			
			exploreTime = copyData.exploreTime;
			exploreType = copyData.exploreType;
			
			questClearCount = copyData.questClearCount;
			
			iconIndex = copyData.iconIndex;

			chapterClearList = new List<int> ();
			foreach( int data in copyData.chapterClearList )
			{
				chapterClearList.Add(data);
			}
			
			chapterRewardList = new List<int> ();
			foreach( int data in copyData.chapterRewardList )
			{
				chapterRewardList.Add(data);
			}
			
			guildFlag = copyData.guildFlag;

			idKeyList = new List<long> ();
			foreach( long param in copyData.idKeyList )
			{
				idKeyList.Add(param);
			}
			// Pads to four entries with zeros; a longer list is kept whole.
			for( int i = 0; i < 4; ++i )
			{
				if( i >= idKeyList.Count )
					idKeyList.Add(0);
			}
			recommendName = copyData.recommendName;

			pvpWaitTimeTick = copyData.pvpWaitTimeTick;

			weeklyCount = copyData.weeklyCount;
			pvpMatchPoint = copyData.pvpMatchPoint;
			vipPoint = copyData.vipPoint;
			pvpKnightList = new List<int>();
			// Replaces a null list on the source object itself, so this constructor can change
			// copyData.
			if( copyData.pvpKnightList == null )
			{
				copyData.pvpKnightList = new List<int>();
			}
			foreach( int job in copyData.pvpKnightList )
			{
				pvpKnightList.Add(job);
			}
			defenseCount = copyData.defenseCount;
			defenseScore = copyData.defenseScore;
			defenseBestScore = copyData.defenseBestScore;

			weeklyClearCount = copyData.weeklyClearCount;

			clanID = copyData.clanID;
			clanName = copyData.clanName;
			clanJoinDate = copyData.clanJoinDate;

			gachaPoint = copyData.gachaPoint;
		}
	}
}
