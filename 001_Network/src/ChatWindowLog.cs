/// <summary>
/// Pairs one chat log entry's data with its layout values and display objects.
/// </summary>
public class ChatWindowLog
{
	public float m_Height;

	public float m_Pos;

	public int m_EmblemId;

	public bool m_IsNew;

	public float m_Size;

	public ChatLogData m_Data;

	public ChatWindowLogObject m_LogObj;

	public ChatWindowLogObject m_SettingBaseLogObj;
}
