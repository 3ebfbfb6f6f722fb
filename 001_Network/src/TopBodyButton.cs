/*
 * Drives the top screen's main buttons. Show refreshes the lock state, plays the show tweens and
 * records the iTween components found afterwards, so IsAnimationRunning can report when they
 * finish. Locked event and arena buttons are tinted with the disable colour and show a lock
 * object. Click handlers forward to TopScene or MenuCommon; career and event both open game mode 0
 * but set a different starting area. The tutorial methods limit input to the career button, then
 * re-enable the right-side buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using DataBase;

public class TopBodyButton : MonoBehaviour
{
	public iTweenEvent[] e_ShowTween;

	public GameObject e_CommunityBadge;

	public Graphic[] e_EventImages;

	public GameObject e_EventLock;

	public Graphic[] arena_images;

	public GameObject arena_lock;

	public Button career_button;

	public GameObject career_taphere;

	public Color e_DefaultColor;

	public Color e_DisableColor;

	public Button[] e_RightButtons;

	private iTween[] m_run_tween;

	public bool IsAnimationRunning
	{
		get
		{
			if (m_run_tween == null)
			{
				return false;
			}
			// Destroyed iTween components compare equal to null under Unity's object equality, so
			// this stays true only while some captured tween still exists.
			return m_run_tween.Any((iTween tween) => tween != null);
		}
	}

	private void Awake()
	{
		SetActiveCommunityBadge(active: false);
	}

	public void SetActiveCommunityBadge(bool active)
	{
		e_CommunityBadge.SetActive(active);
	}

	private void updateEventButton()
	{
		bool isLocked = BelleVoUtility.IsLockedEventArea();
		Color color = ((!isLocked) ? e_DefaultColor : e_DisableColor);
		Graphic[] eImages = e_EventImages;
		for (int i = 0; i < eImages.Length; i++)
		{
			eImages[i].color = color;
		}
		e_EventLock.SetActive(isLocked);
	}

	private void updateArenaButton()
	{
		// Arena visuals are optional; without them the arena button is left as it is.
		if (arena_images == null || arena_lock == null)
		{
			return;
		}
		bool isLocked = BelleVoUtility.IsLockedArena();
		Color color = ((!isLocked) ? e_DefaultColor : e_DisableColor);
		Graphic[] arenaImages = arena_images;
		for (int i = 0; i < arenaImages.Length; i++)
		{
			arenaImages[i].color = color;
		}
		arena_lock.SetActive(isLocked);
	}

	public void UpdateLockStatus()
	{
		updateEventButton();
		updateArenaButton();
	}

	public void Show()
	{
		UpdateLockStatus();
		iTweenEvent[] eShowTween = e_ShowTween;
		for (int i = 0; i < eShowTween.Length; i++)
		{
			eShowTween[i].Play();
		}
		// The snapshot is taken after the tweens start, so iTween components added later are not
		// tracked.
		m_run_tween = GetComponentsInChildren<iTween>();
	}

	public void OnButtonClickNews()
	{
		TopScene.Instance.OnButtonClickNews();
	}

	public void OnButtonClickInfo()
	{
		TopScene.Instance.OnButtonClickInfo();
	}

	public void OnButtonClickBox()
	{
		TopScene.Instance.OnButtonClickBox();
	}

	public void OnButtonClickAchievement()
	{
		TopScene.Instance.OnButtonClickAchievement();
	}

	public void OnButtonClickWeb()
	{
		TopScene.Instance.OnButtonClickCommunity();
	}

	public void OnButtonClickCarrer()
	{
		CareerAreaSelect.InitializeArea = CareerAreaSelect.AreaType.NORMAL;
		MenuCommon.Instance.OnButtonClickGame(0);
	}

	public void OnButtonClickEvent()
	{
		if (BelleVoUtility.IsLockedEventArea())
		{
			// When locked, the stage 2 unlock condition appears in an OK dialog instead of the
			// area opening.
			string unlockConditionText = UnlockContentStageManager.GetUnlockConditionText(UnlockContentStageManager.UnlockStage.STAGE_2);
			DialogManager.mInstance.CallAppliDialogBase(unlockConditionText, BaseDialog.ButtonType.Ok, null, true, null, false, TextAnchor.UpperCenter);
		}
		else
		{
			CareerAreaSelect.InitializeArea = CareerAreaSelect.AreaType.EVENT;
			MenuCommon.Instance.OnButtonClickGame(0);
		}
	}

	public void OnButtonClickArena()
	{
		MenuCommon.Instance.OnButtonClickGame(1);
	}

	public void TutorialButtonEnable()
	{
		Button[] eRightButtons = e_RightButtons;
		for (int i = 0; i < eRightButtons.Length; i++)
		{
			eRightButtons[i].enabled = false;
		}
		// This runs after the loop, so the career button stays usable even if it is also listed in
		// e_RightButtons.
		career_button.enabled = true;
		career_taphere.SetActive(value: true);
	}

	public void TutorialButtonDisable()
	{
		career_taphere.SetActive(value: false);
		Button[] eRightButtons = e_RightButtons;
		for (int i = 0; i < eRightButtons.Length; i++)
		{
			eRightButtons[i].enabled = true;
		}
	}
}
