/*
 * Holds equipment option filter values; sexType and jobType start at -1, while the grade, type and
 * rarity fields start at 0.
 */
namespace TalvoLio
{
    public class EquipOptionData
    {
        public int minGrade;
        public int maxGrade;
        public int equipType;
        public int sexType;
        public int jobType;
        public int rarity;

        public EquipOptionData()
        {
            minGrade = 0;
            maxGrade = 0;
            equipType = 0;
            sexType = -1;
            jobType = -1;
            rarity = 0;
        }
    }
}
