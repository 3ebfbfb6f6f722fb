/*
 * Shows a player's stamina gauge, either worked out from the player's energy or forced to a given
 * fraction.
 */
using UnityEngine;

namespace FormationPanel
{
	public class HeaderStamina : MonoBehaviour
	{
		public GameObject eGauge;

		public GameObject eGaugeFull;

		public GameObject eGaugeNotFull;

		public UnityEngine.UI.Text eTiredText;

		private Animator m_animator;

		private float m_disp_stamina;

		private float m_stamina_max;

		public void SetParam(Player _player, bool _is_field)
		{
			if (!(this.eGauge == null))
			{
				// Non-field panels hide the gauge. Field panels always show it, but with no player
				// or zero max energy the earlier values stay.
				bool showGauge = false;
				if (_is_field)
				{
					if ((_player != null) && (_player.mMaxEnergy > 0f))
					{
						float floatValue = MatchConstantDataManager.GetFloatValue("STAMINA_DISPLAY_OFFSET");
						m_stamina_max = _player.mMaxEnergy;
						// The shown value is lifted by STAMINA_DISPLAY_OFFSET. With offset 10, max
						// 100 and energy 50 it is 10 + 50 * 90 / 100 = 55, which gives a fill of
						// 0.55.
						m_disp_stamina = floatValue + _player.mEnergy * (m_stamina_max - floatValue) / m_stamina_max;
						SetGaugeParam(_player.mEnergy == _player.mMaxEnergy);
					}
					showGauge = true;
				}
				this.eGauge.SetActive(showGauge);
			}
		}

		private void SetGaugeParam(bool _max)
		{
			eGaugeNotFull.SetActive(!_max);
			eGaugeFull.SetActive(_max);
			if (!_max)
			{
				UnityEngine.UI.Image component = eGaugeNotFull.GetComponent<UnityEngine.UI.Image>();
				if (component != null)
				{
					component.fillAmount = m_disp_stamina / m_stamina_max;
				}
			}
			// The "#" format rounds to a whole number and prints nothing for zero.
			eTiredText.text = m_disp_stamina.ToString("#");
		}

		public void SetForceGaugeParam(float value, bool visible)
		{
			if (!(this.eGauge == null))
			{
				eGaugeFull.SetActive(false);
				eGaugeNotFull.SetActive(true);
				// value is a fraction from 0 to 1. At 1 or more the full gauge is shown. The text
				// is value times 100.
				if (value >= 1f)
				{
					eGaugeFull.SetActive(true);
					eGaugeNotFull.SetActive(false);
				}
				else if (value <= 0f)
				{
					value = 0f;
				}
				UnityEngine.UI.Image component = eGaugeNotFull.GetComponent<UnityEngine.UI.Image>();
				if (component != null)
				{
					component.fillAmount = value;
				}
				eTiredText.text = (value * 100f).ToString("#");
				eGauge.SetActive(visible);
			}
		}
	}
}
