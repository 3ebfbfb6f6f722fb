/*
 * Turns a drop onto this icon into a request that moves one stock player into the reserve, and
 * shows whether that move is open to the user. IconAction sends the dropped player's owned ID in a
 * stocks message, together with every position filter, the keeper filter and the sort settings
 * from the saved player-list sort data, and the stockyard's current offset. On a good reply it
 * starts the drop animation, rebuilds the stockyard list and calls UpdateList. UpdateList fetches
 * the user team and then calls ChangePanel, which compares the owned count with the club level's
 * maximum and sets the sprite, arrow and label to match.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using Network;

[RequireComponent(typeof(Animator))]
public class ReservePanel : IconPanel {
	public Stockyard eStockyard;
	public GameObject eArrowObject;
	public Text eLabel;

	/// <summary>
	/// m_img and m_sprite are filled in awake; m_sprite keeps the image's starting sprite so
	/// ChangePanel can put it back when the panel is enabled again.
	/// </summary>
	protected Image m_img;
	protected Sprite m_sprite;
	/// <summary>
	/// Sprite that ChangePanel shows while the owned count is at or above the club level's limit.
	/// </summary>
	public Sprite eOffSprite;

	protected override void awake() {
		m_img = gameObject.GetComponent<Image>();
		m_sprite = m_img.sprite;
	}

	/// <summary>
	/// Unloads the texture behind the arrow child's sprite and clears that sprite before dropping
	/// the references and handing over to the base class.
	/// </summary>
	protected override void OnDestroy() {
		if (eArrowObject) {
			Image img = eArrowObject.GetComponentInChildren<Image>();
			if (img && img.sprite != null) {
				Resources.UnloadAsset(img.sprite.texture);
				img.sprite = null;
			}
		}

		eStockyard = null;
		eArrowObject = null;
		eLabel = null;
		m_img = null;
		m_sprite = null;
		eOffSprite = null;
		base.OnDestroy();
	}

	/// <summary>
	/// Sets the label to the enabled-state text key before the base Init runs.
	/// </summary>
	public override void Init() {
		if(eLabel != null) {
			eLabel.text = TextDataManager.Change("MSG_CLUBHOUSE_B_RESERVE_01");
		}
		base.Init();
	}

	/// <summary>
	/// When actions are disabled, only CallAfterAction runs and no request is sent; when the game
	/// object is inactive, nothing at all happens.
	/// </summary>
	public override void IconAction(PlayerPanelBase _panel, DragBase _drag = null) {
		if(!mActionEnable) {
			CallAfterAction();
			return;
		}
		if(gameObject.activeSelf) {
			Player player = _panel.mPlayer;
			PlayerSort.SettingData sortCondition = SaveDataManager.Data.m_PlayerSortSettingPlayerList;
			// The current stockyard offset goes with the request, so the list that comes back
			// starts at the position the user is viewing; num is the page size taken from the game
			// constants.
			int offset = eStockyard.GetPlayerOffset();
			int num = GameConstantDataManager.Get("FOOTBALLER_STOCK_LIST_NUMBER").intValue;
			var idList = new List<int> { (int)player.m_OwnedFootballerID };
			new MessageReceiveUserFootballerStocks(message => {
				MessageReceiveUserFootballerStocks stocksMessage = message as MessageReceiveUserFootballerStocks;
				if (stocksMessage != null) {
					// A FILTER_RESULT_NOT_FOUND status is handled like success, and destNotFound
					// passes that status on to MakePlayerList.
					if (message.IsSuccessful || message.statusCode == StatusCode.FILTER_RESULT_NOT_FOUND) {
						StockPanel stockPanel = _panel as StockPanel;
						DragStockPanel drag = _drag as DragStockPanel;
						// ObjAnim runs on the stock panel that was dropped and on its drag object,
						// alongside the list rebuild.
						StartCoroutine(ObjAnim(stockPanel.gameObject, drag.gameObject));

						bool destNotFound = message.statusCode == StatusCode.FILTER_RESULT_NOT_FOUND;

						StartCoroutine(eStockyard.MakePlayerList(stocksMessage.mTotalCount, stocksMessage.m_FilterCount, stocksMessage.mUserFootballerStocks, destNotFound));

						// Fetches the team again so that ChangePanel counts the player who has
						// just been added.
						UpdateList();
						CallAfterAction(false);
						return true;
					}
				}
				// Reached for a failed status or when the reply is not a stocks message;
				// CallAfterAction then runs with its default argument instead of false.
				CallAfterAction();
				return false;
			}, idList, num,
			// Filters
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.CenterBack),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.LeftSideBack),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.RightSideBack),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.DeffensiveHalf),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.CenterHalf),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.OffensiveHalf),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.ShadowStriker),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.LeftMidFielder),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.RightMidFielder),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.LeftSideHalf),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.RightSideHalf),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.LeftSideAttacker),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.RightSideAttacker),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.Forward),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.LeftWing),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.RightWing),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.CenterForward),
			sortCondition.GetPositionFilterForMessage(Formation.PositionBonus.Striker),
			sortCondition.GetKeeperFilterForMessage(),
			// Sort
			sortCondition.GetFilterTypeForMessage(),
			sortCondition.GetFilterValueForMessage(),
			sortCondition.GetSortRoleForMessage(),
			sortCondition.GetSortTypeForMessage(),
			offset
			).Run();
		}
	}

	/// <summary>
	/// Order matters: owned-footballer data, the team's reserves and the team data are all updated
	/// before ChangePanel reads the owned count. A failed reply changes nothing.
	/// </summary>
	private void UpdateList() {
		new MessageGetUserTeam(message => {
			if(message.IsSuccessful) {
				MessageGetUserTeam teamMessage = message as MessageGetUserTeam;
				GameStateManager.mOwnedFootballerData.UpdateData(teamMessage.mUserFootballers);

				TeamManager.mInstance.AddPlayerReserves(teamMessage.mUserFootballers.Values.ToList());

				GameStateManager.UpdateTeamData(teamMessage.mUserTeams);
				ChangePanel();
				return true;
			}
			return false;
		}, null, null).Run();
	}

	/// <summary>
	/// Example: with footballer_cnt_max 30 and 30 owned players, the off sprite is shown, actions
	/// are disabled, the arrow is hidden and the label switches to the second key; with 29 owned,
	/// everything reverts. If owned data has not been loaded yet, the panel is left unchanged.
	/// </summary>
	protected override void ChangePanel() {
		if(GameStateManager.mOwnedFootballerData.mValue != null) {
			UserData userData = GameStateManager.mUserData.mValue;
			ClubLevelData clubData = ClubLevelDataManager.Get(userData.level);
			int max = clubData.footballer_cnt_max;
			if(GameStateManager.mOwnedFootballerData.mValue.Values.Count >= max) {
				m_img.sprite = eOffSprite;
				m_actionEnable = false;
			} else {
				m_img.sprite = m_sprite;
				m_actionEnable = true;
			}
			if(eArrowObject != null) {
				eArrowObject.SetActive(m_actionEnable);
			}
			if(eLabel != null) {
				string str = m_actionEnable ? "MSG_CLUBHOUSE_B_RESERVE_01" : "MSG_CLUBHOUSE_B_RESERVE_02";
				eLabel.text = TextDataManager.Change(str);
			}
		}
	}

	/// <summary>
	/// Returns null when the base clone has no PlayerPanelBase. Otherwise the DragAndDrop component
	/// is removed, so the copy cannot be dragged, and the panel is displayed before it is returned.
	/// </summary>
	protected override GameObject Clone(GameObject _obj) {
		GameObject obj = base.Clone(_obj);

		PlayerPanelBase panelInfo = obj.GetComponent<PlayerPanelBase>();
		if(panelInfo == null) {
			return null;
		}
		DragAndDrop drag = panelInfo.gameObject.GetComponent<DragAndDrop>();
		if(drag != null) {
			Destroy(drag);
		}
		panelInfo.Disp(true);

		return panelInfo.gameObject;
	}
}
