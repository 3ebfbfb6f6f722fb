/// <summary>
/// スタジアムごとのフォグ設定（ミニゲーム、カットシーンで切り替え、終了時に戻す）
/// </summary>
public class FogManager
{
	private static FogManager s_instance = new FogManager();

	public static FogManager mInstance
	{
		get { return s_instance; }
	}

	/// <summary>
	/// Stadium whose fog is on; 0 is the default fog.
	/// </summary>
	public int mStadiumID;

	public void SetFogFromStadiumID(int _stadiumId)
	{
		mStadiumID = _stadiumId;
	}

	public void SetDefault()
	{
		mStadiumID = 0;
	}
}
