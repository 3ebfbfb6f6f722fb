/*
 * Displays one scout candidate footballer and opens its profile when clicked. Init clears the
 * panel, keeps its own copy of the record (a new OwnedFootballerData with the same ids, filled by
 * ParamCopyFrom), and fills the icons, the name, a level text and the total. ClickFootballerPanel
 * builds an avatar from that copy and opens a profile window for its Player component. The
 * window's close callback deletes the window and destroys both the player object and the avatar.
 * clear drops the copy's data references.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Scout
{
	public class CandidateFootballer : ScoutBase
	{
		public RawImage eIconNationality;

		public RawImage eIconPosition;

		public Text eTextName;

		public RawImage eIconRarity;

		public RawImage eIconSpeciality;

		public Text eTextLevel;

		public Text eTextTotal;

		/// <summary>
		/// Copy made in Init for later profile display. It stays null until Init receives a record
		/// and is set to null again by clear.
		/// </summary>
		private OwnedFootballerData m_player_data;

		public override void SetActive(bool active)
		{
			base.SetActive(active);
			if (!active)
			{
				this.clear();
			}
		}

		public void Init(ref OwnedFootballerData player_data, int level_min, int level_max)
		{
			this.clear();
			if (player_data != null)
			{
				this.m_player_data = new OwnedFootballerData(player_data.id, player_data.user_id, player_data.footballer_type, player_data.footballer_id);
				this.m_player_data.ParamCopyFrom(player_data);
				GameCommonManager.SetNationalityImage(this.eIconNationality.gameObject, player_data.commonData.nationality_id, true);
				this.eTextName.text = string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), new object[]
				{
					player_data.commonData.name,
					player_data.commonData.playing_year
				});
				GameCommonManager.SetPositionImage(this.eIconPosition.gameObject, player_data.commonData.position_id);
				GameCommonManager.SetRareStarImage(this.eIconRarity.gameObject, player_data.commonData.rarity_id);
				this.eIconSpeciality.gameObject.SetActive(GameCommonManager.SetRarityShortImage(this.eIconSpeciality.gameObject, player_data.commonData.other_pc_footballers_specialty_id));
				// Different bounds show a range and equal bounds show a single level; for example,
				// 5 and 10 give the random-range text, while 7 and 7 give the fixed one.
				if (level_min != level_max)
				{
					this.eTextLevel.text = string.Format(TextDataManager.Change("MSG_GACHADETAIL_T_PLAYERLEVEL_RANDOM"), new object[]
					{
						level_min.ToString(),
						level_max.ToString()
					});
				}
				else
				{
					this.eTextLevel.text = string.Format(TextDataManager.Change("MSG_GACHADETAIL_T_07"), new object[]
					{
						level_min.ToString()
					});
				}
				this.eTextTotal.text = string.Format(TextDataManager.Change("MSG_GACHARESULT_T_CHECK35"), new object[]
				{
					player_data.GetTotal()
				});
			}
		}

		public void ClickFootballerPanel()
		{
			// Requires Init to have stored a record, because m_player_data is null before Init and
			// after clear.
			PlayerAvatar.AvatarController avatar = this.m_player_data.CreateAvatar(base.transform, null, true, 117);
			if (avatar != null)
			{
				Player player = avatar.gameObject.GetComponent<Player>();
				if (player != null)
				{
					ProfileWindow profileWindow = ProfileWindow.InstantiateProfileWindow();
					// The close delegate tears down everything created here: the window, the
					// Player object, and the avatar after CleanAvatar.
					profileWindow.Init(player, delegate(Player _player)
					{
						ProfileWindow.DeleteProfileWindow(profileWindow);
						UnityEngine.Object.Destroy(player.gameObject);
						player = null;
						avatar.CleanAvatar(PlayerAvatar.AvatarController.AccessFlag.Normal);
						UnityEngine.Object.Destroy(avatar.gameObject);
						avatar = null;
					}, ProfileWindow.Type.SCOUT_LIST, null, false, null, null);
				}
			}
			// The decide sound plays whether or not a window opened.
			Sound.PlayDecideSE();
		}

		private void clear()
		{
			if (this.eIconNationality != null)
			{
				this.eIconNationality.texture = null;
			}
			if (this.eIconPosition != null)
			{
				this.eIconPosition.texture = null;
			}
			if (this.eTextName != null)
			{
				this.eTextName.text = string.Empty;
			}
			if (this.eIconRarity != null)
			{
				this.eIconRarity.texture = null;
			}
			if (this.eIconSpeciality != null)
			{
				this.eIconSpeciality.texture = null;
			}
			if (this.eTextLevel != null)
			{
				this.eTextLevel.text = string.Empty;
			}
			if (this.eTextTotal != null)
			{
				this.eTextTotal.text = string.Empty;
			}
			if (this.m_player_data != null)
			{
				this.m_player_data.pcData = null;
				this.m_player_data.commonData = null;
				this.m_player_data.dynamicData = null;
				this.m_player_data.levelData = null;
			}
			this.m_player_data = null;
		}
	}
}
