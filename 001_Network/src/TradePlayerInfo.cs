/*
 * Wraps one trade entry that holds either an owned footballer or a user box, each set by its own
 * constructor while the other stays null, so callers test IsOwnedFootballer or IsUserBox before
 * using the matching getter.
 */
using UnityEngine;

public class TradePlayerInfo
{
    private OwnedFootballerData m_ownedFootballerData;

    private UserBox m_userBox;

    public TradePlayerInfo(OwnedFootballerData owned_footballer_data)
    {
        m_ownedFootballerData = owned_footballer_data;
    }

    public TradePlayerInfo(UserBox user_box)
    {
        m_userBox = user_box;
    }

    public OwnedFootballerData GetOwnedFootballerData()
    {
        return m_ownedFootballerData;
    }

    public UserBox GetUserBox()
    {
        return m_userBox;
    }

    public bool IsOwnedFootballer()
    {
        return !(m_ownedFootballerData == null);
    }

    public bool IsUserBox()
    {
        return !(m_userBox == null);
    }

}
