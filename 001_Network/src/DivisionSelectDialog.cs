/*
 * Lists the user's divisions as panels and lets them switch the active one. Start sends a
 * user-list request and loads item data if none is loaded. The response creates one panel per
 * division id, filled from matching user data or as a placeholder, with the change button hidden
 * on the active division. Update runs a small state machine: Update sizes the scroll content once
 * and moves to Wait, and Out resets item data this dialog loaded and finishes with mResult.
 * Choosing a panel asks for confirmation, then saves the division; success stores it locally and
 * closes with OK.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;
using UnityEngine.UI;

public class DivisionSelectDialog : Dialog
{
	public enum Result
	{
		CLOSE,
		OK,
		/// <summary>
		/// Kind is the initial value of mResult and differs from both CLOSE and OK.
		/// </summary>
		Kind,
	}

	protected enum State
	{
		None, Init, Network, Update, Wait, Out
	}

	protected State mState;

	private List<DivisionSelectPanel>	mPanelList      = new List<DivisionSelectPanel> ();

	private List<DivisionUser> mUserList;	
	private List<int> mDivisionIdList;

	private int mResult = (int)Result.Kind;

	public GridLayoutGroup eGridLayoutGroup;
	public GameObject ePanelPrefab;

	public ScrollRect eScrollRect;

	/// <summary>
	/// Set only when this dialog started the item data load, so Out resets only data it loaded
	/// itself.
	/// </summary>
	private bool m_isLoad;

	// Use this for initialization
	public override void Start()
	{
		base.Start();

		mState = State.Init;

		// Both this request's response and the save response arrive in CallbackMessage. The state
		// stays Network until a response moves it on.
		new MessageGetUserList( CallbackMessage,null).Send();
		mState = State.Network;

		if (ItemDataManager.Count == 0)
		{
			ItemDataManager.Instance.Load(-1);
			m_isLoad = true;
		}
	}

	// Update is called once per frame
	void Update()
	{
		switch (mState)
		{
			case State.None:
				break;
			case State.Init:
				break;
			case State.Network:
				break;
			case State.Update:
				ContentsSizeUpdate();
				break;
			case State.Wait:
				break;
			case State.Out:
				if (ItemDataManager.IsExistInstance && m_isLoad)
				{
					ItemDataManager.Instance.Reset();
				}
				Finish(mResult);
				break;
		}

	}

	public void	OnButtonClickClose()
	{
		SetResult((int)Result.CLOSE);
		Sound.PlayCancelSE();
	}

	/// <summary>
	/// Closing is handed to Update through the Out state, so item-data reset and Finish happen in
	/// one place.
	/// </summary>
	private void SetResult(int result)
	{
		mResult = result;
		mState = State.Out;
	}

	public void OnButtonClickSelect(int division_id)
	{
		int user_division_id = division_id;
		string message = string.Empty;
		message = TextDataManager.Change("MSG_DIVSELECT_D_CHECK");
		message = message.FormatWith(user_division_id);

		DialogManager.mInstance.CallAppliDialogBase(message,BaseDialog.ButtonType.YesNo,(Dialog dialog,int result) =>
		{
			// Only a result equal to Result.OK sends the save request. Any other answer leaves the
			// list as it is.
			if (result == (int)Result.OK)
			{
				string session_id = NetworkManager.instance.sessionId;
				new MessageSaveUserActiveDivision( CallbackMessage,session_id,user_division_id).Send();
			}
		},true,null,false,TextAnchor.UpperCenter);

	}
	private void ContentsSizeUpdate()
	{
		// The grid's minimum size, which depends on how many panels it holds, becomes the content
		// size. Velocity is zeroed so leftover scroll motion stops. This runs once, then the state
		// becomes Wait.
		float inWidth = eGridLayoutGroup.minWidth;
		float inHeigth = eGridLayoutGroup.minHeight;

		eScrollRect.content.sizeDelta = new Vector2(inWidth, inHeigth);
		eScrollRect.velocity = new Vector2(0f, 0f);
		
		mState = State.Wait;
	}

	/// <summary>
	/// Builds a panel for a division that has user data; null data adds nothing. is_active shows or
	/// hides the panel's change button.
	/// </summary>
	public void AddObjectParam(DivisionUser data, bool is_active)
	{
		if (data == null)
		{
			return;
		}

		DivisionSelectPanel panel = null;

		GameObject obj = Instantiate(ePanelPrefab);
		panel = obj.GetComponent<DivisionSelectPanel>();
		mPanelList.Add(panel);

		panel.gameObject.transform.SetParent(eScrollRect.content.transform, false);

		DivisionSelectPanel.DivisionPanelParam param = new DivisionSelectPanel.DivisionPanelParam();

		param.mFlagId = data.nationality_id;
		param.mEmblemId = data.emblem_item_id;
		param.mTeamName = data.club_name;
		param.mOsId = 1;
		param.mClubLevel = data.level;
		param.mDivisionId = data.division_id;
		param.mLastPlayTime = data.played_at;

		panel.SetParam(this, param);
		panel.SetButtonActive(is_active);
	}


	/// <summary>
	/// Placeholder for a division without user data. The -1 flag, emblem and level values make
	/// SetParam hide the images and show the no-data level text.
	/// </summary>
	public void AddObjectNewParam(int id, bool is_active)
	{
		DivisionSelectPanel panel = null;

		GameObject obj = Instantiate(ePanelPrefab);
		panel = obj.GetComponent<DivisionSelectPanel>();
		mPanelList.Add(panel);

		panel.gameObject.transform.SetParent(eScrollRect.content.transform, false);

		DivisionSelectPanel.DivisionPanelParam param = new DivisionSelectPanel.DivisionPanelParam();

		param.mFlagId = -1;
		param.mEmblemId = -1;
		param.mTeamName = TextDataManager.Change("MSG_DIVSELECT_T_NODATA_01");
		param.mOsId = 0;
		param.mClubLevel = -1;
		param.mDivisionId = id;
		param.mLastPlayTime = string.Empty;

		panel.SetParam(this, param);
		panel.SetButtonActive(is_active);
	}

	private bool CallbackMessage(Network.Message message)
	{
		bool processResult = false;
		switch (message.api)
		{
			case Network.Api.aJSON_GUL:
				{
					MessageGetUserList getUserListData = (MessageGetUserList)message;

					if (getUserListData.IsSuccessful)
					{
						mUserList = getUserListData.mUserList;
						mDivisionIdList = getUserListData.mDivisionIdList;

						// Panels follow the order of mDivisionIdList, and each id uses the first
						// user entry with the same division_id. The button shows on every division
						// except the active one. For example, ids [1,2,3], users for 1 and 3,
						// active 3 give: 1 with data and button, 2 as placeholder with button, 3
						// with data and no button.
						if(mDivisionIdList != null)
						{
							foreach(int divisionId in mDivisionIdList)
							{
								bool exist = false;
								if(mUserList != null)
								{
									foreach(DivisionUser userData in mUserList)
									{
										if(userData.division_id == divisionId)
										{
											exist = true;
											AddObjectParam(userData,(userData.division_id == getUserListData.mActiveDivisionId)==false);
											break;
										}
									}
								}
								if(exist == false)
								{
									AddObjectNewParam(divisionId,(divisionId == getUserListData.mActiveDivisionId)==false);
								}
							}
						}

						// The state moves to Update even when the lists are null, so content
						// sizing still runs.
						mState = State.Update;

						processResult = true;
					}
					else
					{
						// Only OWNER_NOT_FOUND gets an error dialog, whose OK closes this dialog
						// with CLOSE. Other failures return false and just resize the content.
						if (getUserListData.statusCode == Network.StatusCode.OWNER_NOT_FOUND)
						{
							string g_message = TextDataManager.Change("MSG_ERROR_05");
							g_message = g_message.FormatWith((int)getUserListData.statusCode);

							DialogManager.mInstance.CallAppliDialogError(g_message,BaseDialog.ButtonType.Ok,(Dialog dialog,int result) =>
							{
								SetResult((int)Result.CLOSE);
							},StatusCode.SUCCESS,true,null);
							processResult = true;
						}

						mState = State.Update;
					}
				}
				break;
			case Network.Api.save_user_active_division:
				{
					MessageSaveUserActiveDivision activeDivisionData = (MessageSaveUserActiveDivision)message;

					if (activeDivisionData.IsSuccessful)
					{
						// The chosen division is written to local save data before the dialog
						// closes with OK.
						SaveDataManager.Data.division_id = activeDivisionData.mDivisionId;
						SaveDataManager.Save();

						SetResult((int)Result.OK);
						processResult = true;
					}
					else
					{
						if (activeDivisionData.statusCode == Network.StatusCode.OWNER_NOT_FOUND)
						{
							string g_message = TextDataManager.Change("MSG_ERROR_05");
							g_message = g_message.FormatWith((int)activeDivisionData.statusCode);

							DialogManager.mInstance.CallAppliDialogError(g_message,BaseDialog.ButtonType.Ok,(Dialog dialog,int result) =>
							{
								SetResult((int)Result.CLOSE);
							},StatusCode.SUCCESS,true,null);
							processResult = true;
						}

						mState = State.Update;
					}
				}
				break;
		}
		return processResult;
	}

}
