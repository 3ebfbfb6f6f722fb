namespace Network
{
	/// <summary>
	/// Called with a Message-based message once its answer is read (or its call failed).
	/// </summary>
	public delegate bool MessageCallback(Message message);
}
