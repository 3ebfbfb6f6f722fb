/*
 * Message table loaded from text_resources. Change looks up an id and returns the id itself when
 * the table has no row for it. The other overloads build on that for enum keys and format
 * arguments.
 */
using UnityEngine;

/// <summary>
/// 文言テーブル（言語毎のファイル）
/// </summary>
public class TextDataManager : DataBase.ManagerBase<TextDataManager, TextData>
{
	/// <summary>コードから直接引くメッセージ ID</summary>
	public enum Key
	{
		MSG_GAME_DIALOGUE_DRIBBLE_1,
		MSG_GAME_DIALOGUE_DRIBBLE_2,
		MSG_GAME_DIALOGUE_DRIBBLE_3,
		MSG_GAME_DIALOGUE_DRIBBLE_4,
		MSG_GAME_DIALOGUE_DRIBBLE_5,
		MSG_GAME_DIALOGUE_DRIBBLE_6,
		MSG_GAME_DIALOGUE_COUNTER_1,
		MSG_GAME_DIALOGUE_COUNTER_2,
		MSG_GAME_DIALOGUE_COUNTER_3,
		MSG_GAME_DIALOGUE_COUNTER_4,
		MSG_GAME_DIALOGUE_COUNTER_5,
		MSG_GAME_DIALOGUE_COUNTER_6,
		MSG_GAME_DIALOGUE_COUNTER_7,
	}

	public TextDataManager() : base("text_resources", 1, false, false, true)
	{
	}

	/// <summary>メッセージ ID を文言に変える。テーブルに無い ID はそのまま返す</summary>
	public static string Change(string id)
	{
		if (string.IsNullOrEmpty(id))
		{
			return string.Empty;
		}
		TextData data = Get(id);
		// Example: an id with no row, such as "MSG_X", comes back as "MSG_X".
		return data != null ? data.text : id;
	}

	/// <summary>文言を引いて、その {0}.. に引数を埋める</summary>
	public static string Change(string id, params object[] args)
	{
		// Unlike TextFormatter.Format, this throws FormatException when the text has a placeholder
		// that args cannot fill.
		return string.Format(Change(id), args);
	}

	public static string Change(Key key)
	{
		// The enum member name is the lookup id, so renaming a member changes which row it finds.
		return Change(key.ToString());
	}

	/// <summary>言語選択の画面用（文言は選んだ言語のテーブルから引く）</summary>
	public static string ChangeLanguage(string id)
	{
		return Change(id);
	}

	/// <summary>
	/// 表示幅に合わせた改行位置の調整。文字の幅は描画側にしか無いので、文字列はそのまま返す
	/// </summary>
	public static string HyphenationString(string text, GameObject text_object, bool is_word_wrap = false, bool is_keep_line = false)
	{
		return text;
	}

	/// <summary>順位の範囲（例: 1～20）</summary>
	public static string getRankText(int first_rank, int last_rank)
	{
		// Example: (1,20) gives "1～20", with a full-width tilde.
		return first_rank + "～" + last_rank;
	}
}
