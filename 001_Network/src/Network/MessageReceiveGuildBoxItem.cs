/*
 * Receives a guild box item by id and stores the footballers and teams that come back. Footballers
 * come through TryGetUserFootballers as a dictionary keyed by long. Teams are parsed element by
 * element, and each one is marked with SetIsUser(true) before it is kept.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{

/// <summary>
/// ユーザー選手受取メッセージ
/// </summary>
public class MessageReceiveGuildBoxItem : MessageBase
{
    // 引数で渡されたデータ
    private int m_id;
    /// <summary>
    /// Assigned as soon as the footballers parse, even if the teams step fails afterwards.
    /// </summary>
    public Dictionary<long, OwnedFootballerData> mUserFootballers { get; private set; }
    public List<TeamData> mUserTeams { get; private set; }					// チーム情報

    public MessageReceiveGuildBoxItem(ResponseCallback callback,int id)
		: base(MessageType.GUILD_RECEIVE_GUILD_BOX_ITEM, callback)
	{
        m_id = id;
	}

    protected override bool SendContent(ref string url, ref IDictionary data)
    {
        url = CreateEventUrl(HostAddress);
        data = CreateData();
        // NULL GUARD
        if(data != null)
        {
            data.Add("id", m_id);
        }
        return true;
    }

    protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
    {
        do
        {
            if (!success)
            {
                break;
            }

            Dictionary<long, OwnedFootballerData> user_footballers; // 受取った選手一覧
            
            if (!MessageBase.TryGetUserFootballers(data, out user_footballers))
            {
                break;
            }
            mUserFootballers = user_footballers;

            // On success, teams always end up as a list: a null user_teams value gives an empty
            // list, not null.
            List<TeamData> user_teams = new List<TeamData>();
            List<object> user_teams_obj = null; // 仮のオブジェクト
            if (!MessageBase.TryGetValue(data, "user_teams", out user_teams_obj))
            {
                break;
            }
            if (user_teams_obj != null)
            {
                foreach (object obj in user_teams_obj)
                {
                    IDictionary  user_team_obj = obj as IDictionary;
                    // Any element that is not a dictionary fails the reply rather than being
                    // skipped.
                    if (user_team_obj == null)
                    {
                        return false;
                    }
                    TeamData item = null;
                    if (!JsonHelper.FromJson<TeamData>(user_team_obj, out item))
                    {
                        return false;
                    }
                    item.SetIsUser(true);
                    user_teams.Add(item);
                }
            }
            // The list is published only after every element has converted, so mUserTeams never
            // holds a partial list from this reply.
            mUserTeams = user_teams;

            // OK 終了
            return true;

        } while (false);
        return false;
    }
}
}  // namespace Network
