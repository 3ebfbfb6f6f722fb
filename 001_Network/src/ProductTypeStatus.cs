/*
 * A product type and payload string with an integer status code.
 */
using Newtonsoft.Json;

[JsonSerializable]
public class ProductTypeStatus
{
	public string product_type;
	public string payload;
	public int status;
	public ProductTypeStatus ()
	{
	}
}
