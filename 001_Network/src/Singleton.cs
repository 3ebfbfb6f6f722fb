/// <summary>
/// 一つだけ作るデータ（MonoBehaviour でないもの）のインスタンス。最初に使った時に作る。
/// </summary>
public static class Singleton<T> where T : class, new()
{
	private static T s_instance;

	public static T Instance
	{
		get
		{
			if( s_instance == null )
			{
				// Built with T's parameterless constructor on first read and never reset, so all
				// callers share one object.
				s_instance = new T();
			}
			return s_instance;
		}
	}
}
