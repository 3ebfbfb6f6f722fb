/*
 * Result of one exchange: a result code, target type and value, and count.
 */
using Newtonsoft.Json;

//共通データクラス
[JsonSerializable]
public class ExchangeResult
{
	public int exchange_result;
	public int target_type;
	public int target_value;
	public int cnt;
}
