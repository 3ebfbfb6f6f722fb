/*
 * Formation layout record whose JSON string field_layout_items is parsed in AfterSetup into a list
 * of column and row pairs. The string is cleared only after every entry parses.
 */
using System;
using System.Collections;
using System.Collections.Generic;


[Serializable]
public class ArenaFormationLayoutData : DataBase.DataBasis
{
	public readonly int id;
	public readonly int formation_id;
	public string field_layout_items;

	[NonSerialized]
	public ArenaFormationLayout arena_field_layout;

	private ArenaFormationLayoutData() { }
	protected ArenaFormationLayoutData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	public override void AfterSetup()
	{
		base.AfterSetup();

		// The layout object and its empty list are created before parsing. Malformed JSON
		// therefore leaves a non-null but short list, which IsValidFormationLayout rejects when it
		// holds fewer than 10 entries.
		if (field_layout_items != null) {
			arena_field_layout = new ArenaFormationLayout();
			arena_field_layout.field_layout = new List<ArenaFormationLayout.LayoutInfo>();
			IDictionary parameter = (IDictionary)MiniJSON.Json.Deserialize(field_layout_items);
			if (parameter == null) return;
			if (parameter.Contains("field_layout") == false) return;
			IList field_layout = (IList)parameter["field_layout"];
			if (field_layout == null) return;
			// Each entry must be a list of at least two items. The first bad entry stops parsing,
			// keeps the earlier entries and leaves field_layout_items set.
			foreach (IList data in field_layout) {
				if (data == null) return;
				if (data.Count < 2) return;
				ArenaFormationLayout.LayoutInfo add_data = new ArenaFormationLayout.LayoutInfo();
				// MiniJSON returns integers as long, so each value is unboxed as long before being
				// narrowed to int. A null element becomes 0.
				add_data.col = data[0] != null
					? (int)(long)data[0] : 0;
				add_data.row = data[1] != null
					? (int)(long)data[1] : 0;
				arena_field_layout.field_layout.Add(add_data);
			}
			field_layout_items = null;
		}
	}
}
