/// <summary>
/// Loads the earth_locations table; after setup each non-null row builds its opaque target color
/// and its rotation vector from the raw columns.
/// </summary>
public class EarthLocationDataManager : DataBase.ManagerBase<EarthLocationDataManager, EarthLocationData>
{
	public EarthLocationDataManager() : base("earth_locations")
	{
	}
	public override void AfterSetup()
	{
		foreach (EarthLocationData data in AllData) 
		{
			if (null != data )
			{
				data.AfterSetup();
			}
		}
	}
}
