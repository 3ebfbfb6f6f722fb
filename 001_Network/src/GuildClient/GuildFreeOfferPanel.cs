/*
 * Fills one row of a guild list with a guild's emblem, nationality image, name, language and
 * stance, and forwards the row's detail and cancel clicks to the owning GuildFreeOfferList along
 * with the row's index. Init must run first; until then the list reference is null and both clicks
 * are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

//----------------------------------------------
// ギルのとある1パネル
//----------------------------------------------
namespace GuildClient
{
	public class GuildFreeOfferPanel : MonoBehaviour
	{
		void OnApplicationQuit()
		{
			Destroy(this);
		}

		// エンブレム用の画像
		public RawImage eImageEmblem;

		// 国籍用の画像
		public RawImage eImageNationality;

		// ギルド名
		public Text eTextGuildName;

		// 言語
		public Text eTextLanguage;

		// スタンス
		public Text eTextStance;

		// チェック画像
		public Image eImageCheck;

		// もどるボタン
		public Button eBtnCancel;
		public Text eBtnCancelText;

		// 一覧
		private GuildFreeOfferList m_list = null;

		// ボタンを押した時のindex
		private int m_index = -1;

		// パネルのセッティング
		public void Init(int index, GuildFreeOfferList list, Guild guild)
		{
			// The index is kept so each click tells the list which row was pressed.
			m_index = index;
			m_list = list;

			// With a null guild only the check image and the position below are reset, and the
			// texts keep whatever they held before.
			if (guild != null)
			{
				// エンブレム設定
				GuildItemsData _item_data = GuildItemsDataManager.Get(guild.guild_emblem_guild_item_id);
				if (_item_data != null)
				{
					eImageEmblem.texture = _item_data.LoadImage();
				}
				// 国情報設定
				GameCommonManager.SetNationalityImage(eImageNationality.gameObject, guild.nationality_id);

				//ギルド名
				eTextGuildName.text = guild.guild_name;

				// 所属言語
				LanguageData _language_data = LanguageDataManager.Get(guild.language_id);
                if (_language_data != null)
                {
                    eTextLanguage.text = _language_data.name;    //言語名
                }
                else
                {
                    // A language id with no master entry shows the same unspecified-language text
                    // that the scout setting screen uses.
                    eTextLanguage.text = TextDataManager.Change("MSG_COMMON_T_GUILDLANGUAGE10");    //無指定
                }
				
				// ギルドスタンス名
				GuildStanceData _guild_stance_data = GuildStanceDataManager.Get(guild.guild_stance_id);
				eTextStance.text = (_guild_stance_data != null) ? _guild_stance_data.text : string.Empty;
			}

			eImageCheck.gameObject.SetActive(false);
			// Only z is forced to 0; the x and y given by the layout are kept.
			Vector3 _pos = this.transform.localPosition;
			this.transform.localPosition = new Vector3(_pos.x, _pos.y, 0.0f);
		}

		// 詳細ボタンクリック
		public void ClickDetail()
		{
			if (m_list != null)
			{
				m_list.ClickDetail(m_index);
			}
		}

		// もどるボタンクリック
		public void ClickCancel()
		{
			if (m_list != null)
			{
				m_list.ClickCancel(m_index);
			}
		}
	}
}
