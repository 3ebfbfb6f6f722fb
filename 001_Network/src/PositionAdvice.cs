/*
 * Shows a two-page secretary advice dialog for the player set by Init, choosing the message row
 * from the player's role and strongest position aptitude. OnClickAdvice runs the click callback,
 * picks the row and raises m_msgSet, and the next Update consumes that flag and opens page
 * m_currentCount. Closing a dialog advances the page and processes it at once. When the page index
 * runs past the row, the allocate callback fires.
 */
using UnityEngine;

public class PositionAdvice : MonoBehaviour
{
	public delegate void OnClickAdviceCallback();

	public delegate void AllocateCallback();

	private static int ARRAY_RULE_POSITION;

	private static int ARRAY_RULE_PAGE;

	private Player m_player;

	private int m_bonusId;

	private int m_currentCount;

	private bool m_msgSet;

	private PositionAdvice.OnClickAdviceCallback m_onClickAdviceCallback;

	private PositionAdvice.AllocateCallback m_allocateCallback;

	/// <summary>
	/// Rows are indexed by the aptitude index from GetHigherAptitudeID, so rows 0 to 17 line up
	/// with mAptitude[0..17]. Row 18 serves any player not tagged as a field player. Columns 0 and
	/// 1 hold the two pages.
	/// </summary>
	private string[,] secretary_advice_msg = new string[,]
	{
		{
			"MSG_PLAYERSTATUS_S_ADVICE_CB",
			"MSG_PLAYERSTATUS_S_ADVICE_CB_2"
		},
		{
			"MSG_PLAYERSTATUS_S_ADVICE_LB",
			"MSG_PLAYERSTATUS_S_ADVICE_LB_2"
		},
		{
			"MSG_PLAYERSTATUS_S_ADVICE_RB",
			"MSG_PLAYERSTATUS_S_ADVICE_RB_2"
		},
		{
			"MSG_PLAYERSTATUS_S_ADVICE_DMF",
			"MSG_PLAYERSTATUS_S_ADVICE_DMF_2"
		},
		{
			"MSG_PLAYERSTATUS_S_ADVICE_CMF",
			"MSG_PLAYERSTATUS_S_ADVICE_CMF_2"
		},
		{
			"MSG_PLAYERSTATUS_S_ADVICE_LWB",
			"MSG_PLAYERSTATUS_S_ADVICE_LWB_2"
		},
		{
			"MSG_PLAYERSTATUS_S_ADVICE_RWB",
			"MSG_PLAYERSTATUS_S_ADVICE_RWB_2"
		},
		{
			"MSG_PLAYERSTATUS_S_ADVICE_LM",
			"MSG_PLAYERSTATUS_S_ADVICE_LM_2"
		},
		{
			"MSG_PLAYERSTATUS_S_ADVICE_RM",
			"MSG_PLAYERSTATUS_S_ADVICE_RM_2"
		},
		{
			"MSG_PLAYERSTATUS_S_ADVICE_LAM",
			"MSG_PLAYERSTATUS_S_ADVICE_LAM_2"
		},
		{
			"MSG_PLAYERSTATUS_S_ADVICE_RAM",
			"MSG_PLAYERSTATUS_S_ADVICE_RAM_2"
		},
		{
			"MSG_PLAYERSTATUS_S_ADVICE_CAM",
			"MSG_PLAYERSTATUS_S_ADVICE_CAM_2"
		},
		{
			"MSG_PLAYERSTATUS_S_ADVICE_SS",
			"MSG_PLAYERSTATUS_S_ADVICE_SS_2"
		},
		{
			"MSG_PLAYERSTATUS_S_ADVICE_FW",
			"MSG_PLAYERSTATUS_S_ADVICE_FW_2"
		},
		{
			"MSG_PLAYERSTATUS_S_ADVICE_LW",
			"MSG_PLAYERSTATUS_S_ADVICE_LW_2"
		},
		{
			"MSG_PLAYERSTATUS_S_ADVICE_RW",
			"MSG_PLAYERSTATUS_S_ADVICE_RW_2"
		},
		{
			"MSG_PLAYERSTATUS_S_ADVICE_CF",
			"MSG_PLAYERSTATUS_S_ADVICE_CF_2"
		},
		{
			"MSG_PLAYERSTATUS_S_ADVICE_ST",
			"MSG_PLAYERSTATUS_S_ADVICE_ST_2"
		},
		{
			"MSG_PLAYERSTATUS_S_ADVICE_GK",
			"MSG_PLAYERSTATUS_S_ADVICE_GK_2"
		}
	};

