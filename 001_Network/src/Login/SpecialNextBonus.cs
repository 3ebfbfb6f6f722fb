/*
 * Groups the next-bonus and last-item panels; Clear passes on to each one that is assigned,
 * releasing their bonus items and rendered textures.
 */
using UnityEngine;
using Login;
using UnityEngine.UI;
using PlayerAvatar;

namespace Login
{
	public class SpecialNextBonus : MonoBehaviour{

		public LoginBonusScene eLoginBonusScene;
		public LoginBonusWindow eLoginBonusWindow;
		public SpecialNextItem eSpecialNextItem;
		public SpecialLastItem eSpecialLastItem;

		void OnApplicationQuit()
		{
			Destroy (this);
		}

		public void Init (int index, bool immediate = false)
		{
		}

		public void Clear()
		{
			if (eSpecialNextItem != null) {
				eSpecialNextItem.Clear();
			}
			if (eSpecialLastItem != null) {
				eSpecialLastItem.Clear();
			}
		}
	}
}
