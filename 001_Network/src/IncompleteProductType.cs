/*
 * Pairs a product type string with its payload string.
 */
using Newtonsoft.Json;

//共通データクラス
[JsonSerializable]
public class IncompleteProductType
{

	public string product_type;
	public string payload;
}
