/*
 * Displays a guild's trophy room, one achievement type per page. SetData stores the earned and
 * status lists, fills the shared texts and draws page 0. The arrow buttons move m_page cyclically
 * through the Type values and start a fade-out. Update waits for the fade to finish, then redraws
 * the page and fades back in. A page shows every earned trophy plus the unearned one with the
 * lowest threshold. Clicking a trophy opens a dialog with its threshold and the time it was
 * earned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using A;

public class UnionTrophyRoom : MonoBehaviour
{
	/// <summary>
	/// The order of these values is the page order: page index plus one is the achievement type id,
	/// and Max is the page count, 5. SCORE_TEXT_TABLE, BG_TYPE_TABLE and INFO_TEXT_TABLE are
	/// indexed by page and hold exactly 5 entries each.
	/// </summary>
	public enum Type
	{
		Member,
		StartDays,
		CupJoin,
		Emblem,
		Uniform,

		Max
	}

	public enum BgType
	{
		Gold,
		Silver,

		Max
	}

	public Button eBtnHelp;
	public Button eBtnLeftArrow;
	public Button eBtnRightArrow;

	public Text eTitleText;
	public Text eTrophyText;
	public Text eTrophyNumText;
	public Text eScoreText;

	public GameObject[] eTrophyParentObj;
	public RawImage[] eTrophyImage;
	public Button[] eTrophyButton;

	public RawImage eBgImage;
	public RawImage eBgCoverImage;

	public Texture[] eBgTexture;
	public Texture[] eBgCoverTexture;

	public Color eTrophyDefaultColor = Color.white;
	public Color eTrophyNonActiveColor = Color.black;
	
	/// <summary>
	/// Both lists stay null until SetData runs, and every reader checks for null.
	/// </summary>
	private List<GuildGetAchievement> m_guildGetAchievements = null;
	private List<GuildAchievementStatus> m_guildAchievementStatuses = null;

	readonly string[] SCORE_TEXT_TABLE =
	{
		"MSG_GUILD_T_GUILDMEMBERNUMINFO",
		"MSG_GUILD_T_GUILDKEEPTIMEINFO",
		"MSG_GUILD_T_GUILDCUPJOINNUMINFO",
		"MSG_GUILD_T_GUILDEMBLEMNUMINFO",
		"MSG_GUILD_T_GUILDUNIFORMNUMINFO"
	};

	/// <summary>
	/// The first three pages use the silver backgrounds and the last two the gold ones; the enum
	/// value indexes eBgTexture and eBgCoverTexture.
	/// </summary>
	readonly BgType[] BG_TYPE_TABLE =
	{
		BgType.Silver,
		BgType.Silver,
		BgType.Silver,
		BgType.Gold,
		BgType.Gold
	};
	
	readonly string[] INFO_TEXT_TABLE =
	{
		"MSG_GUILD_T_GUILDTROPHY2",
		"MSG_GUILD_T_GUILDTROPHY3",
		"MSG_GUILD_T_GUILDTROPHY4",
		"MSG_GUILD_T_GUILDTROPHY5",
		"MSG_GUILD_T_GUILDTROPHY6"
	};

	readonly string TROPHY_ASSET_FILE_NAME = "trophy";
	/// <summary>
	/// Entries are matched to eTrophyImage by index in setTrophyImage, so there must be at least as
	/// many names as trophy images.
	/// </summary>
	readonly string[] TROPHY_FILE_NAME_TABLE =
	{
		"I_Trophy_rank01",
		"I_Trophy_rank02",
		"I_Trophy_rank03",
		"I_Trophy_rank04",
		"I_Trophy_rank05",
		"I_Trophy_rank06",
		"I_Trophy_rank07",
		"I_Trophy_rank08",
		"I_Trophy_rank09",
		"I_Trophy_rank10"
	};

	private bool m_isMyUnion = false;
	
	private int m_page;

	private STATE m_nowState;

	private enum STATE
	{
		NORMAL,
		WAIT_FADE_OUT,

		STATE_MAX
	}

	public void Start()
	{
		m_nowState = STATE.NORMAL;

		setTrophyImage();
	}
	
	public void Update()
	{
		switch(m_nowState)
		{
		case STATE.WAIT_FADE_OUT:
			// m_page was already changed by the arrow handler, so the new page is drawn while the
			// screen is covered, and then the fade-in starts.
			if(Fader.Instance.IsFade() == false)
			{
				m_nowState = STATE.NORMAL;
				setPageData(m_page);
				Fader.Instance.FadeStart(Fader.Type.FADE_IN, 0.25f);
			}
			break;
		}
	}
	
	private void OnApplicationQuit()
	{
		UnityEngine.Object.Destroy(this);
	}

	public void SetData(
		List<GuildGetAchievement> get_achieve_list,
		List<GuildAchievementStatus> achieve_status_list,
		bool is_my_union)
	{
		m_guildGetAchievements = get_achieve_list;
		m_guildAchievementStatuses = achieve_status_list;
		m_page = 0;
		m_isMyUnion = is_my_union;

		setTextCommon();
		setPageData(m_page);
	}

	private void setPageData(int page)
	{
		m_page = page;
		// Page 0 maps to achievement type 1.
		int achievenment_type = page + 1;

		int value = 0;
		// value comes from the first status whose type matches, and stays 0 if there is none or
		// the list is null.
		if(m_guildAchievementStatuses != null)
		{
			foreach(var one_status in m_guildAchievementStatuses)
			{
				if(one_status.guild_achievement_type == achievenment_type)
				{
					value = one_status.value;
					break;
				}
			}
		}
		
		// i advances for every entry of the type list, so a slot index always equals that entry's
		// position in the list. Entries past the last slot are ignored.
		int i = 0;

		int min_value_num = 0;
		int min_index = -1;
		var guild_achievement_data_list = GuildAchievementDataManager.GetTypeList(achievenment_type);

		// All slots are hidden first, so only the earned trophies and the single next target end
		// up visible.
		for(int index = 0; index < eTrophyParentObj.Length; ++index)
		{
			eTrophyParentObj[index].SetActive(false);
		}
		
		// Example: with thresholds 10, 20 and 30 where only the first is earned, slot 0 is shown
		// normally. min_index compares slot 1 (20) with slot 2 (30) and keeps slot 1, which is
		// shown darkened. On equal thresholds the earlier slot is kept because the comparison is
		// strict.
		foreach(var one_achievement_data in guild_achievement_data_list)
		{
			if(one_achievement_data.guild_achievement_type == achievenment_type && i < eTrophyParentObj.Length)
			{
				bool is_get = false;
				for(int j = 0; m_guildGetAchievements != null && j < m_guildGetAchievements.Count; ++j)
				{
					if(m_guildGetAchievements[j].guild_achievement_id == one_achievement_data.id)
					{
						is_get = true;
						break;
					}
				}
				if(is_get == true)
				{
					eTrophyParentObj[i].SetActive(true);
					eTrophyImage[i].color = eTrophyDefaultColor;
					// Trophy buttons are clickable only in the player's own union.
					if(m_isMyUnion == true)
					{
						eTrophyButton[i].interactable = true;
					}
					else
					{
						eTrophyButton[i].interactable = false;
					}
				}
				else if(min_index >= 0)
				{
					if(min_value_num > one_achievement_data.value1)
					{
						min_index = i;
						min_value_num = one_achievement_data.value1;
					}
				}
				else
				{
					min_index = i;
					min_value_num = one_achievement_data.value1;
				}
			}
			
			++i;
		}

		// When every trophy of the type is earned, min_index stays -1 and no darkened trophy is
		// shown.
		if(min_index >= 0)
		{
			eTrophyParentObj[min_index].SetActive(true);
			eTrophyImage[min_index].color = eTrophyNonActiveColor;
			if(m_isMyUnion == true)
			{
				eTrophyButton[min_index].interactable = true;
			}
			else
			{
				eTrophyButton[min_index].interactable = false;
			}
		}
		
		setBgTexture(m_page);
		
		// The member page also shows the maximum member count; the other pages format the value
		// alone.
		if(page == 0)
		{
			int max_num = GameConstantDataManager.Get("MAX_GUILD_USER").intValue;
			eScoreText.text = TextDataManager.Change(SCORE_TEXT_TABLE[page]).Fmt(
				value,
				max_num );
		}
		else
		{
			eScoreText.text = TextDataManager.Change(SCORE_TEXT_TABLE[page]).Fmt(
				value);
		}
	}

	private void setTextCommon()
	{
		eTitleText.text = TextDataManager.Change("MSG_COMMON_B_TROPHYROOM");
		eTrophyText.text = TextDataManager.Change("MSG_GUILD_T_TROPHYROOMNUM2");
		// The total counts achievements of every type, while counter is the length of the earned
		// list.
		var guild_achievement_data_list = GuildAchievementDataManager.AllData;
		int all_num = guild_achievement_data_list.Count;
		int counter = 0;
		if(m_guildGetAchievements != null)
		{
			counter = m_guildGetAchievements.Count;
		}
		eTrophyNumText.text = TextDataManager.Change("MSG_COMMON_T_PAGES").Fmt(counter, all_num);
	}

	public void ClickTrophy(int id)
	{
		int achievenment_type = m_page + 1;
		var guild_achievement_data_list = GuildAchievementDataManager.GetTypeList(achievenment_type);

		var title_text = TextDataManager.Change("MSG_GUILD_T_GUILDTROPHY1").Fmt(
			achievenment_type,
			id);
		// id is the 1-based slot position, so it indexes the type list the same way setPageData
		// assigned slots.
		var info_text = TextDataManager.Change(INFO_TEXT_TABLE[m_page]).Fmt(guild_achievement_data_list[id - 1].value1);
		var dialog_text = TextDataManager.Change("MSG_COMMON_TEXTMERGE_NEWLINE").Fmt(
			title_text,
			info_text);

		string get_time = string.Empty;

		if(m_guildGetAchievements != null)
		{
			foreach(var one_get in m_guildGetAchievements)
			{
				DateTime dt;
				// The time comes from the first earned entry for this achievement whose
				// achievement_at parses. If none matches or none parses, the bottom text stays
				// empty.
				if(one_get.guild_achievement_id == guild_achievement_data_list[id - 1].id
				   &&
				   DateTime.TryParse(one_get.achievement_at, out dt) == true)
				{
					get_time = GameStateManager.GetTimeZoneTypeTime(1, dt).ToString(GameCommonManager.GetYMDHMS());
					break;
				}
			}
		}

		var text_bottom = string.Empty;
		if(string.IsNullOrEmpty(get_time) == false)
		{
			text_bottom = TextDataManager.Change("MSG_GUILD_T_TROPHYGETTIME").Fmt(
				TextDataManager.Change("MSG_GUILD_T_ACHIEVEMENTDAY"),
				get_time);
		}
		
		DialogManager.GetInstance().CallUnionTrophyInfoDialog(dialog_text, text_bottom, null);
	}

	public void ClickLeftArrow()
	{
		Sound.PlayDecideSE();
		
		m_page--;
		
		// The page wraps around: moving left from page 0 goes to page 4.
		if(m_page < 0)
		{
			m_page = (int)Type.Max-1;
		}
		
		// Redrawing is deferred to Update until the fade-out completes.
		m_nowState = STATE.WAIT_FADE_OUT;
		Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f);
	}
	
	public void ClickRightArrow()
	{
		Sound.PlayDecideSE();
		
		m_page++;
		
		if(m_page >= (int)Type.Max)
		{
			m_page = 0;
		}
		
		m_nowState = STATE.WAIT_FADE_OUT;
		Fader.Instance.FadeStart(Fader.Type.FADE_OUT, 0.25f);
	}

	private void setTrophyImage()
	{
		AssetBundle resource = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal(TROPHY_ASSET_FILE_NAME);
		// If the bundle fails to load, the images keep whatever textures they already had.
		if(resource != null)
		{
			for(int i = 0; i < eTrophyImage.Length; ++i)
			{
				// The previous texture is unloaded before its replacement is assigned.
				if(eTrophyImage[i].texture != null)
				{
					Resources.UnloadAsset(eTrophyImage[i].texture);
					eTrophyImage[i].texture = null;
				}
				
				var tmp_tex = resource.LoadAsset(TROPHY_FILE_NAME_TABLE[i], typeof(Texture)) as Texture;
				if(tmp_tex != null)
				{
					eTrophyImage[i].texture = tmp_tex;
				}
			}
		}
	}

	private void setBgTexture(int page)
	{
		// BG_TYPE_TABLE turns the page into the background kind, which indexes both texture
		// arrays.
		eBgImage.texture = eBgTexture[(int)BG_TYPE_TABLE[page]];
		eBgCoverImage.texture = eBgCoverTexture[(int)BG_TYPE_TABLE[page]];
	}
}
