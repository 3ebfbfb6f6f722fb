/*
 * Fills a union cup situation panel from one guild, schedule id and cup result by handing them to
 * up to three optional child views, and sends button clicks back to whichever owner set it up. The
 * three Init overloads record a top-menu scene, a history screen or neither, then share one
 * private init.
 */
using UnityEngine;
using Network;
using UnionClient;

namespace UnionCup
{
	public class UnionCupSituation : MonoBehaviour
	{
		public UnionCupSituationInfo	eUnionCupSituationInfo;
		public UnionCupSituationScore	eUnionCupSituationScore;
		public UnionCupSituationRanking	eUnionCupSituationRanking;

		private Guild			m_guild;
		private int				m_scheduleId;
		private GuildCupResult	m_guildCupResult;
		private GuildCupTopMenuScene	m_guildCupTopMenuScene;
		private UnionCupHistory m_unionCupHistory;

		public void Init(GuildCupTopMenuScene scene, Guild guild, int schedule_id, GuildCupResult result)
		{
			m_guildCupTopMenuScene = scene;
			m_unionCupHistory = null;
			// Both owner fields are set on every Init, so a panel reused with another owner never
			// keeps the previous one.
			init(guild, schedule_id, result, false);
		}

		public void Init(UnionCupHistory history, Guild guild, int schedule_id, GuildCupResult result)
		{
			m_unionCupHistory = history;
			m_guildCupTopMenuScene = null;
			init(guild, schedule_id, result, false);
		}

		public void Init(Guild guild, int schedule_id, GuildCupResult result)
		{
			m_guildCupTopMenuScene = null;
			m_unionCupHistory = null;
			// Only this owner-less overload passes force_setting as true to the score view.
			init(guild, schedule_id, result, true);
		}
		
		private void init(Guild guild, int schedule_id, GuildCupResult result, bool force_setting = false)
		{
			m_guild = guild;
			m_scheduleId = schedule_id;
			m_guildCupResult	= result;

			// If the user data is also null, the new Guild keeps its default field values.
			if( m_guild == null )
			{
				m_guild = new Guild();

				// 他サーバのとの返り値に違いがあるため、ここで上書きをする
				UserData userdData = GameStateManager.mUserData.mValue;
				if( userdData != null )
				{
					m_guild.guild_id = userdData.guild_id;
					m_guild.nationality_id = userdData.guild_nationality_id;
					m_guild.guild_emblem_guild_item_id = userdData.guild_emblem_guild_item_id;
					m_guild.guild_name = userdData.guild_name;
				}
			}

			if( eUnionCupSituationInfo != null )
			{
				eUnionCupSituationInfo.Init( m_guild );
			}
			if( eUnionCupSituationScore != null )
			{
				eUnionCupSituationScore.Init( m_guild, m_scheduleId, m_guildCupResult, force_setting );
			}
			if( eUnionCupSituationRanking != null )
			{
				// True for the history and owner-less setups, false only when a top-menu scene
				// owns the panel.
				bool is_dispgroup_guidecupresult = m_guildCupTopMenuScene == null ? true : false;
				eUnionCupSituationRanking.Init( m_guildCupResult, m_scheduleId, is_dispgroup_guidecupresult );
			}
		}

		public void ClickCupInfo()
		{
			// With no owner, as after the third overload, these clicks do nothing.
			if( m_guildCupTopMenuScene != null )
			{
				m_guildCupTopMenuScene.ClickCupInfo();
			}
			else if( m_unionCupHistory != null )
			{
				m_unionCupHistory.ClickCupInfo();
			}
		}

		public void ClickUnionRanking()
		{
			if( m_guildCupTopMenuScene != null )
			{
				m_guildCupTopMenuScene.ClickRanking();
			}
			else if( m_unionCupHistory != null )
			{
				m_unionCupHistory.ClickRanking();
			}
		}

		public void Exit()
		{
			eUnionCupSituationRanking.ReleaseRawImageTexture();
		}
	}
}
