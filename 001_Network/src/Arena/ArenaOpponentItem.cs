/*
 * Fills one list item for an arena opponent and reports the player's choice. SetUserData stores
 * the opponent, the texture dictionaries and the callback, then initUI checks the opponent data
 * and writes the emblem, flag, club name, level, nickname, win/draw/lose record and button label.
 * Emblem and flag images are set through GameCommonManager using the dictionaries in
 * TextureDictParam, and DestroyTexture passes the same two image objects to
 * GameCommonManager.ImageDestroy. Clicking the match button forwards the stored opponent to the
 * callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace Arena
{
	/// <summary>
	/// 対戦相手コマ表示用クラス.
	/// </summary>
	public class ArenaOpponentItem : MonoBehaviourBase
	{
		[SerializeField]
		private GameObject e_emblemImage;
		[SerializeField]
		private GameObject e_flagImage;

		[SerializeField]
		private Text e_clubNameText;

		[SerializeField]
		private Text e_clubLVText;

		[SerializeField]
		private NickNamePanel e_nickNamePanel;

		[SerializeField]
		private Text e_recordText;

		[SerializeField]
		private Text e_matchButtonText;

		//--------------------------------------------------------
		/// <summary>
		/// テクスチャ辞書管理用構造体
		/// </summary>
		[System.Serializable]
		public class TextureDictParam
		{
			/// <summary>
			/// Both dictionaries are keyed by int and passed by ref to GameCommonManager. They stay
			/// null until Init runs, and in that state isValidTextureDictParam fails and emblem and
			/// flag are skipped.
			/// </summary>
			public Dictionary<int, Texture> m_EmblemImage;
			public Dictionary<int, Texture> m_NationalityImage;

            /// <summary>
            /// 初期化
            /// </summary>
			public void Init()
			{
				m_EmblemImage = new Dictionary<int, Texture>();
				m_NationalityImage = new Dictionary<int, Texture>();
			}
		}
		//--------------------------------------------------------

		/// <summary>
		/// 対戦相手コマで「対戦する」（ボタン）が押された時のコールバック.
		/// </summary>
		public delegate void CallbackOnSelectOpponent(ArenaOpponent arena_opponent);


		/// <summary>
		/// 対戦相手データ.
		/// </summary>
		private ArenaOpponent m_arenaOpponent;

		/// <summary>
		/// テクスチャ辞書管理用構造体
		/// </summary>
		private TextureDictParam m_textureDictParam;

		/// <summary>
		/// 対戦相手コマで「対戦する」（ボタン）が押された時のコールバック.
		/// </summary>
		private CallbackOnSelectOpponent m_callbackOnSelectOpponent;

		/// <summary>
		/// ユーザーの対戦相手データを設定する.
		/// </summary>
		/// <returns><c>true</c>, if user data was set, <c>false</c> otherwise.</returns>
		/// <param name="arena_opponent">Arena opponent.</param>
		/// <param name="texture_dict_param">Texture dict parameter.</param>
		/// <param name="callback">Callback.</param>
		public bool SetUserData(ArenaOpponent arena_opponent, TextureDictParam texture_dict_param, CallbackOnSelectOpponent callback)
		{
			m_arenaOpponent = arena_opponent;
			m_textureDictParam = texture_dict_param;
			m_callbackOnSelectOpponent = callback;
			// Returns false when the opponent data is incomplete; the labels then keep whatever
			// they held before.
			return initUI();
		}

		/// <summary>
		/// UIを初期化する.
		/// </summary>
		private bool initUI()
		{
			//------------------------
			// 妥当性チェック系
			//------------------------
			if (!isValidOpponentData())
			{
				return false;
			}

			// エンブレム
			setEmblem();
			// 国籍画像
			setNationality();

			// クラブ名
			if (e_clubNameText != null)
			{
				e_clubNameText.text = m_arenaOpponent.opponent.other_user.club_name;
			}

			// クラブLV
			if (e_clubLVText != null)
			{
				e_clubLVText.text = m_arenaOpponent.opponent.other_user.level.ToString();
			}

			// ニックネーム
			setNickname(m_arenaOpponent.opponent.other_user.nickname_id);

			// 直近の対戦成績
			if (e_recordText != null && m_arenaOpponent.match_result != null)
			{
				e_recordText.text = TextFormatter.Format(
					TextDataManager.Change("MSG_ARENA_T_MATCH_RESULT"),
					m_arenaOpponent.match_result.win,
					m_arenaOpponent.match_result.draw,
					m_arenaOpponent.match_result.lose
				);
			}

			// 「対戦する」ボタン文言
			if (e_matchButtonText != null)
			{
				e_matchButtonText.text = TextDataManager.Change("MSG_ARENA_B_MATCH_OPPONENT");
			}
			//------------------------

			return true;
		}


		/// <summary>
		/// 対戦相手データが妥当かチェックする.
		/// </summary>
		/// <returns><c>true</c>, if valid opponent data is, <c>false</c> otherwise.</returns>
		private bool isValidOpponentData()
		{
			// match_result is required here, so an opponent without a record fails the whole item,
			// not just the record text.
			if (m_arenaOpponent == null			||
			    m_arenaOpponent.opponent == null ||
				m_arenaOpponent.opponent.other_user == null ||
				m_arenaOpponent.match_result == null)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// テクスチャ用辞書が妥当かチェックする.
		/// </summary>
		/// <returns><c>true</c>, if valid texture dictionary is, <c>false</c> otherwise.</returns>
		private bool isValidTextureDictParam()
		{
			if (m_textureDictParam == null				||
			    m_textureDictParam.m_EmblemImage == null ||
				m_textureDictParam.m_NationalityImage == null)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// エンブレムを設定する.
		/// </summary>
		private void setEmblem()
		{
			if (!isValidOpponentData())
			{
				return;
			}
			if (!isValidTextureDictParam())
			{
				return;
			}
			if (e_emblemImage == null)
			{
				return;
			}
			// The emblem is looked up by the opponent's emblem_item_id and shown on e_emblemImage.
			GameCommonManager.SetEmblemItemImage(ref m_textureDictParam.m_EmblemImage, e_emblemImage.gameObject, m_arenaOpponent.opponent.other_user.emblem_item_id);
		}

		/// <summary>
		/// 国籍画像を設定.
		/// </summary>
		private void setNationality()
		{
			if (!isValidOpponentData())
			{
				return;
			}
			if (!isValidTextureDictParam())
			{
				return;
			}
			if (e_flagImage == null)
			{
				return;
			}
			GameCommonManager.SetNationalityImage(ref m_textureDictParam.m_NationalityImage, e_flagImage.gameObject, m_arenaOpponent.opponent.other_user.nationality_id);
		}

		/// <summary>
		/// ニックネームを設定する
		/// </summary>
		private void setNickname(int nickname_id)
		{
			if (e_nickNamePanel == null)
			{
				return;
			}

			// The nickname table is loaded on first use, when it is still empty.
			if (NickNameDataManager.Count == 0) NickNameDataManager.Instance.Load();
			NickNameData nickNameData = NickNameDataManager.Get(nickname_id);
			e_nickNamePanel.SetData(nickNameData);
		}

		/// <summary>
		/// テクスチャをアンロードします.
		/// </summary>
		public void DestroyTexture()
		{
			GameCommonManager.ImageDestroy(e_emblemImage);
			GameCommonManager.ImageDestroy(e_flagImage);
		}

		/// <summary>
		/// [ボタンコールバック]「対戦する」ボタンがクリックされた時.
		/// </summary>
		public void OnClickButtonMatch()
		{
			if (m_callbackOnSelectOpponent == null)
			{
				return;
			}

			// The stored opponent is passed to the callback before the sound plays; with no
			// callback the click does nothing, not even the sound.
			m_callbackOnSelectOpponent(m_arenaOpponent);
			Sound.PlayDecideSE();
		}
	}
}
