/*
 * Decides whether a cup icon looks locked, based on the deck type of the team being edited. Start
 * fills a list of deck-type constants chosen by eType. SetIcon then locks the icon and unlocks it
 * if the team's original data matches any listed type, so SetIcon relies on Start having run
 * first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FormationMenu
{
    public class CupIcon : MonoBehaviour
    {
        public LockImage eCupIcon = null;

        public enum Type
        {
            Invalid = -1,
            Main,
            Cup,
            All
        }

        public Type eType = Type.Invalid;

        private List<int> m_checkList = new List<int>();

        /// <summary>
        /// Invalid and All add nothing, which leaves the list empty, so SetIcon then changes
        /// nothing.
        /// </summary>
        void Start()
        {
            switch (eType)
            {
                case Type.Main:
                    m_checkList.Add(GameConstantDataManager.Get("DECK_TYPE_MAIN").intValue);
                    break;
                case Type.Cup:
                    m_checkList.Add(GameConstantDataManager.Get("DECK_TYPE_CUP").intValue);
                    m_checkList.Add(GameConstantDataManager.Get("DECK_TYPE_REGULATION_CUP").intValue);
                    break;
            }
        }

        public void SetIcon()
        {
            if (eCupIcon != null && m_checkList.Count > 0)
            {
                // Locked is the default and stays so when the original team data is null or no
                // listed type matches.
                eCupIcon.mLocked = true;
                TeamData data = TeamManager.mInstance.mEditTeam.m_OriginTeamData;
                if (data != null)
                {
                    foreach(int i in m_checkList)
                    {
                        if (data.CheckDeckType(i))
                        {
                            eCupIcon.mLocked = false;
                            break;
                        }
                    }
                }
            }
        }
    }
}
