/*
 * Panel for the special bonus. Clear destroys every BonusItem clone tracked in m_items and drops
 * the list. Init has an empty body, so showing this panel adds nothing, and its index and
 * immediate arguments go unused.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace Login
{
	public class SpecialBonus : MonoBehaviour {
		public LoginBonusScene			eLoginBonusScene;
		public LoginBonusWindow			eLoginBonusWindow;
		public GridLayoutGroup			eLayout;
		public GridLayoutGroup[]		eSubLayout		= new GridLayoutGroup[ 2 ];
		public GameObject				eSubObject;
		public BonusItem				eBonusItem;
		[Range( 1, 10 )]
		public int						eNextLineThreshold		= 5;

		private List< BonusItem >		m_items;
		private static int				LAYOUT_NUM				= 0;


		private void OnApplicationQuit() {
			Destroy( this );
		}


		///	クリア
		public void Clear() {
			// Null entries are skipped, and each destroyed entry is nulled before the list itself
			// is dropped.
			if( m_items != null ) {
				for( int i = 0; i < m_items.Count; i++ ) {
					if( m_items[i] != null ) {
						m_items[i].Clear();
						Destroy( m_items[i].gameObject );
						m_items[i] = null;
					}
				}
				m_items	= null;
			}
		}


		///	初期化
		public void Init( int index, bool immediate = false ) {
		}
	}
}