	public void SetOnClickAdviceCallBack(PositionAdvice.OnClickAdviceCallback callback)
	{
		this.m_onClickAdviceCallback = callback;
	}

	public void SetCallBack(PositionAdvice.AllocateCallback callback)
	{
		this.m_allocateCallback = callback;
	}

	/// <summary>
	/// Runs the allocate callback. This ends the advice sequence, and also runs when the row or
	/// page is out of range or the key is empty.
	/// </summary>
	private void useCallBack()
	{
		if (this.m_allocateCallback != null)
		{
			this.m_allocateCallback();
		}
	}

	/// <summary>
	/// Polls every frame, so a request raised by AdviceAssistant is shown on the next Update.
	/// </summary>
	private void Update()
	{
		this.procAdviceMessage();
	}

	public void Init(Player _player)
	{
		this.m_player = _player;
	}

	public void OnClickAdvice()
	{
		// The click callback runs before the row is chosen, even if no advice ends up shown.
		Sound.PlayDecideSE();
		if (this.m_onClickAdviceCallback != null)
		{
			this.m_onClickAdviceCallback();
		}
		this.AdviceAssistant();
	}

	private void AdviceAssistant()
	{
		// Without Init, or for a field player with no positive aptitude, the method returns
		// without raising m_msgSet, so neither the dialog nor the allocate callback runs.
		if (this.m_player == null)
		{
			return;
		}
		if (this.m_player.gameObject.tag == "Field Player")
		{
			FieldPlayer fieldPlayer = this.m_player as FieldPlayer;
			if (fieldPlayer != null)
			{
				Formation.PositionBonus higherAptitudeID = this.GetHigherAptitudeID(fieldPlayer);
				if (higherAptitudeID != Formation.PositionBonus.All)
				{
					this.m_bonusId = (int)higherAptitudeID;
				}
				else
				{
					return;
				}
			}
			else
			{
				return;
			}
		}
		else
		{
			// Any player not tagged as a field player uses the last row.
			this.m_bonusId = this.secretary_advice_msg.GetLength(0) - 1;
		}
		// Restarts at page 0 and hands off to the next Update.
		this.m_currentCount = 0;
		this.m_msgSet = true;
	}

	private void procAdviceMessage()
	{
		if (this.m_msgSet)
		{
			// Clearing the flag first means each request opens at most one dialog.
			this.m_msgSet = false;
			int currentCount = this.m_currentCount;
			int bonusId = this.m_bonusId;
			int length = this.secretary_advice_msg.GetLength(0);
			if (bonusId >= 0 && bonusId < length)
			{
				length = this.secretary_advice_msg.GetLength(1);
				if (currentCount >= 0 && currentCount < length)
				{
					string text = this.secretary_advice_msg[this.m_bonusId, currentCount];
					if (string.IsNullOrEmpty(text))
					{
						this.useCallBack();
					}
					else
					{
						// In a two-column row, page 0 reports a next page and page 1 does not.
						bool hasNextPage = currentCount + 1 < length;
						string assistantMessage = GameStateManager.GetAssistantMessage(text);
						DialogManager.mInstance.CallSecretaryDialog(TextDataManager.Change("MSG_TOP_S_ADVICE"), assistantMessage, delegate(Dialog dialog, int result)
						{
							// Closing the dialog advances the page and processes it immediately
							// instead of waiting for Update. After page 1 closes, count 2 is out
							// of range, so the allocate callback fires.
							this.m_msgSet = true;
							this.m_currentCount++;
							this.procAdviceMessage();
						}, false, hasNextPage);
					}
				}
				else
				{
					this.useCallBack();
				}
			}
			else
			{
				this.useCallBack();
			}
		}
	}

	private Formation.PositionBonus GetHigherAptitudeID(FieldPlayer _player)
	{
		// Starting the maximum at 0 means only a positive aptitude can be chosen; if every
		// aptitude is 0 or below, All is returned.
		int maxAptitude = 0;
		Formation.PositionBonus result = Formation.PositionBonus.All;
		if (_player == null)
		{
			return result;
		}
		// Only an array of exactly 18 aptitudes is accepted; any other length yields All.
		if (_player.mAptitude.Length != 18)
		{
			return result;
		}
		for (int i = 0; i < 18; i++)
		{
			// The strict comparison keeps the first index on ties. For example, aptitudes 3, 5, 5
			// at indexes 0 to 2 choose index 1.
			if (maxAptitude < _player.mAptitude[i])
			{
				maxAptitude = _player.mAptitude[i];
				result = (Formation.PositionBonus)i;
			}
		}
		return result;
	}
}
