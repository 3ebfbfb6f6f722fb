/*
 * Replaces an assigned Text's content with the localized string for eTextId at Start; with no
 * assigned Text or an empty id, nothing changes.
 */
using UnityEngine;
using UnityEngine.UI;

	public class YoungProtectChangeText : MonoBehaviour {
	// 事前に変更したいテキストへ参照をさした場合はこちらをセットします
	public Text eChangeText;
	// 事前に変更したいテキストフィールドをセットしていない場合はこちらにテキストのタグを指定します
	public string eTextId;

	void Start() {
		if( eChangeText == null ) {
			string tmpText = string.Empty;
			Text checkText = this.gameObject.GetComponent<Text>();
			if( checkText != null ) {
				tmpText = checkText.text;
			}
			// そうでない場合は現状はなにもしない
			return;
		}

		if (string.IsNullOrEmpty (eTextId)) {
			return;
		}
		// タグからテキストを取得する
		string changedText = TextDataManager.Change( eTextId );
		eChangeText.text = changedText;
	}
}
