/*
 * State of a retryable gacha draw: its transaction key, schedule, results, retry end time string
 * and retry count.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

[JsonSerializable]
public class RetryGachaStatus
{
	public string transaction_key;
	public int gacha_schedule_id;
	public List<GachaResult> gacha_results;
	public string retry_end_time;
	public int retry_num;
	public RetryGachaStatus ()
	{
	}
}
