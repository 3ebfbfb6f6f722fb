/*
 * Window showing the shirt, pants and socks choice for a guild uniform. Init sets the info label
 * from a text key resolved by TextDataManager.Change.
 */
namespace GuildClient
{
	using System.Collections.Generic;
	using UnityEngine;
	using UnityEngine.UI;

	//--------------------------------------------------------------
	/// <summary>
	/// ギルドユニフォームのシャツ・パンツ・ソックスの選択状況を見せるウィンドウ
	/// </summary>
	public class GuildPartsSelectWindow : MonoBehaviour
	{
		public Text eInfoText;

		//--------------------------------------------------------------
		public void Init(string info_text, int shirt, int pants, int socks, List<GuildItemStack> item_stacks, bool is_keeper)
		{
			eInfoText.text = TextDataManager.Change(info_text);
		}
	}
}
