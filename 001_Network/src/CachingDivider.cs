/// <summary>
/// Divides two floats, recomputing only when either operand differs from the previous call's pair
/// and otherwise returning the stored quotient.
/// </summary>
public struct CachingDivider
{
	private float numerator;
	private float denominator;
	private float cached_result;

	public float Divide(float numerator, float denominator)
	{
		bool cached = numerator == this.numerator && denominator == this.denominator;
		if (!cached)
		{
			this.numerator = numerator;
			this.denominator = denominator;
			cached_result = numerator / denominator;
		}
		return cached_result;
	}
}
