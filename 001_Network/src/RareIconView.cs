/*
 * Shows a rarity either as the first _rare star icons lit, or as one star with the number _rare+1
 * in the rank text.
 */
using UnityEngine;
using UnityEngine.UI;

public class RareIconView : MonoBehaviour
{
	public GameObject[] eStarIcon;
	public Text eRank;	
	
	public void SetRare(int _rare,bool _use_icon)
	{
		if (_use_icon) 
		{
			// With 3 icons, _rare 2 lights indices 0 and 1.
			if (_rare < 0 || _rare > eStarIcon.Length)
			{
				return;
			}
			for (int i = 0; i < eStarIcon.Length; i++)
			{
				eStarIcon[i].SetActive(i < _rare ? true : false);
			}
			if (eRank != null) 
			{
				eRank.text = string.Empty;
			}
		}
		else
		{
			if (eStarIcon.Length < 1)
			{
				return;
			}
			eStarIcon[0].SetActive(true);
			
			if (eRank != null) 
			{
				eRank.text = (_rare+1).ToString();
			}
		}
	}
}
