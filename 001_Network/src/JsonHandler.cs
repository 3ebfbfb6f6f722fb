/*
 * Produces indented JSON. Reference loops are skipped instead of throwing, so objects with cycles
 * can still be printed.
 */
using Newtonsoft.Json;

/// <summary>
/// デバッグ表示用の JSON 変換
/// </summary>
public static class JsonHandler
{
	public static string ToPrettyJson(object obj)
	{
		return JsonConvert.SerializeObject(obj, Formatting.Indented, new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore });
	}
}
