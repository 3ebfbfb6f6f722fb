/// <summary>
/// Loads the field_effect_conditions table; its AfterSetup override is empty, so neither the base
/// step nor any per-row step runs.
/// </summary>
public class FieldEffectConditionsDataManager : DataBase.ManagerBase<FieldEffectConditionsDataManager, FieldEffectConditionsData>
{
	public FieldEffectConditionsDataManager() : base("field_effect_conditions", 1, false, false, true)
	{
	}
	public override void AfterSetup()
	{
	}
}
