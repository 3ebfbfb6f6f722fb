/*
 * Fills the numeric header over a player thumbnail: position name and color, total power, bonus
 * points, allocatable points and weight. Awake caches the Text on each assigned object. A missing
 * object leaves its label null, and the matching setter then returns early. SetParam refreshes all
 * five values, while SetTotalParam and SetBonusParam each refresh one. SetShowType switches
 * between the Rare layout, which shows total and bonus, and the Name layout, which shows weight.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FormationPanel
{
	public class HeaderParam : MonoBehaviour
	{
		public GameObject ePosition;

		public GameObject eTotal;

		public GameObject eBonus;

		public GameObject eAdditional;

		public GameObject eWeight;

		private UnityEngine.UI.Text m_posLabel;

		private UnityEngine.UI.Text m_totalLabel;

		private UnityEngine.UI.Text m_bonusLabel;

		private UnityEngine.UI.Text m_additionalLabel;

		private UnityEngine.UI.Text m_weightLabel;

		private Footer.Type m_showType = Footer.Type.Name;

		private void Awake()
		{
			this.m_posLabel = this.GetTextObj(this.ePosition);
			this.m_totalLabel = this.GetTextObj(this.eTotal);
			this.m_bonusLabel = this.GetTextObj(this.eBonus);
			this.m_additionalLabel = this.GetTextObj(this.eAdditional);
			this.m_weightLabel = this.GetTextObj(this.eWeight);
		}

		private UnityEngine.UI.Text GetTextObj(GameObject _obj)
		{
			if (_obj != null)
			{
				return _obj.GetComponent<UnityEngine.UI.Text>();
			}
			return null;
		}

		public void SetParam(Player _player)
		{
			if (!(_player != null))
			{
				return;
			}
			this.SetPostion(_player);
			this.SetTotal(_player);
			this.SetBonus(_player);
			this.SetAllocatable(_player);
			this.SetWeight(_player);
		}

		public void SetTotalParam(Player _player)
		{
			if (!(_player == null))
			{
				this.SetTotal(_player);
			}
		}

		public void SetBonusParam(Player _player)
		{
			if (!(_player == null))
			{
				this.SetBonus(_player);
			}
		}

		private void SetPostion(Player _player)
		{
			if (this.m_posLabel == null)
			{
				return;
			}
			int mPositionCategory = _player.mPositionCategory;
			// Only categories 1 to 5 are shown. Any other value leaves the label's text and color
			// as they were.
			if (mPositionCategory <= 0 || mPositionCategory > 5)
			{
				return;
			}
			this.m_posLabel.text = Player.GetPositionName(mPositionCategory);
			this.m_posLabel.color = Player.POSITION_COLOR[mPositionCategory];
		}

		private void SetTotal(Player _player)
		{
			if (!(this.m_totalLabel == null))
			{
				int total = 0;
				// The object tag decides which type the player is cast to. Goalkeepers report
				// Total, and everything else is treated as a FieldPlayer and reports PlayerPower.
				if (_player.gameObject.tag == "Goal Keeper")
				{
					GoalKeeper goalKeeper = (GoalKeeper)_player;
					total = goalKeeper.Total;
				}
				else
				{
					FieldPlayer fieldPlayer = (FieldPlayer)_player;
					total = fieldPlayer.PlayerPower;
				}
				this.m_totalLabel.text = total.ToString();
			}
		}

		private void SetBonus(Player _player)
		{
			if (this.m_bonusLabel == null)
			{
				return;
			}
			int bonusTotal = 0;
			// A player tagged as neither type keeps a bonus of 0, which gives an empty label.
			if (_player.gameObject.tag == "Field Player")
			{
				FieldPlayer fieldPlayer = (FieldPlayer)_player;
				bonusTotal = fieldPlayer.mBonusTotal;
			}
			else if (_player.gameObject.tag == "Goal Keeper")
			{
				GoalKeeper goalKeeper = (GoalKeeper)_player;
				bonusTotal = goalKeeper.mBonusTotal;
			}
			string text = string.Empty;
			Team mHisTeam = _player.mHisTeam;
			// The text stays empty for NPC teams, for players without a team, and for a bonus of 0
			// or below. The color is applied in every case.
			if (mHisTeam != null && mHisTeam.mUserOrNPC != UserNPC_Flag.NPC && bonusTotal > 0)
			{
				string format = TextDataManager.Change("MSG_FORMATION_T_HUMBNAIL_PARAM_02");
				text = string.Format(format, bonusTotal.ToString());
			}
			this.m_bonusLabel.text = text;
			this.m_bonusLabel.color = A.PointColors.BONUS_POINT_COLOR;
		}

		private void SetAllocatable(Player _player)
		{
			if (!(this.m_additionalLabel == null))
			{
				int mAllocatablePt = _player.mAllocatablePt;
				string text = string.Empty;
				// Zero or negative allocatable points clear the label instead of showing a number.
				if (mAllocatablePt > 0)
				{
					string format = TextDataManager.Change("MSG_FORMATION_T_HUMBNAIL_POINT");
					text = string.Format(format, mAllocatablePt.ToString());
				}
				this.m_additionalLabel.text = text;
				this.m_additionalLabel.color = A.PointColors.ALLOCATABLE_POINT_COLOR;
			}
		}

		private void SetWeight(Player _player)
		{
			if (this.m_weightLabel == null)
			{
				return;
			}
			int weight = 0;
			if (_player.gameObject.tag == "Goal Keeper")
			{
				GoalKeeper goalKeeper = (GoalKeeper)_player;
				weight = goalKeeper.mWeight;
			}
			else
			{
				FieldPlayer fieldPlayer = (FieldPlayer)_player;
				weight = fieldPlayer.mWeight;
			}
			this.m_weightLabel.text = string.Format(TextDataManager.Change("MSG_COMMON_T_PLAYER_WEIGHT_NUM"), weight);
		}

		public void SetShowType(Footer.Type type)
		{
			this.m_showType = type;
			// Total, bonus and weight must all be assigned, or the layout is left unchanged. The
			// position and allocatable labels are never toggled here.
			if (!(this.eTotal == null) && !(this.eBonus == null) && !(this.eWeight == null))
			{
				switch (this.m_showType)
				{
				case Footer.Type.Rare:
					// SetActive is called only when the state actually changes.
					if (!this.eTotal.activeSelf)
					{
						this.eTotal.SetActive(true);
					}
					if (!this.eBonus.activeSelf)
					{
						this.eBonus.SetActive(true);
					}
					if (this.eWeight.activeSelf)
					{
						this.eWeight.SetActive(false);
					}
					break;
				case Footer.Type.Name:
					if (this.eTotal.activeSelf)
					{
						this.eTotal.SetActive(false);
					}
					if (this.eBonus.activeSelf)
					{
						this.eBonus.SetActive(false);
					}
					if (!this.eWeight.activeSelf)
					{
						this.eWeight.SetActive(true);
					}
					break;
				}
			}
		}
	}
}
