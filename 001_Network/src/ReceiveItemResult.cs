/*
 * Outcome of receiving an item, with the item count before and after.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class ReceiveItemResult
{
	public int item_id;
	public int receive_result;
	public int before_cnt;
	public int after_cnt;
	public ReceiveItemResult ()
	{
	}
}
