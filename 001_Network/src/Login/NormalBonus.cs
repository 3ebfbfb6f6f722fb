/*
 * Builds the row of daily normal login bonus entries. Init clones the eDailyBonus template once
 * per non-null day in mNormal.login_bonus_five_days, parents each clone under eLayout and tracks
 * it in m_daily. Clear destroys the clones and drops the list, and LoginBonusWindow clears this
 * panel before each Init.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace Login
{
	public class NormalBonus : MonoBehaviour {
		public LoginBonusScene			eLoginBonusScene;
		public LoginBonusWindow			eLoginBonusWindow;
		public GridLayoutGroup			eLayout;
		public DailyBonus				eDailyBonus;

		private List< DailyBonus >		m_daily;


		private void OnApplicationQuit() {
			Destroy( this );
		}


		///	クリア
		public void Clear() {
			if( m_daily != null ) {
				for( int i = 0; i < m_daily.Count; i++ ) {
					if( m_daily[i] != null ) {
						m_daily[i].Clear();
						Destroy( m_daily[i].gameObject );
						m_daily[i] = null;
					}
				}
				m_daily	= null;
			}
		}


		///	初期化
		public void Init( bool immediate = false ) {
			if( LoginBonusScene.mLoginBonusAll != null && LoginBonusScene.mLoginBonusAll.mNormal != null && LoginBonusScene.mLoginBonusAll.mNormal.login_bonus_five_days != null ) {
				m_daily = new List< DailyBonus >();
				for( int i = 0; i < LoginBonusScene.mLoginBonusAll.mNormal.login_bonus_five_days.Count; i++ ) {
					LoginBonusDaily	daily	= LoginBonusScene.mLoginBonusAll.mNormal.login_bonus_five_days[i];
					if( daily != null ) {
						// Days up to and including get_login_bonus_day count as done, and only the
						// matching day is set up. With get_login_bonus_day 3, days 1–3 are done
						// and only day 3 is set up.
						bool	is_done_save		= LoginBonusScene.mLoginBonusAll.mNormal.get_login_bonus_day >= daily.login_day;
						bool	is_setup			= LoginBonusScene.mLoginBonusAll.mNormal.get_login_bonus_day == daily.login_day;
						if( daily != null && eDailyBonus != null ) {
							DailyBonus	prefab	= Instantiate<DailyBonus>( eDailyBonus );
							if( prefab != null ) {
								if( eLayout != null ) {
									prefab.transform.SetParent( eLayout.transform );
								}
								// counter is the 1-based list position, which also counts skipped
								// null entries.
								int		counter		= i + 1;
								bool	setup_item	= is_setup;
								prefab.gameObject.SetActive( true );
								prefab.Init( daily, counter, setup_item, is_done_save, is_setup, immediate );
								m_daily.Add( prefab );
							}
						}
					}
				}
			}
		}
	}
}
