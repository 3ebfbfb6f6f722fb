/*
 * Shows the ePostionIcon element matching the player's 1-based position category (category 1 shows
 * element 0) and hides the rest.
 */
using UnityEngine;

public class PositionIconView : MonoBehaviour
{
	public GameObject[] ePostionIcon;

	public void SetPostion(Player _player)
	{
		if (_player != null)
		{
			for (int i = 0; i < this.ePostionIcon.Length; i++)
			{
				if (_player.mPositionCategory == i + 1)
				{
					this.ePostionIcon[i].SetActive(true);
				}
				else
				{
					this.ePostionIcon[i].SetActive(false);
				}
			}
		}
	}
}
