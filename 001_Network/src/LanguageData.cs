/*
 * One language row. AfterSetup parses its publishers JSON array into m_publisherList and then
 * drops the raw string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Utilities;
using MiniJSON;
using System.Runtime.Serialization;

/// <summary>
/// このクラスの詳細はMarsTableDataManagerを参照してください
/// </summary>
[System.Serializable]
public class LanguageData : DataBase.DataBasis
{
	public readonly int id;
	public readonly string name;
	public readonly string language_code;
	public readonly int seq;
	public string publishers;
	public readonly string asset_language_group;
	public readonly string web_language_group;
	public readonly string	manual_line_break;

	/// <summary>
	/// Null when the row had no publishers value; MakeList then leaves that row out.
	/// </summary>
	[System.NonSerializedAttribute]
	public List<int> m_publisherList;

	public bool m_IsManualLineBreak
	{
		// True only when manual_line_break is exactly "1"; null or any other text gives false.
		get { return this.manual_line_break == "1"; }
	}

	public LanguageData() {}

	protected LanguageData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		if (publishers != null)
		{
			m_publisherList = new List<int>();

			IList list = (IList)Json.Deserialize(this.publishers);

			// Invalid JSON deserializes to null, which leaves an empty list rather than a null
			// one.
			if (list != null)
			{
				// MiniJSON returns integers as long, so each element must be an integer; the cast
				// to int wraps values beyond int range.
				foreach (long publisher in list)
				{
					m_publisherList.Add((int)publisher);
				}
			}
		}

		// Cleared even when parsing found nothing, so a later call skips parsing and keeps the
		// existing list.
		publishers = null;
	}
}
