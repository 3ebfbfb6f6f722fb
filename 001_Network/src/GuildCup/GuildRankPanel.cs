/*
 * Fills one row of the guild ranking list from a GuildRanking and remembers the row's index in the
 * list. RankingListGuild creates and initializes these rows. The profile button sends that index
 * and the current cup schedule id to the scene's GoToSearch.
 */
namespace GuildCup {
    using UnityEngine;
    using UnityEngine.UI;

	/// <summary>
	///ギルドランキングパネル.
	/// </summary>
	public class GuildRankPanel : MonoBehaviour {
		/// <summary>
		///ギルド対戦シーン.
		/// </summary>
		public GuildEventScene eGuildEvent;

		/// <summary>
		///順位テキスト.
		/// </summary>
		public Text eRankText;

		/// <summary>
		///エンブレム画像.
		/// </summary>
		public RawImage eEmblemImage;

		/// <summary>
		///国籍画像.
		/// </summary>
		public RawImage eNationalityImage;

		/// <summary>
		///ギルド名テキスト.
		/// </summary>
		public Text eGuildNameText;

		/// <summary>
		///クラブ名テキスト.
		/// </summary>
		public Text eClubNameText;

		/// <summary>
		///チャット名テキスト.
		/// </summary>
		public Text eChatNameText;

		/// <summary>
		///総得点数テキスト.
		/// </summary>
		public Text eTotalPtsNumText;

		/// <summary>
		///プロフィールボタン.
		/// </summary>
		public Button eBtnProfile;

		/// <summary>
		///ボタンテキスト.
		/// </summary>
		public Text eBtnProfileText;

		/// <summary>
		///共通テキスト.
		/// </summary>
		public Text eCommonText;

		/// <summary>
		/// Stays -1 until Init runs, so a click before Init passes -1 to GoToSearch.
		/// </summary>
		int m_index = -1;
		
		//*************************************************************************
		/// <summary>
		/// アプリケーション終了時イベント
		/// </summary>
		private void OnApplicationQuit() {
			Destroy(this);
		}

		//*************************************************************************
		/// <summary>
		/// 有効時イベント.
		/// </summary>
		private void OnEnable() {
			// Only the button caption and the points unit label are localized here; the ranking
			// values are written by Init.
			localize();
		}

		//*************************************************************************
		/// <summary>
		/// 対戦相手クリック.
		/// </summary>
		public void ClickProfile() {
			// Without a current schedule id the click does not navigate, but the decide sound
			// below still plays.
			if(this.eGuildEvent.mMessanger.mCurrentGuildCupScheduleId.HasValue) {
				this.eGuildEvent.GoToSearch(this.m_index, this.eGuildEvent.mMessanger.mCurrentGuildCupScheduleId.Value);
			}
			Sound.PlayDecideSE();
		}

		//*************************************************************************
		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="rank">ランキングデータ.</param>
		/// <param name="index">序列.</param>
		public void Init(GuildRanking rank, int index) {
			this.m_index = index;

			// A panel instantiated and re-parented into a layout can keep an odd z position and
			// scale, so z is set to 0 and scale to 1 here.
			RectTransform rectT = base.gameObject.GetComponent<RectTransform>();
			if (rectT != null)
			{
				rectT.localPosition = new Vector3 (rectT.localPosition.x, rectT.localPosition.y, 0f);
				rectT.localScale = new Vector3 (1f, 1f, 1f);
			}
			// A null ranking leaves every text unchanged and the profile button not activated by
			// this call.
			if (rank != null)
			{
				eRankText.text		= rank.ranking.ToString();

				//エンブレム.
				GuildItemsData emblemData = GuildItemsDataManager.Get(rank.guild.guild_emblem_guild_item_id);
				// An unknown emblem id keeps the image's current texture, which may be the
				// prefab's own image.
				if (emblemData != null)
				{
					eEmblemImage.texture = emblemData.LoadImage();
				}
				GameCommonManager.SetNationalityImage( eNationalityImage.gameObject, rank.guild.nationality_id );

				eGuildNameText.text		= rank.guild.guild_name;
				eClubNameText.text		= rank.guild.master_club_name;
				eChatNameText.text		= TextDataManager.Change("MSG_COMMON_T_CHATNAME").Fmt(rank.guild.master_short_club_name);

				// The total points are written as a bare number; the unit text comes from
				// eCommonText.
				eTotalPtsNumText.text	= "{0}".Fmt(rank.total_guild_get_point);

				this.eBtnProfile.gameObject.SetActive(true);
			}
		}

		//*************************************************************************
		/// <summary>
		/// ローカライズ
		/// </summary>
		private void localize()
		{
			eBtnProfileText.text = TextDataManager.Change("MSG_COMMON_B_PROFILE");
			eCommonText.text		= TextDataManager.Change("MSG_COMMON_T_POINT");
		}
	}
}
