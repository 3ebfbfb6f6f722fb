/*
 * Drives the formation screen's eleven player panels (ten field players and one goalkeeper) and
 * the six role icons drawn over them. Awake finds each panel's PlayerPanel and fills the role icon
 * table, so every other method depends on it having run. Players come in through SetTeamPlayer or
 * SetPlayer, and parameter refreshes go out to all panels. SetPos places one panel, and
 * ResetPanelPosition calls it for every panel. Each frame, Update moves the role icons onto the
 * panels that the team currently shown by TeamManager names as role holders.
 */
using UnityEngine;

public class FieldPlayerManager : MonoBehaviour
{
	private static readonly Vector2 ROLE_ICON_BASE_POSITION = new Vector2(-90f, -45f);
	private static float ROLE_ICON_HEIGHT_DIFF = 17f;
	private static int ROLE_ICON_ROWS = 6;

	public GameObject[] ePlayer = new GameObject[10];

	public GameObject eGoalKeeper;

	public float ePositionScale = 20f;

	public Vector2 eGoalKeeperOffset;

	public bool mIsOpponentPos;

	public Vector2 eOwnedOffset;

	public Vector2 eOpponentOffset;

	public RectTransform e_CaptainIcon;

	public RectTransform e_LeftCornerKickIcon;

	public RectTransform e_RightCornerKickIcon;

	public RectTransform e_ShortFreeKickIcon;

	public RectTransform e_LongFreeKickIcon;

	public RectTransform e_PKIcon;

	/// <summary>
	/// Same order as ePlayer: index i here is the PlayerPanel found on ePlayer[i].
	/// </summary>
	private PlayerPanel[] m_fieldPlayer = new PlayerPanel[10];

	private RectTransform[] m_rolePanelRectTransforms;

	private PlayerPanel m_goalKeeper;

	private void Awake()
	{
		for (int i = 0; i < 10; i++)
		{
			this.m_fieldPlayer[i] = this.ePlayer[i].FindComponent<PlayerPanel>();
		}
		this.m_goalKeeper = this.eGoalKeeper.FindComponent<PlayerPanel>();
		// Slots follow the order of Team.mRolePositions: 0 captain, 1 penalty kick, 2 right
		// corner, 3 left corner, 4 long free kick, 5 short free kick.
		this.m_rolePanelRectTransforms = new RectTransform[6];
		this.m_rolePanelRectTransforms[0] = this.e_CaptainIcon;
		this.m_rolePanelRectTransforms[3] = this.e_LeftCornerKickIcon;
		this.m_rolePanelRectTransforms[2] = this.e_RightCornerKickIcon;
		this.m_rolePanelRectTransforms[5] = this.e_ShortFreeKickIcon;
		this.m_rolePanelRectTransforms[4] = this.e_LongFreeKickIcon;
		this.m_rolePanelRectTransforms[1] = this.e_PKIcon;
	}

	private void Start()
	{
		// Only the goalkeeper is placed at startup, without animation. Field panels wait for
		// SetPos or ResetPanelPosition.
		this.m_goalKeeper.SetPos(this.eGoalKeeperOffset, false);
	}

	private void Update()
	{
		this.updateRoleTextPosition();
	}

	public void SetTeamPlayer(Team team)
	{
		if (team == null)
		{
			return;
		}
		FieldPlayer player = null;
		for (int i = 0; i < 10; i++)
		{
			player = team.mFieldPlayers[i].GetComponent<FieldPlayer>();
			this.m_fieldPlayer[i].SetPlayer(player, PlayerPanelBase.Category.Invalid, true);
		}
		player = team.mGoalKeeper.GetComponent<FieldPlayer>();
		this.m_goalKeeper.SetPlayer(player, PlayerPanelBase.Category.Invalid, true);
	}

	public void UpdateBoost(TheGame game, Team team)
	{
		TeamManager.mInstance.ApplyPassiveSkill(game, team);
	}

	public void UpdateParam(TheGame game, Team team)
	{
		TeamManager.mInstance.ApplyPassiveSkill(game, team);
		for (int i = 0; i < 10; i++)
		{
			this.m_fieldPlayer[i].UpdateParam();
		}
		this.m_goalKeeper.UpdateParam();
	}

	public void UpdateBonusParam()
	{
		for (int i = 0; i < 10; i++)
		{
			this.m_fieldPlayer[i].UpdateBonusParam();
		}
		this.m_goalKeeper.UpdateBonusParam();
	}

	/// <summary>
	/// Index -1, the default, targets the goalkeeper. 0 to 9 target a field panel, and any other
	/// index does nothing.
	/// </summary>
	public void SetPlayer(Player _player, int _index = -1)
	{
		if (_index == -1)
		{
			this.m_goalKeeper.ResetImage();
			this.m_goalKeeper.SetPlayer(_player, PlayerPanelBase.Category.Invalid, true);
		}
		else
		{
			if (_index < 0 || _index >= 10)
			{
				return;
			}
			this.m_fieldPlayer[_index].ResetImage();
			this.m_fieldPlayer[_index].SetPlayer(_player, PlayerPanelBase.Category.Invalid, true);
		}
	}

