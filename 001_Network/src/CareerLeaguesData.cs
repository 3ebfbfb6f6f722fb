/*
 * League rows for career mode. official_game_npc_club_ids arrives as a JSON array of objects.
 * AfterSetup reads eight integer keys from each object in the order given by OFFICAL_GAME_TBL, and
 * uses the matching OfficalGameNpcClubIdParam position to pick which OfficialGameNpcClubId field
 * receives each value. The results are collected in official_game_npc_club_id_data, and after a
 * full parse the raw JSON string is set to null.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class OfficialGameNpcClubId
{
    public int npc_club_id;
    public int required_flag;
    public int club_power;
    public int club_level;
    public int skill1_level;
    public int skill2_level;
    public int skill3_level;
    public int setplay_skill_level;
}

[System.Serializable]
public class CareerLeaguesData : DataBase.DataBasis
{

    public readonly int id;
    public readonly string name;
    public readonly int career_area_id;
    public readonly int stadium_type;
    public readonly int unlock_league_id;
    public readonly int home_and_away;
    public readonly int official_game_num;
    public string official_game_npc_club_ids;
    public readonly int friendly_game_num;
    public readonly int regulation_id;
    public readonly string entry_award_items;
    public readonly string league_awards;
    public readonly int match_point_cost;
    public readonly int award_win_footballer_exp;
    public readonly int award_lose_footballer_exp;
    public readonly int award_draw_footballer_exp;
    public readonly string drop_award_items;
    public readonly int advent_rate;
    public readonly string panel_image;
    public readonly int panel_image_assetbundle_no;
    public readonly string background_image;
    public readonly int background_image_assetbundle_no;

    [System.NonSerialized]
    public List<OfficialGameNpcClubId> official_game_npc_club_id_data;
    /// <summary>
    /// Member order must line up with OFFICAL_GAME_TBL, because the loop casts the array index to
    /// this enum. For example, index 2, "club_power", lands in CLUB_POWER. Reordering one without
    /// the other writes values into the wrong fields.
    /// </summary>
    private enum OfficalGameNpcClubIdParam
    {
        NPC_CLUB_ID,
        REQUIRED_FLAG,
        CLUB_POWER,
        CLUB_LEVEL,
        SKILL1_LEVEL,
        SKILL2_LEVEL,
        SKILL3_LEVEL,
        SETPLAY_SKILL_LEVEL,
    }

    /// <summary>
    /// Key names read from each JSON object; the array's length sets how many passes the inner loop
    /// makes.
    /// </summary>
    [System.NonSerialized]
    private readonly string[] OFFICAL_GAME_TBL = new string[]
    {
        "npc_club_id", "required_flag", "club_power", "club_level", "skill1_level"
        , "skill2_level", "skill3_level", "setplay_skill_level"
    };


    CareerLeaguesData() { }
    protected CareerLeaguesData(SerializationInfo info, StreamingContext context)
    {
        SerializeHelper.Constructor(this, info, context);
    }


    public override void AfterSetup()
    {
        base.AfterSetup();
        // Parsing runs only while the raw string is still set. Because the string is cleared at
        // the end, a second AfterSetup call leaves the parsed list untouched.
        if (official_game_npc_club_ids != null)
        {
            official_game_npc_club_id_data = new List<OfficialGameNpcClubId>();
            IList data = (IList)MiniJSON.Json.Deserialize(official_game_npc_club_ids);
            if (data != null)
            {
                foreach (IDictionary unlockObj in data)
                {
                    int? tmp_1 = 0;
                    int param_work = 0;
                    OfficialGameNpcClubId okico_data = new OfficialGameNpcClubId();
                    for (int i = 0; i < OFFICAL_GAME_TBL.Length; ++i)
                    {
                        tmp_1 = 0;
                        // If any key cannot be read, setup returns at once. Entries already added
                        // stay in the list, the current object is not added, and the raw string is
                        // not cleared.
                        if (!JsonUtility.GetData(unlockObj, OFFICAL_GAME_TBL[i], out tmp_1))
                        {
                            return;
                        }

                        // A key that is present with a null value yields 0 instead of ending the
                        // parse.
                        if (tmp_1.HasValue)
                        {
                            param_work = tmp_1.Value;
                        }
                        else
                        {
                            param_work = 0;
                        }

                        switch ((OfficalGameNpcClubIdParam)i)
                        {
                            case OfficalGameNpcClubIdParam.NPC_CLUB_ID:
                                okico_data.npc_club_id = param_work;
                                break;
                            case OfficalGameNpcClubIdParam.REQUIRED_FLAG:
                                okico_data.required_flag = param_work;
                                break;
                            case OfficalGameNpcClubIdParam.CLUB_POWER:
                                okico_data.club_power = param_work;
                                break;
                            case OfficalGameNpcClubIdParam.CLUB_LEVEL:
                                okico_data.club_level = param_work;
                                break;
                            case OfficalGameNpcClubIdParam.SKILL1_LEVEL:
                                okico_data.skill1_level = param_work;
                                break;
                            case OfficalGameNpcClubIdParam.SKILL2_LEVEL:
                                okico_data.skill2_level = param_work;
                                break;
                            case OfficalGameNpcClubIdParam.SKILL3_LEVEL:
                                okico_data.skill3_level = param_work;
                                break;
                            case OfficalGameNpcClubIdParam.SETPLAY_SKILL_LEVEL:
                                okico_data.setplay_skill_level = param_work;
                                break;
                        }
                    }
                    official_game_npc_club_id_data.Add(okico_data);
                }
            }
            else
            {
                // When the string does not decode to a list, the list stays empty and the raw
                // string is kept.
                return;
            }
            official_game_npc_club_ids = null;
        }
    }

    public bool IsAdventRaid()
    {
        // True for any advent_rate above 0; a rate of 0 or below gives false.
        if (0 < advent_rate)
        {
            return true;
        }
        
        return false;
    }
}
