/*
 * Rewrites a string by replacing each <utc>…</utc> span with a formatted local time and copying
 * all other characters unchanged. TagAnalyze walks the input one character at a time. At each '<'
 * it asks tagCheck which opening tag starts there. For a UTC tag it calls analyzeUTC, which
 * returns both the replacement text and how many input characters the tag used, so the scan can
 * jump past it. A tag that fails leaves its '<' in the output, and scanning resumes on the next
 * character, so the rest of the tag is copied literally.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// 文字列解析クラス
/// </summary>
public class StringTagAnalyzer
{
	/// <summary>
	/// タグの種類
	/// </summary>
	private enum TAGS
	{
        NONE = -1,
		UTC,
		/// <summary>
		/// NUM equals the count of real tags (1), so tagCheck compares only the first
		/// TAG_START_STRINGS entry.
		/// </summary>
		NUM,
	};

	/// <summary>
	/// タグの開始文字
	/// </summary>
	private static readonly char TAG_START = '<';

	/// <summary>
	/// タグの開始文字列（★TAGSと同じ順番で格納すること!! ★）
	/// </summary>
    private static readonly string[] TAG_START_STRINGS =
    {
        "<utc>",
    };

	/// <summary>
	/// タグの終了文字列（★TAGSと同じ順番で格納すること!! ★）
	/// </summary>
    private static readonly string[] TAG_END_STRINGS =
    {
        "</utc>",
    };

	/// <summary>
	/// 文字列の解析を行う
	/// </summary>
	/// <returns>解析終了後の文字列</returns>
	/// <param name="str">元となる文字列</param>
	public static string TagAnalyze(string str)
	{
		string work = str;
		if(string.IsNullOrEmpty(work))
        {
			// Null and empty input come back as given.
			return str;
		}

		string ret_str		= string.Empty;
		string analyze_str	= string.Empty;
		int analyze_str_num	= 0;

		for(int i = 0; i < work.Length; i++)
        {
			bool tag_find = false;

			if(work[i] == TAG_START)
            {
				tag_find = true;
			}
            else
            {
				ret_str += work[i];
			}

			if(tag_find == true)
            {
				string find_str = work.Substring(i);
				TAGS control_tag = tagCheck(find_str);
                switch (control_tag)
                {
                    case TAGS.UTC:
                        if (analyzeUTC(find_str, ref analyze_str, ref analyze_str_num) == true)
                        {
                            ret_str += analyze_str;
                            // Example: a tag starting at i = 3 with a 17-character body uses 5 +
                            // 17 + 6 = 28 characters. i becomes 3 + 27 = 30, and the loop's
                            // increment lands on 31, the first character after "</utc>".
                            i += analyze_str_num - 1;
                        }
                        else
                        {
                            ret_str += work[i];
                        }
                        break;
                    default:
                    case TAGS.NONE:
                        ret_str += work[i];
                        break;
                }
			}
		}

		return ret_str;
	}

	/// <summary>
	/// どのタグかチェックする
	/// </summary>
    /// <param name="check_str">調べる文字列</param>
	/// <returns>TAGS型の制御タグ</returns>
	private static TAGS tagCheck(string check_str)
	{
		int tag_num = (int)TAGS.NUM;
        int i;
		for(i = 0; i < tag_num; i++)
        {
            string tag_str;
            try
            {
                // Substring throws when fewer characters remain than the tag is long, such as a
                // trailing "<ut", and that case is reported as no tag.
                tag_str = check_str.Substring(0, TAG_START_STRINGS[i].Length);
            }
            catch(ArgumentOutOfRangeException e)
            {
                return TAGS.NONE;
            }
			if(tag_str == TAG_START_STRINGS[i])
            {
				return (TAGS)i;
            }
		}

		return TAGS.NONE;
    }

	/// <summary>
	/// UTCを解析
	/// </summary>
    /// <param name="str">調べる文字列</param>
    /// <param name="analyze_str">解析後の文字列</param>
    /// <param name="analyze_string_num">調べた文字列の文字数</param>
	/// <returns>解析成功 true 失敗 false</returns>
    private static bool analyzeUTC(string str, ref string analyze_str, ref int analyze_string_num)
    {
        int TAG_NUM = (int)TAGS.UTC;
        string work = str;

        //タグの開始文字列とタグの終了文字列を取得
        work = work.Remove(0, TAG_START_STRINGS[TAG_NUM].Length);
        // Because work now starts right after "<utc>", end_num is also the length of the tag body.
        int end_num = work.IndexOf(TAG_END_STRINGS[TAG_NUM], 0);
        //タグの終了文字がなかったら終了
        if(end_num == -1)
        {
            return false;
        }
        //タグ部の文字列を切り取る
        string string_value;
        try
        {
            string_value = work.Substring(0, end_num);
        }
        catch (ArgumentOutOfRangeException e)
        {
            return false;
        }
        //終了文字がなければ終了
        if(string_value == null)
        {
            return false;
        }
        if(string_value.Length == 0)
        {
            // An empty body ("<utc></utc>") fails, so the tag text is kept as ordinary characters.
            return false;
        }
        //文字列からUTCの属性を取得
        string date_attribute = string_value[0].ToString();
        // The first body character is used as the format string for ToString below, with the
        // current culture.
        CultureInfo ci = CultureInfo.CurrentCulture;

        //文字列から変換属性を除外する
        string_value = string_value.Remove(0, 1);

        //文字列からDateTime型へ変換
        DateTime date_time_utc;
        try
        {
            // DateTime.Parse(string) reads the remaining text with the current culture;
            // unparseable text makes the whole tag fail.
            date_time_utc = DateTime.Parse(string_value);
        }
        catch(ArgumentNullException e)
        {
            return false;
        }
        catch(FormatException e)
        {
            return false;
        }

        //UTC0に現在の時刻があるようにタイムゾーンの変換
        date_time_utc = GameStateManager.ConvertTimeToUTCZero(0, date_time_utc);
        // The parsed time goes through GameStateManager.ConvertTimeToUTCZero with a first argument
        // of 0, then LocalTimeZone.ConvertToLocalTime, and that result is what gets formatted.
        DateTime date_time_local = LocalTimeZone.ConvertToLocalTime(date_time_utc);

        //ローカルタイムで変換を行う
        try
        {
            // A character that is not a standard DateTime format specifier, such as 'x', throws
            // FormatException and the tag is rejected.
            analyze_str = date_time_local.ToString(date_attribute, ci);
        }
        catch(FormatException e)
        {
            return false;
        }

        //解析した文字数を取得
        analyze_string_num = TAG_START_STRINGS[TAG_NUM].Length + end_num + TAG_END_STRINGS[TAG_NUM].Length; 

        return true;
    }
}
