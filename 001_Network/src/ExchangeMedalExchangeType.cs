/// <summary>
/// 交換の期間の種類（exchange_type）。それ以外の値は期間なし
/// </summary>
public static class ExchangeMedalExchangeType
{
	public const int DAILY = 1;		// 1日ごと
	public const int MONTHLY = 2;	// 1ヶ月ごと
}
