/*
 * Language table lookups plus string helpers that measure display width and find or remove
 * characters spanning more than one UTF-16 unit. MakeList keeps rows whose m_publisherList
 * contains a fixed publisher id. IsManualLineBreak looks up the current language id from
 * SaveDataManager.
 */
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// このクラスの詳細はMarsTableDataManagerを参照してください
/// </summary>
public class LanguageDataManager : DataBase.ManagerBase<LanguageDataManager, LanguageData>
{
	public LanguageDataManager() : base("languages")
	{
	}

	/// <summary>
	/// 文言の {0}, {1}.. を引数で置き換える
	/// </summary>
	public static string Change(string text, string[] args)
	{
		// args becomes the format array, so Change("{0}/{1}", new[]{"3","5"}) gives "3/5". A
		// placeholder past the end of args throws FormatException.
		return string.Format(text, args);
	}

	/// <summary>
	/// 表示幅でのバイト数（半角 1、全角 2）
	/// </summary>
	public int GetByteCount(string text)
	{
		int count = 0;
		foreach (char c in text)
		{
			// Characters below 0x80 and in the halfwidth range 0xFF61–0xFF9F count 1, and all
			// others count 2. "A" plus a full-width katakana letter gives 3, and a surrogate pair
			// gives 4 because each unit counts 2.
			count += (c < 0x80 || (c >= 0xFF61 && c <= 0xFF9F)) ? 1 : 2;
		}
		return count;
	}

	public static List<LanguageData> MakeList()
	{
		var list = new List<LanguageData>();

		var publisherId = 2;

		foreach (var data in AllData)
		{
			var isPublisher = false;

			for (var i = 0; data.m_publisherList != null && i < data.m_publisherList.Count; ++i)
			{
				if (data.m_publisherList[i] == publisherId)
				{
					isPublisher = true;
					break;
				}
			}

			if (isPublisher)
			{
				list.Add(data);
			}
		}

		// Returns null, not an empty list, when no row lists publisher 2.
		return list.Count == 0 ? null : list;
	}

	public static LanguageData Get(int id)
	{
		foreach (var data in AllData)
		{
			if (data.id == id)
			{
				return data;
			}
		}
		return null;
	}

	/// <summary>
	/// 現在の言語区分毎の行間調整が必要かどうかを取得する
	/// </summary>
	/// <returns>
	/// true 行間調整が必要
	/// </returns>
	public static bool IsManualLineBreak()
	{
		var lang_data = (SaveDataManager.Data == null)
					  ? null : LanguageDataManager.Get((int)SaveDataManager.Data.m_LanguageID);
		// False when there is no save data or its language id has no row.
		return lang_data != null && lang_data.m_IsManualLineBreak;
	}

	/// <summary>
	/// 絵文字判定
	/// </summary>
	/// <param name="_str">チェック対象</param>
	/// <returns></returns>
	public static bool Is4byteString(string _str)
	{
		if(string.IsNullOrEmpty(_str)) return false;
		
		// 文字列中の文字要素を列挙するクラス
		TextElementEnumerator ie = StringInfo.GetTextElementEnumerator(_str);
		string temp = string.Empty;
		StringInfo stringInfo = null;

		// 1文字ずつ文字を取得し、途中で文字列の長さが変化したら絵文字とみなす
		while (ie.MoveNext())
		{
			temp += ie.Current.ToString();
			stringInfo = new StringInfo(temp);
			
			// The lengths differ once an element spans more than one char, such as a surrogate
			// pair or a letter with a combining mark. "a" plus one emoji gives a length of 3
			// against 2 elements.
			if (temp.Length != stringInfo.LengthInTextElements)
			{
				return true;
			}
		}

		return false;
	}
	/// <summary>
	/// 絵文字チェック後、絵文字が判定されている文字列を''にして返す
	/// </summary>
	/// <param name="_str">絵文字判定文字列</param>
	/// <returns></returns>
	public static string Return4byteStringDelete(string _str)
	{
		if (_str == null || _str.Length == 0) return _str;
		
		// 文字列中の文字要素を列挙するクラス
		TextElementEnumerator ie = StringInfo.GetTextElementEnumerator(_str);
		string okStr = string.Empty;
		string notOkStr = string.Empty;
		StringInfo stringInfo = null;

		// 1文字ずつ文字を取得し、途中で文字列の長さが変化したら絵文字とみなす
		while (ie.MoveNext())
		{
			notOkStr += ie.Current.ToString();
			stringInfo = new StringInfo(notOkStr);

			// An element that breaks the match is dropped by rolling back to the last good text,
			// so "a", an emoji and "b" give "ab".
			if (notOkStr.Length != stringInfo.LengthInTextElements)
			{
				notOkStr = okStr;
			}
			else
			{
 				okStr = notOkStr;
			}
		}

		//今の入力文字列から、絵文字が検出されたら''
		if (Is4byteString(okStr))
		{
			okStr = string.Empty;
		}

		return okStr;
	}

	public static char Trim4ByteValidateInput(string input, int charIndex, char charToValidate)
	{
		// Either half of a surrogate pair becomes '\0'; input and charIndex are not read.
		if (char.IsSurrogate(charToValidate))
		{
			charToValidate = (char)0;
		}

		return charToValidate;
	}
}
