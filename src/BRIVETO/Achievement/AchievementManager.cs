/*
 * The player's achievements, checked a while after a scene starts. The game's data defines no
 * achievement yet (no AchievementData_Container), so there is nothing to load or to check.
 */
namespace BRIVETO.Achievement
{
    public class AchievementManager
    {
        private static AchievementManager _instance;

        public static AchievementManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new AchievementManager();
                }
                return _instance;
            }
        }

        public void InitializeAchievement()
        {
        }

        /// <summary>
        /// delay: seconds to wait before the check.
        /// </summary>
        public void StartCheckAchievement(float delay)
        {
        }
    }
}
