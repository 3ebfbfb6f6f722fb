/// <summary>
/// 通信ログ（ログに添えるトランザクションキーを持つ）
/// </summary>
public class Logger
{
	/// <summary>
	/// One shared instance, created when the class is first used; GetInstance always returns this
	/// same object.
	/// </summary>
	private static Logger s_instance = new Logger();

	// 今の試合のトランザクションキー
	public string mTransactionKey { get; private set; }

	public static Logger GetInstance()
	{
		return s_instance;
	}

	/// <summary>
	/// Replaces the stored key, then writes the new value to the Unity log.
	/// </summary>
	public void SetTransactionKey( string transaction_key )
	{
		mTransactionKey = transaction_key;
		Debug.Log( "[Logger] transaction_key=" + transaction_key );
	}
}
