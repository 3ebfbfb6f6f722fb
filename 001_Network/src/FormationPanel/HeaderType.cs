/*
 * Sets the helper icon, hides the barcode icon, and shows boost gain text for boosted players.
 */
using UnityEngine;

namespace FormationPanel
{
	public class HeaderType : MonoBehaviour
	{
		public GameObject eFriendIcon;

		public GameObject eBarcodeIcon;

		public GameObject eBoostGain;

		public UnityEngine.UI.Text eBoostGainText;

		public void SetParam(Player _player)
		{
			if (!(_player != null))
			{
				return;
			}
			if (this.eFriendIcon != null)
			{
				if (_player.IsHelper)
				{
					this.eFriendIcon.SetActive(true);
				}
				else
				{
					this.eFriendIcon.SetActive(false);
				}
			}
			if (this.eBarcodeIcon != null)
			{
				this.eBarcodeIcon.SetActive(false);
			}
			if (this.eBoostGain != null)
			{
				bool isBoosted = _player.IsBoosted;
				// The object is toggled only when its state changes. The text below is written
				// only for boosted players, so an unboosted player keeps the old text under the
				// hidden object.
				if (this.eBoostGain.activeSelf != isBoosted)
				{
					this.eBoostGain.SetActive(isBoosted);
				}
			}
			if (_player.IsBoosted)
			{
				string format = TextDataManager.Change("MSG_COMMON_T_BOOST_GAIN_FORMAT");
				string text = string.Format(format, _player.ExtraBoostGain);
				eBoostGainText.text = text;
			}
		}
	}
}
