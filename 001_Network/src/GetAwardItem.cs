/*
 * Items received for one cup, keyed by cup type, schedule value and phase id.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

//とったアイテムクラス
[JsonSerializable]
public class GetAwardItem {
	public int cup_type;
	public int? target_schedule_value;
	public int? target_phase_id;
	public List<GetItem> get_items;
}
