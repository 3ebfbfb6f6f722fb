/*
 * Fills one ranking row from ArenaRankingValues: the rank, points, goal difference, total goals
 * and win/draw/lose record go through localized format strings, alongside the club name, level,
 * emblem and flag. SetUserData stores the data and the caller's texture caches, then runs initUI.
 * initUI returns false without touching the UI when the data or its other_user is missing. The
 * emblem and flag are loaded through GameCommonManager into the caller-supplied dictionaries,
 * keyed by emblem item id and nationality id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using A;

namespace Arena
{
	/// <summary>
	/// アリーナランキングアイテム。
	/// </summary>
	public class ArenaRankingItem : MonoBehaviourBase
	{
		/// <summary>
		/// Init must run before the param is used. Otherwise both dictionaries are null and
		/// isValidTextureDictParam makes the emblem and flag steps skip.
		/// </summary>
		[Serializable]
		public class TextureDictParam
		{
			public Dictionary< int , Texture > m_EmblemImage;
			public Dictionary< int , Texture > m_NationalityImage;

			public void Init()
			{
				m_EmblemImage = new Dictionary<int, Texture>();
				m_NationalityImage = new Dictionary<int, Texture>();
			}
		}

		/// <summary>
		/// 順位。
		/// </summary>
		[SerializeField]
		private UnityEngine.UI.Text e_rankText = null;

		/// <summary>
		/// エンブレム。
		/// </summary>
		[SerializeField]
		private GameObject e_emblemImage = null;

		/// <summary>
		/// ユーザー国。
		/// </summary>
		[SerializeField]
		private GameObject e_flagImage = null;

		/// <summary>
		/// クラブ名。
		/// </summary>
		[SerializeField]
		private UnityEngine.UI.Text e_clubNameText = null;

		/// <summary>
		/// クラブＬＶ。
		/// </summary>
		[SerializeField]
		private UnityEngine.UI.Text e_clubLVText = null;

		/// <summary>
		/// ポイント。
		/// </summary>
		[SerializeField]
		private UnityEngine.UI.Text e_pointText = null;

		/// <summary>
		/// 得失点差。
		/// </summary>
		[SerializeField]
		private UnityEngine.UI.Text e_goalDiffText = null;

		/// <summary>
		/// 総得点。
		/// </summary>
		[SerializeField]
		private UnityEngine.UI.Text e_totalGoalText = null;

		/// <summary>
		/// 対戦成績。
		/// </summary>
		[SerializeField]
		private UnityEngine.UI.Text e_recordText = null;

		/// <summary>
		/// Kept between SetUserData and the image setters, which read these instead of taking
		/// parameters.
		/// </summary>
		private ArenaRankingValues	m_arenaRanking = null;
		private TextureDictParam	m_textureDictParam = null;

		/// <summary>
		/// ユーザーデータをセットする。
		/// </summary>
		public bool SetUserData( ArenaRankingValues arena_ranking_values , TextureDictParam texture_dict_param )
		{
			m_arenaRanking = arena_ranking_values;
			m_textureDictParam = texture_dict_param;

			return initUI();
		}

		/// <summary>
		/// UIの初期化。
		/// </summary>
		/// <returns><c>true</c>, if data was inited, <c>false</c> otherwise.</returns>
		private bool initUI()
		{
			// A missing other_user counts as invalid data, because club name, level, emblem and
			// nationality all come from it.
			if( m_arenaRanking == null
				|| m_arenaRanking.other_user == null )
			{
				return false;
			}

			if( e_rankText != null )
			{
				e_rankText.text = StringUtility.Format ( TextDataManager.Change ( "MSG_ARENA_T_RANKING_RECORD_RANK" ),
					new object[]{ m_arenaRanking.rank } );
			}
			setEmblem();
			setNationality();
			if( e_clubNameText != null )
			{
				e_clubNameText.text = m_arenaRanking.other_user.club_name;
			}
			if( e_clubLVText != null )
			{
				e_clubLVText.text = m_arenaRanking.other_user.level.ToString();
			}
			if( e_pointText != null )
			{
				e_pointText.text = StringUtility.Format ( TextDataManager.Change ( "MSG_ARENA_T_RANKING_RECORD_POINT" ),
					new object[]{ m_arenaRanking.point } );
			}
			if( e_goalDiffText != null )
			{
				// ArenaUtility.GetGoalDiffText turns the raw goal difference into display text
				// before it is inserted.
				e_goalDiffText.text = StringUtility.Format ( TextDataManager.Change ( "MSG_ARENA_T_RANKING_RECORD_GOAL_DIFF" ),
					new object[]{ ArenaUtility.GetGoalDiffText ( m_arenaRanking.goal_diff ) } );
			}
			if( e_totalGoalText != null )
			{
				e_totalGoalText.text = StringUtility.Format ( TextDataManager.Change ( "MSG_ARENA_T_RANKING_RECORD_TOTAL_GOAL" ),
					new object[]{ m_arenaRanking.total_goal } );
			}

			if( e_recordText != null )
			{
				// The record is formatted twice. Win 3, draw 1 and lose 2 first fill the
				// match-result text, and that string then fills the record template.
				e_recordText.text = StringUtility.Format ( TextDataManager.Change ( "MSG_ARENA_T_RANKING_RECORD_MATCH_RESULT" ),
					new object[]{ StringUtility.Format ( TextDataManager.Change ( "MSG_ARENA_T_MATCH_RESULT" ),
						new object[]{ m_arenaRanking.win, m_arenaRanking.draw, m_arenaRanking.lose } ) } );
			}

			return true;
		}

		/// <summary>
		/// ランキングの有効判定。
		/// </summary>
		/// <returns><c>true</c>, if ranking data was valid, <c>false</c> otherwise.</returns>
		private bool isValidRankingData()
		{
			if( m_arenaRanking == null
				|| m_arenaRanking.other_user == null )
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// テクスチャデータの有効判定。
		/// </summary>
		/// <returns><c>true</c>, if texture dictionary param was valid, <c>false</c> otherwise.</returns>
		private bool isValidTextureDictParam()
		{
			if( m_textureDictParam == null
				|| m_textureDictParam.m_EmblemImage == null
				|| m_textureDictParam.m_NationalityImage == null )
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// エンブレム画像をセットする。
		/// </summary>
		private void setEmblem()
		{
			if( !isValidRankingData() )
			{
				return;
			}

			if( !isValidTextureDictParam() )
			{
				return;
			}

			if( e_emblemImage == null )
			{
				return;
			}

			// The emblem dictionary is passed by ref to GameCommonManager, keyed on the user's
			// emblem item id.
			GameCommonManager.SetEmblemItemImage ( ref m_textureDictParam.m_EmblemImage, e_emblemImage.gameObject , m_arenaRanking.other_user.emblem_item_id );
		}

		/// <summary>
		/// ユーザー国の画像をセットする。
		/// </summary>
		private void setNationality()
		{
			if( !isValidRankingData() )
			{
				return;
			}

			if( !isValidTextureDictParam() )
			{
				return;
			}

			if( e_flagImage == null )
			{
				return;
			}

			// Same as the emblem step, but using the nationality dictionary and the user's
			// nationality id.
			GameCommonManager.SetNationalityImage ( ref m_textureDictParam.m_NationalityImage, e_flagImage.gameObject , m_arenaRanking.other_user.nationality_id );
		}
	}
}
