/*
 * Window for choosing a guild emblem or uniform part. Init localises the title and info text and
 * sets the selected index. The index stays readable through GetSelect until Clear resets it to -1,
 * which means nothing is chosen.
 */
namespace GuildClient
{
	using UnityEngine;
	using UnityEngine.UI;

	//--------------------------------------------------------------
	/// <summary>
	/// ギルドのエンブレム・ユニフォームのパーツを選ぶウィンドウ（選んでいる項目の番号を持つ）
	/// </summary>
	public class GuildDesignSelectWindow : MonoBehaviour
	{
		//--------------------------------------------------------------
		public enum MODE
		{
			EMBLEM,
			SHIRT,
			PANTS,
			SOCKS,
		}

		public Text eTitleText;
		public Text eInfoText;

		private int m_select = -1;

		//--------------------------------------------------------------
		// category: ギルドアイテムのカテゴリ（1:ユニフォーム 2:エンブレム）、player: フィールドプレイヤー・ゴールキーパー
		public void Init(string title_text, string info_text, MODE mode, int category, int player, int select)
		{
			// Both strings are text keys, turned into display text by TextDataManager.Change.
			eTitleText.text = TextDataManager.Change(title_text);
			eInfoText.text = TextDataManager.Change(info_text);
			Select(select);
		}

		public void Select(int index)
		{
			m_select = index;
		}

		public int GetSelect()
		{
			return m_select;
		}

		public void Clear()
		{
			m_select = -1;
		}
	}
}
