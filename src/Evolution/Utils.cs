/*
 * Static helpers for the game: random placement inside a box, short number and time strings for
 * the UI, world boundary checks on creature levels, and a room check before a creature is bought.
 * Creature levels are grouped into worlds of six, so levels 1 to 6 form the first world and 7 to
 * 12 the second, and the boundary checks and CheckPurchaseAvailability all follow that grouping.
 * CheckPurchaseAvailability reads GameController.instance, so the controller and its data manager
 * must exist before it is called. When a world is full it also shows the no-room message.
 */
using UnityEngine;

namespace Evolution {
    public class Utils
    {
        /// <summary>
        /// Random.value lies in [0,1], so each offset stays within half the size on either side:
        /// center (0,0) and size (4,2) give x in [-2,2] and y in [-1,1].
        /// </summary>
        public static Vector2 RandomPointInBox(Vector2 center, Vector2 size)
        {
            return center + new Vector2(
               (Random.value - 0.5f) * size.x,
               (Random.value - 0.5f) * size.y
            );
        }

        /// <summary>
        /// The loop divides by 1000 until the value is below 1000 and counts the steps to pick a
        /// suffix: 2,500,000 divides twice to 2.5 and gives 2.5M.
        /// </summary>
        public static string RoundNumber(float number)
        {
            string[] suffix = { "", "K", "M", "B", "T", "Q", "Qi", "Sx", "Sp", "Oc", "No", "Dec", "Udc", "Ddc" };
            int i = 0;
            float roundedNumber = number;
            while (roundedNumber >= 1000)
            {
                roundedNumber /= 1000;
                i++;
            }
            // From 100,000 up the suffix form is used, and trailing zeros and the point are
            // trimmed, so 100,000 gives 100K.
            if (number >= 100000)
            {
                return roundedNumber.ToString("F2").TrimEnd('0').TrimEnd('.') + suffix[i];
            }
            else if (number > 1000)
            {
                return ((int)number).ToString();
            }
            else
            {
                // Up to and including 1000 one decimal is kept and a trailing .0 is dropped, so
                // 3.14 gives 3.1 and 12.0 gives 12.
                return number.ToString("F1").TrimEnd('0').TrimEnd('.');
            }
        }

        /// <summary>
        /// Minutes are not capped at 60, so 3725 seconds gives 62:05.
        /// </summary>
        public static string SecondsToTimeFormat(float _seconds)
        {
            string minutes = Mathf.Floor(_seconds / 60).ToString("00");
            string seconds = Mathf.Floor(_seconds % 60).ToString("00");
            return string.Format("{0}:{1}", minutes, seconds);
        }

        /// <summary>
        /// Gives hours, then the minutes left after whole hours, then seconds, so 3725 gives
        /// 1:02:05. A leading zero and colon are trimmed when there are no hours, so 125 gives
        /// 02:05.
        /// </summary>
        public static string SecondsToTimeFormatHMS(float _seconds)
        {
            string hours = Mathf.Floor(_seconds / 3600).ToString("0");
            string minutes = Mathf.Floor((_seconds - Mathf.Floor(_seconds / 3600) * 3600) / 60).ToString("00");
            string seconds = Mathf.Floor(_seconds % 60).ToString("00");
            return string.Format("{0}:{1}:{2}", hours, minutes, seconds).TrimStart('0').TrimStart(':');
        }

        /// <summary>
        /// Hours are always padded to two digits and seconds are dropped rather than rounded, so
        /// 3725 gives 01:02.
        /// </summary>
        public static string SecondsToTimeFormatHM(float _seconds)
        {
            string hours = Mathf.Floor(_seconds / 3600).ToString("00");
            string minutes = Mathf.Floor((_seconds - Mathf.Floor(_seconds / 3600) * 3600) / 60).ToString("00");
            return string.Format("{0}:{1}", hours, minutes).TrimStart(':');
        }

        /// <summary>
        /// Gives hours with at most one decimal, dropping a trailing zero and point: 5400 gives 1.5
        /// and 7200 gives 2.
        /// </summary>
        public static string SecondsToTimeFormatH(float _seconds)
        {
            string hours = (_seconds / 3600).ToString("0.0").TrimEnd('0').TrimEnd('.');
            return hours;
        }

        /// <summary>
        /// True for the sixth level of each world, the multiples of 6 from 6 to 42.
        /// </summary>
        public static bool IsCreatureLastInWorld(int creatureLevel)
        {
            if(creatureLevel == 6 || creatureLevel == 12 || creatureLevel == 18 ||creatureLevel == 24 || creatureLevel == 30 ||creatureLevel == 36 || creatureLevel == 42)
                return true;
            else
                return false;
        }

        /// <summary>
        /// True for the first level of each world, 1 plus a multiple of 6, from 1 to 43.
        /// </summary>
        public static bool IsCreatureFirstInWorld(int creatureLevel)
        {
            if(creatureLevel == 1 || creatureLevel == 7 || creatureLevel == 13 || creatureLevel == 19 || creatureLevel == 25 || creatureLevel == 31 || creatureLevel == 37 || creatureLevel == 43)
                return true;
            else
                return false;
        }

        public static bool CheckPurchaseAvailability(int evoLevel)
        {
            // The division is integer division, so levels 1 to 6 map to 0 and 7 to
            // 12 map to 1.
            int worldIndex = Mathf.FloorToInt((evoLevel - 1) / 6);
            // World index 5 and up, which is level 31 and above, checks the list for the current
            // branch. Lower worlds use worldData whatever the branch.
            if(worldIndex >= 5)
            {
                // && binds tighter than ||, so each branch is tested only against its own list. A
                // world is full once creaturesNum reaches maxCreaturesNum, for example level 33 on
                // the culture branch checks worldDataCulture[5].
                if(GameController.instance._dataManager.currentBranch == BranchType.science && GameController.instance._dataManager.worldData[worldIndex].creaturesNum >= GameController.instance._dataManager.maxCreaturesNum || GameController.instance._dataManager.currentBranch == BranchType.culture && GameController.instance._dataManager.worldDataCulture[worldIndex].creaturesNum >= GameController.instance._dataManager.maxCreaturesNum || GameController.instance._dataManager.currentBranch == BranchType.war && GameController.instance._dataManager.worldDataWar[worldIndex].creaturesNum >= GameController.instance._dataManager.maxCreaturesNum)
                {
                    GameController.instance._uiIngame.uiMessageNoRoom.Show();
                    return false;
                }
            }
            else if(GameController.instance._dataManager.worldData[worldIndex].creaturesNum >= GameController.instance._dataManager.maxCreaturesNum)
            {
                GameController.instance._uiIngame.uiMessageNoRoom.Show();
                return false;
            }
            // Reached only when the target world has room; every false return has already shown
            // the no-room message.
            return true;
        }
    }
}
