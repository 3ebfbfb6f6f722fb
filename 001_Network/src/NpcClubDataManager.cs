using DataBase;

/// <summary>
/// NPCクラブデータ
/// </summary>
public class NpcClubDataManager : ManagerBase<NpcClubDataManager, NpcClubData>
{
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public NpcClubDataManager()
		: base(
			"npc_clubs", 1, false, false, true
		)
	{
	}

	/// <summary>
	/// CSVファイルから読込んだデータを後処理する
	/// </summary>
	public override void AfterSetup()
	{
	}
}
