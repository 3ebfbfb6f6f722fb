/*
 * Fills a result panel for a footballer added by a scout. Init first clears every widget. For a
 * non-null record it then sets the nationality, position and rarity-star images, the name with
 * playing year, the level passed in, the record's GetTotal value, and a speciality icon shown only
 * when an image was set. Deactivation through SetActive clears the panel again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scout
{
	public class AdditionFootballer : ScoutBase
	{
		public RawImage eIconNationality;

		public RawImage eIconPosition;

		public Text eTextName;

		public RawImage eIconRarity;

		public RawImage eIconSpeciality;

		public Text eTextLevelTitle;

		public Text eTextLevel;

		public Text eTextTotal;

		public override void SetActive(bool active)
		{
			base.SetActive(active);
			if (!active)
			{
				this.clear();
			}
		}

		/// <summary>
		/// Because the panel is cleared first, a null record leaves an empty panel. The level shown
		/// comes from the argument, not from player_data.
		/// </summary>
		public void Init(ref OwnedFootballerData player_data, int level)
		{
			this.clear();
			if (player_data != null)
			{
				GameCommonManager.SetNationalityImage(this.eIconNationality.gameObject, player_data.commonData.nationality_id, true);
				this.eTextName.text = string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYERNAME"), new object[]
				{
					player_data.commonData.name,
					player_data.commonData.playing_year
				});
				GameCommonManager.SetPositionImage(this.eIconPosition.gameObject, player_data.commonData.position_id);
				GameCommonManager.SetRareStarImage(this.eIconRarity.gameObject, player_data.commonData.rarity_id);
				// The result of SetRarityShortImage toggles the speciality icon, hiding it when
				// the call returns false.
				this.eIconSpeciality.gameObject.SetActive(GameCommonManager.SetRarityShortImage(this.eIconSpeciality.gameObject, player_data.commonData.other_pc_footballers_specialty_id));
				this.eTextLevelTitle.text = TextDataManager.Change("MSG_GACHARESULT_T_CHECK32");
				this.eTextLevel.text = string.Format(TextDataManager.Change("MSG_GACHARESULT_T_CHECK33"), new object[]
				{
					level
				});
				this.eTextTotal.text = string.Format(TextDataManager.Change("MSG_GACHARESULT_T_CHECK35"), new object[]
				{
					player_data.GetTotal()
				});
			}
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
			if (this.eTextLevelTitle != null)
			{
				this.eTextLevelTitle.text = string.Empty;
			}
			if (this.eTextLevel != null)
			{
				this.eTextLevel.text = string.Empty;
			}
			if (this.eTextTotal != null)
			{
				this.eTextTotal.text = string.Empty;
			}
		}
	}
}
