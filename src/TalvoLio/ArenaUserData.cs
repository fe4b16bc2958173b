/*
 * Plain record of one arena user as read from the server reply. The default constructor zeroes the
 * numbers and empties the strings through ClearData, and the copy constructor copies each field.
 */
namespace TalvoLio
{
    public class ArenaUserData
    {
        public int arenaIndex;
        public int userId;
        public string nickName;
        public string clanName;
        public int guildLevel;
        public int pvpRank;

        public ArenaUserData()
        {
            ClearData();
        }

        /// <summary>
        /// Fields are copied one by one, so assigning a field on either object later does not
        /// affect the other.
        /// </summary>
        public ArenaUserData(ArenaUserData pUserData)
        {
            arenaIndex = pUserData.arenaIndex;
            userId = pUserData.userId;
            nickName = pUserData.nickName;
            clanName = pUserData.clanName;
            guildLevel = pUserData.guildLevel;
            pvpRank = pUserData.pvpRank;
        }

        public void ClearData()
        {
            arenaIndex = 0;
            userId = 0;
            nickName = string.Empty;
            clanName = string.Empty;
            guildLevel = 0;
            pvpRank = 0;
        }
    }
}
