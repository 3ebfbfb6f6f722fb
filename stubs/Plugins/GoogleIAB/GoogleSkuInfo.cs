// Stand-in for the Google Play in-app billing plug-in's product record (GoogleSkuInfo).
public class GoogleSkuInfo
{
	public string title;
	public string price;
	public string type;
	public string description;
	public string productId;
	public string priceCurrencyCode;
	public long priceAmountMicros;
}
