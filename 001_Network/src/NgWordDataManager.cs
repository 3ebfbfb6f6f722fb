/*
 * Checks a string against every NG word row and returns true only when none of them match.
 */
using UnityEngine; 
using DataBase;

public class NgWordDataManager : ManagerBase<NgWordDataManager, NgWordData> 
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NgWordDataManager()
		: base(
			"ng_words", 1, false, false, false, null
		)
	{
	}

	/// <summary>
	/// NGワードが含まれているか
	/// </summary>
	/// <param name="str">チェック対象文字列</param>
	/// <returns>true: NGワードなし false: NGワードあり</returns>
	public static bool IsValid(string str)
	{
		bool isValid = true;

		if (str == null) { return false; }

		// スペースで区切られた文字列が単語になる
		string[] strArray = str.Split(new char[] { ' ', '　' }, System.StringSplitOptions.RemoveEmptyEntries);

		// すべてのスペースを除いた文字列
		string replaced = str.Replace(" ", string.Empty).Replace("　", string.Empty);
		foreach (NgWordData row in AllData)
		{
			if (row != null && !string.IsNullOrEmpty(row.word))
			{
				// 完全一致チェック
				if (row.ng_check_type == (int)NgWordData.NgCheckType.PERFECT_MATCHING)
				{
					foreach (var s in strArray)
					{
						if (s.Equals(row.word, System.StringComparison.OrdinalIgnoreCase))
						{
							isValid = false;
							// This break leaves only the inner word loop; later rows are still
							// scanned, but the result stays false.
							break;
						}
					}
				}
				// 部分一致チェック
				else
				{
					if (replaced.IndexOf(row.word, System.StringComparison.OrdinalIgnoreCase) >= 0)
					{
						isValid = false;
						break;
					}
				}
			}
		}

		return isValid;
	}
}
