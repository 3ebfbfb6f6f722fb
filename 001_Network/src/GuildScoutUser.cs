/*
 * A user listed for guild scouting, with hoped stance, nationality, language, a message and set
 * time.
 */
using Newtonsoft.Json;

//共通データクラス
[JsonSerializable]
public class GuildScoutUser
{

	public OtherUser other_user;
	public int hope_stance;
	public int hope_nationality_id;
	public int hope_language_id;
	public string message;
	public string set_time;
}