	/// <summary>
	/// Index -1 places the goalkeeper with _move unchanged. Indices 0 to 9 scale _move by
	/// ePositionScale and mirror x, so (2, 3) at scale 20 becomes (-40, 60). Both cases add
	/// eGoalKeeperOffset. The callback is set before the move so that an animated move reports to
	/// it.
	/// </summary>
	public void SetPos(Vector2 _move, PlayerPanelBase.OnMoveEndCallback _end, bool _anim, int _index = -1)
	{
		if (_index < -1 || _index >= 10)
		{
			return;
		}
		if (_index == -1)
		{
			this.m_goalKeeper.SetMoveEndCallback(_end);
			this.m_goalKeeper.SetPos(_move + this.eGoalKeeperOffset, _anim);
		}
		else
		{
			Vector2 vector = _move;
			vector.x *= -this.ePositionScale;
			vector.y *= this.ePositionScale;
			this.m_fieldPlayer[_index].SetMoveEndCallback(_end);
			this.m_fieldPlayer[_index].SetPos(vector + this.eGoalKeeperOffset, _anim);
		}
	}

	public void ResetPanelPosition(bool _opponent)
	{
		this.mIsOpponentPos = _opponent;
		// All eleven panels end on one spot. With offset (100, 40) and scale 20, the goalkeeper
		// gets (-100, 40) directly. Field panels get (5, 2), which SetPos turns back into (-100,
		// 40).
		Vector2 vector = ((!_opponent) ? this.eOwnedOffset : this.eOpponentOffset);
		vector.x *= -1f;
		this.SetPos(vector, null, false, -1);
		vector.x *= -1f;
		vector /= this.ePositionScale;
		for (int i = 0; i < 10; i++)
		{
			this.SetPos(vector, null, false, i);
		}
		Team mNowShowing = TeamManager.mInstance.mNowShowing;
		// Field effects are reapplied only when the shown team is the player's own team.
		if (mNowShowing == TeamManager.mInstance.mPlayerTeam)
		{
			TeamManager.ApplyFieldEffectToPlayers(mNowShowing, null, 0);
		}
	}

	public void ResetPanel()
	{
		for (int i = 0; i < this.m_fieldPlayer.Length; i++)
		{
			this.m_fieldPlayer[i].Reset();
		}
		this.m_goalKeeper.Reset();
	}

	public void SetShowRoleText(bool is_show)
	{
		for (int i = 0; i < this.m_rolePanelRectTransforms.Length; i++)
		{
			this.m_rolePanelRectTransforms[i].gameObject.SetActive(is_show);
		}
	}

	private void updateRoleTextPosition()
	{
		// A -1 entry hides that role's icon parent. Any other value moves the parent onto the
		// holder's panel.
		Team mNowShowing = TeamManager.mInstance.mNowShowing;
		int[] mRolePositions = mNowShowing.mRolePositions;
		for (int i = 0; i < mRolePositions.Length; i++)
		{
			if (mRolePositions[i] != -1)
			{
				// roleCount counts earlier roles held by the same player, so stacked icons step down in
				// rows instead of overlapping.
				int roleCount = 1;
				for (int j = 0; j < i; j++)
				{
					if (mRolePositions[j] == mRolePositions[i])
					{
						roleCount++;
					}
				}
				// Position value 11 means the goalkeeper. Other values index ePlayer directly.
				Transform transform = ((mRolePositions[i] != 11) ? this.ePlayer[mRolePositions[i]].transform : this.eGoalKeeper.transform);
				if (roleCount > 1)
				{
					// Each icon stays under its own parent, which is placed on the holder, and the
					// icon itself is shifted to its row.
					RectTransform rectTransform = this.m_rolePanelRectTransforms[i].parent as RectTransform;
					rectTransform.gameObject.SetActive(true);
					rectTransform.position = transform.position;
					Vector3 localPosition = this.m_rolePanelRectTransforms[i].localPosition;
					localPosition.x = FieldPlayerManager.ROLE_ICON_BASE_POSITION.x;
					// Example: the third role on one player gives roleCount 3, so y = -45 + 17 * 2 =
					// -11. Rows wrap after six.
					localPosition.y = FieldPlayerManager.ROLE_ICON_BASE_POSITION.y + FieldPlayerManager.ROLE_ICON_HEIGHT_DIFF * (float)((roleCount - 1) % FieldPlayerManager.ROLE_ICON_ROWS);
					this.m_rolePanelRectTransforms[i].localPosition = localPosition;
				}
				else
				{
					this.m_rolePanelRectTransforms[i].parent.gameObject.SetActive(true);
					this.m_rolePanelRectTransforms[i].parent.position = transform.position;
					this.m_rolePanelRectTransforms[i].localPosition = FieldPlayerManager.ROLE_ICON_BASE_POSITION;
				}
			}
			else
			{
				this.m_rolePanelRectTransforms[i].parent.gameObject.SetActive(false);
			}
		}
	}

	public void SetHeaderStaminaEnable(bool _enable)
	{
		PlayerPanel[] fieldPlayer = this.m_fieldPlayer;
		for (int i = 0; i < fieldPlayer.Length; i++)
		{
			fieldPlayer[i].eHeaderStamina.SetActive(_enable);
		}
		this.m_goalKeeper.eHeaderStamina.SetActive(_enable);
	}
}
