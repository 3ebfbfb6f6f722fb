/*
 * Serialises any object to compact JSON using Json.NET's default settings.
 */
using Newtonsoft.Json;

/// <summary>
/// オブジェクトをJSON文字列にする（データクラスのToString用）
/// </summary>
public static class JSONObject
{
    public static string toJson(object obj)
    {
        return JsonConvert.SerializeObject(obj);
    }
}
