/*
 * Holds mailbox entries. MailItemData is one mail with its reward and a lifetime measured in
 * server ticks. It can report the time left, report whether it has expired, and convert itself to
 * a CMailData packet. MailBoxInven keeps the mails in a list with unique ids. It adds existing
 * mails, creates new server mails after RewardManager checks the reward, and deletes mails by id.
 */
using System;
using System.Collections.Generic;

using LitJson;
using Newtonsoft.Json;

using EvvafenStd;
using PrinoNia;
using PacketModel;

namespace TalvoLio
{
    /// <summary>
    /// 유니크하게 발급된 정보 저장.
    /// </summary>
    public class MailItemData
    {
        /// <summary>
        /// Uses literal zeros and an empty body, while ClearData uses the NONE enum values.
        /// </summary>
        public MailItemData()
        {
            SetData(0, 0, 0, "", 0, 0, 0, 0, false, 0);
        }

        /// <summary>
        /// Copies field by field, so edits to the copy do not touch pMailData.
        /// </summary>
        public MailItemData(MailItemData pMailData)
        {
            this.id = pMailData.id;
            this.sendType = pMailData.sendType;
            this.mailType = pMailData.mailType;
            this.strBody = pMailData.strBody;
            this.receiveTime = pMailData.receiveTime;
            this.rewardType = pMailData.rewardType;
            this.ItemCode = pMailData.ItemCode;
            this.ItemCount = pMailData.ItemCount;
            this.readMail = pMailData.readMail;
            this.keepTime = pMailData.keepTime;
        }

        /// <summary>
        /// UID : DB 값
        /// </summary>
        public long id { get; set; }
        public int sendType { get; set; }
        public int mailType { get; set; }
        public string strBody { get; set; }
        public long receiveTime { get; set; }
        public int rewardType { get; set; }
        public int ItemCode { get; set; }
        public int ItemCount { get; set; }
        public bool readMail { get; set; }

        /// <summary>
        /// 0일 때 무한
        /// </summary>
        public long keepTime { get; set; }

        public void SetData(long id, int sendType, int mailType, string strBody, long receiveTime, int rewardType, int ItemCode, int ItemCount, bool readMail, long keepTime)
        {
            this.id = id;
            this.sendType = sendType;
            this.mailType = mailType;
            this.strBody = strBody;
            this.receiveTime = receiveTime;
            this.rewardType = rewardType;
            this.ItemCode = ItemCode;
            this.ItemCount = ItemCount;
            this.readMail = readMail;
            this.keepTime = keepTime;
        }


        public void SetReadMail(bool read)
        {
            this.readMail = read;
        }

        public void ClearData()
        {
            this.id = 0;
            this.sendType = (int)eMailSendType.NONE;
            this.mailType = (int)eMailType.NONE;
            this.strBody = "";
            this.receiveTime = 0;
            this.rewardType = (int)eRewardType.NONE;
            this.ItemCode = 0;
            this.ItemCount = 0;
            this.readMail = false;
            this.keepTime = 0;
        }

        public override string ToString()
        {
            string msg =
                "id:" + this.id +
                ",sendType:" + this.sendType +
                ",mailType:" + this.mailType +
                ",strBody:" + this.strBody +
                ",receiveTime:" + this.receiveTime +
                ",rewardType:" + this.rewardType +
                ",ItemCode:" + this.ItemCode +
                ",ItemCount:" + this.ItemCount +
                ",readMail:" + this.readMail +
                ",keepTime:" + this.keepTime;
            return msg;
        }

