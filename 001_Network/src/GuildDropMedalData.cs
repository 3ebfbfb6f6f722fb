/// <summary>
/// ギルドカップでドロップするメダルの個数と抽選の重み
/// </summary>
public class GuildDropMedalData
{
	public int cnt;
	public int weight;
}
