/*
 * Fills and toggles a player thumbnail footer that shows either rarity (star, rarity count and
 * speciality image) or name with playing year. SetParam writes the texts and records whether a
 * speciality image exists. SetShowType picks which group is visible. Both recompute the speciality
 * image's visibility from the stored mode.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FormationPanel
{
	public class Footer : MonoBehaviour
	{
		public enum Type
		{
			Invalid = -1,
			Rare,
			Name,
			All
		}

		public GameObject eStar;

		public GameObject eRare;

		public GameObject eSpeciality;

		public GameObject eName;

		private UnityEngine.UI.Text m_rareLabel;

		private UnityEngine.UI.Text m_nameLabel;

		private Type m_showType = Type.Name;

		private bool m_isExistSpeciality;

		/// <summary>
		/// The label is resolved on first use, so SetParam and SetShowType work without any setup
		/// call. It returns null when eRare is unset.
		/// </summary>
		private UnityEngine.UI.Text RareLabel
		{
			get
			{
				if (null == this.m_rareLabel)
				{
					this.m_rareLabel = this.GetTextObj(this.eRare);
				}
				return this.m_rareLabel;
			}
		}

		private UnityEngine.UI.Text NameLabel
		{
			get
			{
				if (null == this.m_nameLabel)
				{
					this.m_nameLabel = this.GetTextObj(this.eName);
				}
				return this.m_nameLabel;
			}
		}

		private UnityEngine.UI.Text GetTextObj(GameObject _obj)
		{
			if (_obj != null)
			{
				return _obj.GetComponent<UnityEngine.UI.Text>();
			}
			return null;
		}

		public void SetParam(Player player)
		{
			if (!(player != null))
			{
				return;
			}
			string text = TextDataManager.Change("MSG_FORMATION_T_HUMBNAIL_RARE");
			RareLabel.text = string.Format(text, player.mRarityCount.ToString());
			text = TextDataManager.Change("MSG_COMMON_T_PLAYERNAME");
			bool useDefaultName = true;
			// The custom footballer name is used for teams of type player. It is also used for
			// community teams whose source user's language matches the local user's language.
			// Every other case falls back to mName.
			if (player.mUserFootballerName != null && (player.mHisTeam.mTeamType == ConstValue.TeamStatusType.EU_TST_PLAYER || ((player.mHisTeam.mTeamType == ConstValue.TeamStatusType.EU_TST_COMMU) && player.mHisTeam.mTeamSource != null && player.mHisTeam.mTeamSource.user != null && player.mHisTeam.mTeamSource.user.language_id == GameStateManager.mUserData.mValue.language_id)))
			{
				NameLabel.text = string.Format(text, player.mUserFootballerName, player.mPlayingYear);
				useDefaultName = false;
			}
			if (useDefaultName)
			{
				NameLabel.text = string.Format(text, player.mName, player.mPlayingYear);
			}
			if (eSpeciality != null)
			{
				m_isExistSpeciality = GameCommonManager.SetRarityShortImage(eSpeciality, player.mRarityType);
				eSpeciality.SetActive(isVisibleSpeciality());
			}
		}

		public void SetShowType(Type type)
		{
			m_showType = type;
			// All and Invalid change nothing here, so the groups shown before stay visible.
			switch (m_showType)
			{
			case Type.Rare:
				eStar.SetActive(true);
				RareLabel.gameObject.SetActive(true);
				NameLabel.gameObject.SetActive(false);
				break;
			case Type.Name:
				eStar.SetActive(false);
				RareLabel.gameObject.SetActive(false);
				NameLabel.gameObject.SetActive(true);
				break;
			}
			// eSpeciality is null-checked here, as in SetParam.
			if (eSpeciality != null)
			{
				eSpeciality.SetActive(isVisibleSpeciality());
			}
		}

		private bool isVisibleSpeciality()
		{
			if (m_showType == Type.Rare)
			{
				return m_isExistSpeciality;
			}
			return false;
		}

		/// <summary>
		/// Copies only the mode and the speciality flag. Nothing is shown or hidden until SetParam
		/// or SetShowType runs.
		/// </summary>
		public void CopySetting(Footer origin)
		{
			if (origin == null)
			{
				return;
			}
			m_showType = origin.m_showType;
			m_isExistSpeciality = origin.m_isExistSpeciality;
		}
	}
}