        public bool IsEternal()
        {
            if (keepTime == 0)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The end time is receiveTime plus keepTime, and every value here is a server tick. For
        /// example, received at 1000 with a keep time of 500 leaves 300 at tick 1200 and 0 at tick
        /// 1600.
        /// </summary>
        public long GetRemainTime()
        {
            // 무한일 경우 999일을 리턴.
            if (IsEternal())
            {
                return 86313600000L;
            }

            long nowServerTimeTick = UserManager.Instance.GetServerTimeTick();

            // 종료시간 계산.
            long endTime = this.receiveTime + this.keepTime;

            // 남은시간 체크
            if (nowServerTimeTick >= endTime)
            {
                return 0;
            }

            long remain = endTime - nowServerTimeTick;
            return remain;
        }
        /// <summary>
        /// Returns true only for a mail that has a lifetime and no time left.
        /// </summary>
        public bool IsTimeout()
        {
            // 무한은 타임아웃 안됨.
            if (IsEternal())
            {
                return false;
            }

            // 종료가 0이면 timeout.
            if (GetRemainTime() > 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copies every field except readMail, and id becomes uID in the packet.
        /// </summary>
        public CMailData GetPacket()
        {
            CMailData data = new CMailData();
            data.uID = this.id;
            data.sendType = this.sendType;
            data.mailType = this.mailType;
            data.strBody = this.strBody;
            data.receiveTime = this.receiveTime;
            data.rewardType = this.rewardType;
            data.itemCode = this.ItemCode;
            data.itemCount = this.ItemCount;
            data.keepTime = this.keepTime;

            return data;
        }
    }

    /// <summary>
    /// Mail ids are unique within the list because AddMail refuses a second mail with the same id.
    /// NewMail draws a new id from MailManager.
    /// </summary>
    public class MailBoxInven
    {
        #region Properties
        public List<MailItemData> mailList { get; private set; }
        #endregion

        public MailBoxInven()
        {
            this.mailList = new List<MailItemData>();
        }

        public void Clear()
        {
            this.mailList.Clear();
        }

        public int GetCount()
        {
            return this.mailList.Count;
        }

        /// <summary>
        /// Searches the list from the start and returns null when no mail has the id.
        /// </summary>
        public MailItemData Find(long mailId)
        {
            return this.mailList.Find(item => item.id == mailId);
        }

        /// <summary>
        /// Returns false when the id is already present. Otherwise it stores the given object
        /// itself, not a copy.
        /// </summary>
        public bool AddMail(MailItemData _pMailData)
        {
            if (this.Find(_pMailData.id) != null)
            {
                return false;
            }

            this.mailList.Add(_pMailData);
            return true;
        }

        /// <summary>
        /// Returns 0 when RewardManager rejects the reward, so callers treat 0 as failure.
        /// Otherwise it returns the new id. The mail is marked as sent by the server and unread,
        /// and it is received at the current server tick.
        /// </summary>
        public long NewMail(int mailType, string strBody, int rewardType, int itemCode, int itemCount, long keepTime)
        {
            // Check Reward-Data Valid.
            if (!RewardManager.Instance.IsValidData(rewardType, itemCode, itemCount))
            {
                UnityEngine.Debug.LogError("Invalid Mail rewardItem Data!! Type=" + rewardType + ", assetCode=" + itemCode + ", _itemCount=" + itemCount);
                return 0;
            }

            MailItemData mailData = new MailItemData();

            long itemID = MailManager.Instance.GenerateItemIndex();

            mailData.id = itemID;
            mailData.sendType = (int)eMailSendType.SERVER;
            mailData.mailType = mailType;
            mailData.strBody = strBody;
            mailData.receiveTime = UserManager.Instance.GetServerTimeTick();
            mailData.rewardType = rewardType;
            mailData.ItemCode = itemCode;
            mailData.ItemCount = itemCount;
            mailData.readMail = false;
            mailData.keepTime = keepTime;

            this.mailList.Add(mailData);
            return itemID;
        }

        /// <summary>
        /// Removes the first mail with the id and returns false when there is none.
        /// </summary>
        public bool DelMail(long mailId)
        {
            MailItemData data = this.mailList.Find(item => item.id == mailId);
            if (data == null)
            {
                return false;
            }
            this.mailList.Remove(data);
            return true;
        }
    }
}
