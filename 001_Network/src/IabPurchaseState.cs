//////////////////////////////////////////////////////////////////
// [IabPurchaseState.cs] Created 2015/08/29.
//////////////////////////////////////////////////////////////////

public enum IabPurchaseState
{
	/// <summary>
	/// PURCHASED is zero, so a default-initialised state reads as purchased.
	/// </summary>
	PURCHASED = 0,
	CANCELED  = 1,
	REFUNDED  = 2
}
