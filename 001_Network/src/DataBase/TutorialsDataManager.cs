/*
 * Loads the tutorials master table and keeps a static map from parameter_name to id, so steps can
 * be found by name as well as by id. AfterSetup rebuilds the map after each load, GetIdFromName
 * fills it itself when it is still empty, and GetNextId reads next_tutorial_id straight from the
 * record fetched by id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DataBase;

	/// <summary>
	/// TutorialsDataのデータ管理クラス
	/// </summary>
	public class TutorialsDataManager : ManagerBase<TutorialsDataManager, TutorialsData>
	{
		//====================================================================================
		//　constructor.
		//====================================================================================

		public TutorialsDataManager() : base("tutorials", 1,
			false,	//	(1) Have timestamp field in data table. true / false
			false,	//debug:false use api download master file.
			false 	//	(3) check global management V. true / false
		)
		{

		}
        /// <summary>
        /// Static and shared by all callers; keys are parameter_name values, so two records with
        /// the same name make Dictionary.Add throw an ArgumentException while filling.
        /// </summary>
        [NonSerialized]
        public static Dictionary<string, int> m_EventFlagDic = new Dictionary<string, int>();
		//  update after load.
		public override void AfterSetup()
		{
            // A new dictionary replaces the old one, so names from an earlier load do not remain.
            m_EventFlagDic = new Dictionary<string, int>();
            foreach (TutorialsData item in AllData)
            {
                
                m_EventFlagDic.Add(item.parameter_name, item.id);
            }
        }

		//  next id.
		public static bool GetNextId(int _id , out int _next_id)//	(2)
		{
			bool	bRes = false;
			// -1 is written before the lookup so the out value is set even when the id is unknown
			// and false is returned.
			_next_id = -1;
			TutorialsData data = TutorialsDataManager.Get(_id);
			if(data != null)
			{
				_next_id	= data.next_tutorial_id;
				bRes		= true;
			}
			return bRes;
		}

        public static int GetIdFromName(string namestr)
        {
            // Covers calls made before AfterSetup has run; if AllData is empty too, the map stays
            // empty and every name returns -1.
            if (m_EventFlagDic.Count == 0)
            {
                foreach (TutorialsData item in AllData)
                {
                    m_EventFlagDic.Add(item.parameter_name, item.id);
                }
            }

            if (m_EventFlagDic.ContainsKey(namestr))
            {
                int val = 0;
                if (m_EventFlagDic.TryGetValue(namestr, out val))
                {
                    return val;
                }
            }
            return -1;
        }
	}
