/*
 * Finds the scout effect for a rarity and specialty pair.
 */
using DataBase;
using System.Linq;

public class ScoutEffectDataManager : DataBase.ManagerBase<ScoutEffectDataManager, ScoutEffectData>
{
	public ScoutEffectDataManager() : base("scout_effects", 1, false, false, false)
	{ }

	public static ScoutEffectData GetScoutEffectData(int rarity_id, int pc_footballers_specialty_id)
	{
		// FirstOrDefault returns the first match in AllData order, or null, and
		// TryGetScoutEffectData reports that null as false.
		ScoutEffectData data = ScoutEffectDataManager.AllData.FirstOrDefault(dto => dto.rarity_id == rarity_id && dto.pc_footballers_specialty_id == pc_footballers_specialty_id);
		return data;
	}

	public static bool TryGetScoutEffectData(int rarity_id, int pc_footballers_specialty_id, out ScoutEffectData data)
	{
		data = GetScoutEffectData(rarity_id, pc_footballers_specialty_id);
		return data != null;
	}
}
