/// <summary>
/// Single-method contract: AfterSetup, to be run after data setup.
/// </summary>
public interface IDataAfterSetup
{
	void AfterSetup();
}
