/*
 * Plain data holder for one channel entry: an ID, per-platform version strings, a service type,
 * notice text, a state and three free-form string parameters. All members are settable
 * auto-properties with no validation or logic.
 */
using PacketModel;
using UnityEngine;

namespace PrinoNia
{
    public class PK_ChannelList
    {
        /// <summary>
        /// 채널 리스트 보내기
        /// </summary>
        public PK_ChannelList()
        {

        }

        public int ID
        {
            get;
            set;
        }

        /// <summary>
        /// 버전 A
        /// </summary>
        public string VerAos
        {
            get;
            set;
        }

        /// <summary>
        /// 버전 S
        /// </summary>
        public string VerIos
        {
            get;
            set;
        }

        public int ServiceType
        {
            get;
            set;
        }

        public string Notice
        {
            get;
            set;
        }

        public int State
        {
            get;
            set;
        }

        /// <summary>
        /// Param1 to Param3 have no meaning fixed in this class; whoever fills and reads the object
        /// decides their use.
        /// </summary>
        public string Param1
        {
            get;
            set;
        }

        public string Param2
        {
            get;
            set;
        }

        public string Param3
        {
            get;
            set;
        }
    }
}
