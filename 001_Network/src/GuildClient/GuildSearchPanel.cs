/*
 * Fills one row of a guild search list with a guild's emblem, nationality, name, language and
 * stance, and passes detail clicks back to the owning list with the row's index. Init sets that
 * index and list, so until it runs, clicks do nothing.
 */
namespace GuildClient
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class GuildSearchPanel : MonoBehaviour
    {
        public RawImage eImageEmblem;
        public RawImage eImageNationality;
        /// <summary>
        /// Minus one marks a row that Init has not yet filled.
        /// </summary>
        private int m_index = -1;
        private GuildSearchList m_list;
        public Image eImagePending;
        public Text eTextGuildName;
        public Text eTextLanguage;
        public Text eTextStance;

        private void OnApplicationQuit()
        {
            UnityEngine.Object.Destroy(this);
        }

        public void ClickDetail()
        {
            if (this.m_list != null)
            {
                this.m_list.eGuildSearch.ClickDetail(this.m_index);
            }
        }

        public void Init(int index, GuildSearchList list, Guild guild, bool join)
        {
            this.m_index = index;
            this.m_list = list;
            if (guild != null)
            {
                GuildItemsData data = GuildItemsDataManager.Get(guild.guild_emblem_guild_item_id);
                if (data != null)
                {
                    this.eImageEmblem.texture = data.LoadImage();
                }
                GameCommonManager.SetNationalityImage(this.eImageNationality.gameObject, guild.nationality_id);
                this.eTextGuildName.text = guild.guild_name;
                LanguageData data2 = LanguageDataManager.Get(guild.language_id);
                if (data2 != null)
                {
                    this.eTextLanguage.text = data2.name;
                }
                else
                {
                    // When the guild's language id has no data, a fixed text entry is shown
                    // instead.
                    this.eTextLanguage.text = TextDataManager.Change("MSG_COMMON_T_GUILDLANGUAGE10");
                }
                GuildStanceData data3 = GuildStanceDataManager.Get(guild.guild_stance_id);
                this.eTextStance.text = (data3 != null) ? data3.text : string.Empty;
            }
            // The pending marker follows join only while the messenger holds no guild; otherwise
            // it stays hidden.
            if (this.m_list.eGuildScene.mMessanger.mGuild == null)
            {
                this.eImagePending.gameObject.SetActive(join);
            }
            else
            {
                this.eImagePending.gameObject.SetActive(false);
            }
            Vector3 localPosition = base.transform.localPosition;
            // Keeps x and y but sets the local z to zero.
            base.transform.localPosition = new Vector3(localPosition.x, localPosition.y, 0f);
        }
    }
}
