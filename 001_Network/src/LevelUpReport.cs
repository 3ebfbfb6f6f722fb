/*
 * LevelUpReportList gathers LevelUpReportData entries, mostly built by the AutoAdd methods from
 * old and new data snapshots. StartReport passes the list to LevelUpReport, which creates its own
 * GameObject and shows the entries one dialog at a time. Each dialog's close callback calls
 * callbackDialogLevelup again to move to the next entry. When the list runs out, the caller's
 * callback runs and the object destroys itself. If any entry is a club level-up, a ClubLevelUp
 * prefab plays before the first dialog.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LevelUpReportList
{
	private List<LevelUpReportData> list = new List<LevelUpReportData>();

	private string mTitle = string.Empty;

	public LevelUpReportList()
	{
	}
	
	public void Add(LevelUpReportData data)
	{
		list.Add(data);
	}
	
	public int Count { get { return list.Count; } }
	
	public LevelUpReportData this[int index] {
		get {
			return list[index];
		}
		set {
			list[index] = value;
		}
	}

	public void SetTitle(string title)
	{
		mTitle = title;
	}

	public void StartReport(LevelUpReport.Callback callback = null)
	{
		LevelUpReport.StartReport(this, mTitle, callback);
	}

	/// <summary>
	/// Only footballers present in both snapshots whose level rose are reported, all together in
	/// one FootballerLevelUp entry. For example, old level 4 and new level 6 gives an item for 4→6.
	/// Footballers missing from the old snapshot are skipped.
	/// </summary>
	public bool AutoAddFootballerLevelUp(Dictionary<long, OwnedFootballerData> oldOwnedFootballerData, Dictionary<long, OwnedFootballerData> newOwnedFootballerData)
	{
		if (oldOwnedFootballerData == null || newOwnedFootballerData == null)
		{
			return false;
		}
		List<LevelUpReportData.ListItemParam> list = new List<LevelUpReportData.ListItemParam>();
		bool result = false;
		foreach (OwnedFootballerData current in newOwnedFootballerData.Values)
		{
			if (!oldOwnedFootballerData.ContainsKey(current.id))
			{
				continue;
			}
			OwnedFootballerData ownedFootballerData = oldOwnedFootballerData[current.id];
			if (ownedFootballerData.level < current.level)
			{
				LevelUpReportData.ListItemParam item = new LevelUpReportData.ListItemParam((long)current.footballer_id, current.commonData.name, ownedFootballerData.level, current.level, ownedFootballerData.experience, current.experience, ownedFootballerData.level_experience, current.level_experience, false, current.limit_break);
				list.Add(item);
				result = true;
			}
		}
		if (list.Count > 0)
		{
			LevelUpReportData data = LevelUpReportData.CreateFootballerLevelUp(list, null);
			Add(data);
			result = true;
		}
		return result;
	}
	
	/// <summary>
	/// For each level gained, one tracking event is sent: going from 5 to 7 tracks 6 and then 7.
	/// After that come a club level-up entry, an optional cap-change entry, and per-level award,
	/// stadium, teacher and abroad entries.
	/// </summary>
	public bool AutoAddClubLevelUp(UserData oldUserData, UserData newUserData)
	{
		if (oldUserData == null || newUserData == null)
		{
			return false;
		}

		bool ret = false;

		if (oldUserData.level < newUserData.level)
		{
			ret = true;
		}

		for (int i = oldUserData.level + 1; i <= newUserData.level; i++)
		{
			TrackingServices.TrackingManager.sInstance.TrackEventClubLevelUp(i);
		}

		if (ret)
		{
			LevelUpReportData data = LevelUpReportData.CreateClubLevelUp(oldUserData.level, newUserData.level);
			Add(data);
			// The per-level loop below reads club level data, so it is loaded here if the manager
			// holds none.
			if (ClubLevelDataManager.Count <= 0L)
			{
				ClubLevelDataManager.Instance.Load(-1);
			}
			data = LevelUpReportData.CreateClubLevelUpCost(oldUserData.level, newUserData.level);
			if (data != null)
			{
				Add(data);
			}
			bool isGeneralRelease = false;
			for (int i = oldUserData.level + 1; i <= newUserData.level; i++)
			{
				ClubLevelData tCLD = ClubLevelDataManager.Get(i);
				if (tCLD != null)
				{
					if(tCLD.levelup_award_item_list != null && tCLD.levelup_award_item_list.Count > 0)
					{
						data = LevelUpReportData.CreateLevelUpAward(i);
						Add(data);
					}
				}

				// Comparing with the previous level finds the level where the stadium type
				// changes. If type 1 lasts through level 10 and type 2 starts at 11, rising from 9
				// to 12 adds a single GrowStadium entry (1→2) at i = 11.
				int tStadiumTypeNow = ClubLevelDataManager.Get(i).stadium_type;
				int tStadiumTypePre = ClubLevelDataManager.Get(i-1).stadium_type;
				if(tStadiumTypeNow != tStadiumTypePre)
				{
					data = LevelUpReportData.CreateLevelUpGrowStadium(tStadiumTypePre, tStadiumTypeNow);
					Add(data);
				}	

				// Teacher awards are added only when no teacher data exists and the previous user
				// data has a nonzero teacher_user_id. Every gained level above
				// LIMIT_DISCIPLE_LEVEL also adds a TeacherEnd entry.
				if (!GameStateManager.IsExistTeacherData)
				{
					var teacherUserId = GameStateManager.mUserData.mPrevValue.teacher_user_id;
					if ((teacherUserId != null && teacherUserId != 0) || isGeneralRelease)
					{
						data = LevelUpReportData.CreateLevelUpTeacherAward(i);
						if (data != null)
						{
							Add(data);
						}

						if (i > GameConstantDataManager.Get("LIMIT_DISCIPLE_LEVEL").intValue)
						{
							data = LevelUpReportData.CreateLevelUpTeacherAward();
							Add(data);
						}
					}
				}
				if (!BelleVoUtility.IsLockedAbroad())
				{
					// The abroad release entry is added only when i exactly equals one of the
					// three slot levels.
					if (i == GameConstantDataManager.Get("ABROAD_RELEASE_LEVEL_SLOT_1").intValue || 
					    i == GameConstantDataManager.Get("ABROAD_RELEASE_LEVEL_SLOT_2").intValue ||
					    i == GameConstantDataManager.Get("ABROAD_RELEASE_LEVEL_SLOT_3").intValue || 
					    isGeneralRelease)
					{
						data = LevelUpReportData.CreateLevelUpAbroadRelease();
						Add(data);
					}
				}

				var tId = GameStateManager.IsExistTeacherData;
				if (!tId)
				{
					// With LIMIT_DISCIPLE_LEVEL at 20, the teacher release entry is added only
					// when level 21 is among the levels gained.
					if (i == GameConstantDataManager.Get("LIMIT_DISCIPLE_LEVEL").intValue + 1 || isGeneralRelease)
					{
						data = LevelUpReportData.CreateLevelUpTeacherRelease();
						Add(data);
					}
				}
			}
			return true;
		}
		return ret;
	}

	/// <summary>
	/// Returns true if any non-null entry has type ClubLevelUp; this includes the cap-change entry,
	/// which uses the same type.
	/// </summary>
	public bool IsExistLvUpTeam()
	{
		bool flag = false;

		for(var index = 0; index < list.Count; index++)
		{
			LevelUpReportData data = list[index];
			if(data == null)
			{
				continue;
			}

			if(data.m_Type == LevelUpReportData.ReportType.ClubLevelUp)
			{
				flag = true;			
				break;
			}
		}
		return flag;
	}
}

public class LevelUpReport : MonoBehaviour {

	public delegate void Callback();

	/// <summary>
	/// Index of the next entry to show; it is advanced before each dialog opens, so a re-entrant
	/// callback never shows the same entry twice.
	/// </summary>
	private int m_index = 0;

	public string mTitle = string.Empty;

	LevelUpReportList m_list = null;

	LevelUpReport.Callback m_callback = null;

	/// <summary>
	/// The stadium types are kept on the component because the dialog callback only passes the
	/// dialog and a result.
	/// </summary>
	int m_oldStadiumType = 0;
	int m_newStadiumType = 0;

	/// <summary>
	/// A null list returns without invoking the callback. Otherwise the dialog sequence starts
	/// either at once or after the ClubLevelUp animation has destroyed itself.
	/// </summary>
	public static void StartReport(LevelUpReportList list, string title, LevelUpReport.Callback callback = null)
	{
		if (list == null)
		{
			return;
		}

		GameObject obj = new GameObject();
		obj.name = "LevelUpReport";

		var reporter = obj.AddComponent<LevelUpReport>();

		reporter.m_index = 0;
		reporter.m_list = list;
		reporter.m_callback = callback;

		reporter.mTitle = title;

		var hasClubLvUp = list.IsExistLvUpTeam();

		if(!hasClubLvUp)
		{
			reporter.callbackDialogLevelup(null, 0);
		}
		else
		{
			// Club Level up
			GameStateManager gsm = GameStateManager.GetInstance();
            GameObject prefab = Resources.Load( gsm.eClubLevelUp ) as GameObject;
			GameObject tGO = GameObject.Instantiate(prefab) as GameObject;
			prefab = null;
			ClubLevelUp tCLU = tGO.GetComponent<ClubLevelUp>();
			tCLU.SetCallback( (ClubLevelUp instance)=>{

				Destroy(instance.gameObject);

				// Unity's overloaded null check skips the resume if the reporter object has
				// already been destroyed.
				if( reporter != null )
				{
					reporter.callbackDialogLevelup( null, 0 );
				}
			}  );
		}
	}
	
	/// <summary>
	/// Called first to start the sequence and then as each dialog's completion callback. The loop
	/// skips null entries, opens a dialog for the first non-null one and returns. Once every entry
	/// is used, it runs m_callback and destroys this object. The dialog and result arguments are
	/// ignored.
	/// </summary>
	private void callbackDialogLevelup(Dialog dialog, int result)
	{
		while (m_index < m_list.Count)
		{			
			LevelUpReportData data = m_list[m_index++];
			if (data == null)
			{
				continue;
			}

			string msg = data.m_Message;
			switch (data.m_Type)
			{
			default:
				// Types without a case here, such as EntireTrainingRelease, end up in this branch
				// and throw.
				throw new Exception("wrong report type=" + data.m_Type);
			case LevelUpReportData.ReportType.ClubLevelUp:
			{
				List<AwardItem> awardItems = new List<AwardItem>();
				DialogManager.mInstance.CallSecretaryWindowDialog(TextDataManager.Change("MSG_CLUBLEVELUP_T_TITLE"), msg, 
				                                                  SecretaryWindow.ButtonType.OK, awardItems, callbackDialogLevelup);
			}
				break;
			case LevelUpReportData.ReportType.FootballerLevelUp:
			{
				List<LevelUpReportData.ListItemParam> itemParams = data.m_ItemParams;
				// Footballer dialogs use the report title passed to StartReport; the entry's
				// message becomes the body.
				DialogManager.mInstance.CallLevelUpDialog(mTitle, msg, LevelUpDialog.ButtonType.Ok, itemParams.ToArray(),
				                                          callbackDialogLevelup);
			}
				break;
			case LevelUpReportData.ReportType.AwardItem:
			case LevelUpReportData.ReportType.TeacherAwardItem:
			case LevelUpReportData.ReportType.TeacherEnd:
			case LevelUpReportData.ReportType.AbroadRelease:
			case LevelUpReportData.ReportType.TeacherRelease:
			case LevelUpReportData.ReportType.ShoesRelease:
			{
				List<AwardItem> awardItems = new List<AwardItem>();
				if (data.m_ItemParams != null)
				{
					foreach (LevelUpReportData.ListItemParam item in data.m_ItemParams)
					{
						awardItems.Add(item.m_AwardItem);
					}
				}
				DialogManager.mInstance.CallSecretaryWindowDialog(TextDataManager.Change("MSG_CLUBLEVELUP_T_TITLE"), msg, 
				                                                  SecretaryWindow.ButtonType.OK, awardItems, callbackDialogLevelup);
			}
				break;
			// This completion goes to callbackDialogGrowStadium, so the stadium animation plays
			// before the sequence continues.
			case LevelUpReportData.ReportType.GrowStadium:
			{
				m_newStadiumType = data.m_NewStadiumType;
				m_oldStadiumType = data.m_OldStadiumType;

				List<AwardItem> awardItems = new List<AwardItem>();
				DialogManager.mInstance.CallSecretaryWindowDialog(TextDataManager.Change("MSG_CLUBLEVELUP_T_TITLE"), msg, 
				                                                  SecretaryWindow.ButtonType.OK, awardItems, callbackDialogGrowStadium);
			}
				break;
			}

			return;
		}

		if (m_callback != null)
		{
			m_callback();
		}

		Destroy(this.gameObject);
	}

	private void callbackDialogGrowStadium(Dialog dialog, int result)
	{
		StartGrowStadium(this);
	}

	/// <summary>
	/// Plays the stadium animation from the stored old type to the new type. When it finishes, it
	/// destroys the animation object and resumes the report sequence.
	/// </summary>
	public static void StartGrowStadium(LevelUpReport reporter)
	{
		if (reporter == null)
		{
			return;
		}

		GameObject prefab = Resources.Load("Common/CrossOver/StadiumLevelUp") as GameObject;
		GameObject tGO = GameObject.Instantiate(prefab) as GameObject;

        prefab = null;

		StadiumLevelUp tSLU = tGO.GetComponent<StadiumLevelUp>();
		tSLU.Play(reporter.m_oldStadiumType,
		          reporter.m_newStadiumType,
		          (StadiumLevelUp instance)=>{

					Destroy(instance.gameObject);

					if(reporter != null)
					{
						reporter.callbackDialogLevelup(null, 0);
					}
				});
	}

}
