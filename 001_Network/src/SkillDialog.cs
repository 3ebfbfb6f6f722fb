/*
 * Shows skill text in a scrolling dialog built from one of two Resources prefabs, in three modes:
 * a footballer's skills, a single skill, or the full skill list. Each static Open overload
 * instantiates a prefab through openDetails, fills the scroll root with SkillElement instances,
 * and sets the caption and DialogMode. Opening a child dialog from the list button or from a list
 * item hides this dialog until the child's OnCloseEvent reactivates it. While the dialog is
 * registered with BackButtonManager, a coroutine polls the back button and closes through OnClose,
 * and LateUpdate pins the scroll to the top for the first frames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SkillDialog : MonoBehaviour
{
	// Constants.
	protected static string PrefabPath			= "Common/Player/Window/SkillDialog";
	protected static string SkillListPrefabPath	= "Common/Player/Window/SkillListDialog";

	protected readonly static Vector2 InitializeVerocity = Vector2.zero;
	protected static float InitializePosition			= 0.0f;
	/// <summary>
	/// Added to the list layout's bottom padding in setupSkillListDetails when collapsible elements
	/// are in use.
	/// </summary>
	protected static int  SkillListDetailsBottomMargin	= 30;

	/// <summary>
	/// Captions are looked up through TextDataManager on each read and are not cached.
	/// </summary>
	protected static string C_SKILL_DIALOG_CAPTION_FOOTBALLER
	{
		get{return TextDataManager.Change("MSG_SKILL_DIALOG_CAPTION_FOOTBALLER");}
	}
	protected static string C_SKILL_DIALOG_CAPTION_SKILL
	{
		get{return TextDataManager.Change("MSG_SKILL_DIALOG_CAPTION_SKILL");}
	}
	protected static string C_SKILL_DIALOG_CAPTION_SKILL_LIST
	{
		get{return TextDataManager.Change("MSG_SKILL_DIALOG_CAPTION_SKILL_LIST");}
	}
	
	// Enums.
	public enum Mode
	{
		FootballerSkill,
		SingleSkill,
		SkillList,
	}

	// Events.
	public delegate void OnCloseEventHandler();
	public event OnCloseEventHandler OnCloseEvent;

	// Serialize fields.
	[SerializeField][Tooltip("ダイアログマスクオブジェクト")]
	protected GameObject m_MaskObject;
	public  bool EnableMask
	{
		// Reads and writes the mask object's own active flag, so m_MaskObject must be assigned.
		get{ return m_MaskObject.activeSelf; }
		set{ m_MaskObject.SetActive(value); }
	}

	[SerializeField][Tooltip("スキル一覧ボタンオブジェクト")]
	protected GameObject m_SkillListButtonObject;
	public  bool EnableSkillListButton
	{
		get{ return m_SkillListButtonObject.activeSelf; }
		set{ m_SkillListButtonObject.SetActive(value); }
	}

	[SerializeField][Tooltip("閉じるボタン")]
	protected GameObject m_CloseButtonObject;

	[SerializeField][Tooltip("ダイアログタイトル")]
	private Text m_CaptionText;

	[SerializeField][Tooltip("スキル詳細")]
	protected SkillElement m_SkillDetailsPrefabs;

	[SerializeField][Tooltip("スキル一覧要素")]
	protected SkillElement m_SkillListElementPrefabs;

	[SerializeField][Tooltip("開閉式スキル一覧要素")]
	protected SkillElement m_SkillListDetailsElementPrefabs;
	[SerializeField][Tooltip("開閉式スキル一覧使用フラグ")]
	protected bool m_UseSkillListDetails = false;

	[SerializeField][Tooltip("スキル追加先")]
	protected Transform m_ScrollRoot;
	
	[SerializeField][Tooltip("スクロールコンポーネント")]
	protected ScrollRect m_ScrollRect;

	// Fields.
	protected SkillDialog m_ChildDialog = null;
	public  Mode DialogMode{get; private set;}
	protected SkillElement m_LastClickElement = null;
	/// <summary>
	/// Counted down once per LateUpdate, so with 2 the top position is forced on the first two
	/// LateUpdate calls.
	/// </summary>
	protected int m_ForceTop = 2; // 最初数フレームは先頭にスクロールバーをロックしておく。
	public bool UseSkillListDetails
	{
		get	{ return m_UseSkillListDetails; }
		set { m_UseSkillListDetails = value; }
	}

	// Static methods.
	public static SkillDialog Open(Player player)
	{
		if (player == null)
		{
			return null;
		}

		// A player backed by an owned footballer shows that footballer's skills; otherwise the
		// player's own skill table is read.
		OwnedFootballerData ownedFootballerData = player.GetOwnedFootballer();
		if(ownedFootballerData != null)
		{
			return Open(ownedFootballerData);
		}

		List<int> skillids = new List<int>();
		// Each row of mOwnedSkill holds a skill id in column 0 and a level in column 1. Rows with
		// no matching data are skipped.
		for (int i = 0; i < player.mOwnedSkill.GetLength(0); ++i)
		{
			SkillData data = SkillDataManager.GetFromSkillIdAndLevel(player.mOwnedSkill[i, 0],player.mOwnedSkill[i, 1]);
			if (data != null)
			{
				skillids.Add(data.skill_text_id);
			}
		}

		int[] passive_skill_ids = new int[] { player.mPassiveSkill.ID };
		foreach(var passive_skill_id in passive_skill_ids)
		{
			PassiveSkillData passiveData = PassiveSkillDataManager.Get(passive_skill_id);
			if (passiveData != null)
			{
				skillids.Add(passiveData.skill_text_id);
			}
		}

		// The list holds skill text ids, which setupSkillDetails turns into name and text entries.
		var dialog = openDetails(false);
		if (dialog != null)
		{
			setupFootballerSkill(dialog, skillids.ToArray());
		}
		return dialog;
	}
	
	public static SkillDialog Open(OwnedFootballerData footballer)
	{
		if (footballer == null)
		{
			return null;
		}

		// The three regular skills and the set-play skill are looked up by id. Ids with no
		// SkillData are dropped, so the dialog can show fewer than five entries.
		int[] skill_ids = new int[]
		{
			footballer.skill_id1,     footballer.skill_id2,
			footballer.skill_id3,
			footballer.setplay_skill_id
		};
		List<int> skillids = new List<int>();
		foreach(var skill_id in skill_ids)
		{
			SkillData data = SkillDataManager.Get(skill_id);
			if (data != null)
			{
				skillids.Add(data.skill_text_id);
			}
		}

		int[] passive_skill_ids = new int[] { footballer.passive_skill_id };
		foreach(var passive_skill_id in passive_skill_ids)
		{
			PassiveSkillData passiveData = PassiveSkillDataManager.Get(passive_skill_id);
			if (passiveData != null)
			{
				skillids.Add(passiveData.skill_text_id);
			}
		}

		var dialog = openDetails(false);
		if (dialog != null)
		{
			setupFootballerSkill(dialog, skillids.ToArray());
		}
		return dialog;
	}
	
	public static SkillDialog Open(int skill)
	{
		// A single skill uses the standard prefab, and the given id is used directly as a skill
		// text id.
		var dialog = openDetails();
		if (dialog != null)
		{
			dialog.setupSkillDetails(skill);
			dialog.gameObject.name = "SkillDialog-Skill";
			dialog.m_CaptionText.text = C_SKILL_DIALOG_CAPTION_SKILL;
			dialog.DialogMode = Mode.SingleSkill;
		}
		return dialog;
	}	
	
	public static SkillDialog Open()
	{
		// The full list uses its dedicated prefab and hides its own list button.
		SkillDialog dialog = openDetails(true);
		if (dialog != null)
		{
			dialog.setupSkillListDetails();
			dialog.gameObject.name = "SkillDialog-SkillList";
			dialog.m_CaptionText.text = C_SKILL_DIALOG_CAPTION_SKILL_LIST;
			dialog.EnableSkillListButton = false;
			dialog.DialogMode = Mode.SkillList;
		}
		
		return dialog;
	}

	// Static methods.
	protected static SkillDialog openDetails(bool useSkillListPrefab = false)
	{
		SkillDialog skillDialog = null;
		// 標準.
		GameObject dialogPrefab =null;
		if(!useSkillListPrefab)
		{
			dialogPrefab = Resources.Load<GameObject>(PrefabPath);
		}
		// スキル一覧専用.
		else
		{
			dialogPrefab = Resources.Load<GameObject>(SkillListPrefabPath);
		}
		if(dialogPrefab != null)
		{
			GameObject dialog = GameObject.Instantiate( dialogPrefab );
			if(dialog != null)
			{
				skillDialog = dialog.GetComponent<SkillDialog>();
				// If the prefab has no SkillDialog component, the instance is destroyed and null
				// is returned.
				if (skillDialog == null)
				{
					Destroy(dialog);
				}
			}
		}
		
		return skillDialog;
	}
	
	protected static void setupFootballerSkill(SkillDialog dialog, params int[] skills)
	{
		dialog.setupSkillDetails(skills);
		dialog.gameObject.name = "SkillDialog-FootballerSkill";
		dialog.m_CaptionText.text = C_SKILL_DIALOG_CAPTION_FOOTBALLER;
		dialog.DialogMode = Mode.FootballerSkill;
	}
	
	// Other methods.
	protected void setupSkillDetails(params int[] skills)
	{
		// Entries whose name lookup returns null are skipped, so fewer entries than skills may be
		// shown.
		for(int i = 0; i < skills.Length; i++)
		{
			string skillName;
			string skillDetails;
			
			if (getSkillDetails(skills[i], out skillName, out skillDetails))
			{
				appendSkillDetails(skills[i], skillName, skillDetails);
			}
		}
		
		// Zero velocity and normalized position 1 put the view at the top with no leftover motion.
		m_ScrollRect.velocity = InitializeVerocity;
		m_ScrollRect.verticalNormalizedPosition = 1.0f;
	}

	protected virtual void setupSkillListDetails()
	{
		// count is declared as long alongside i, and i is cast back to int for the index lookup.
		for (long count = getSkillCount(), i = 0; i < count; i++)
		{
			string skillName;
			string skillDetails;
			int id = IndexToSkillId((int)i);
			if (getSkillDetails(id, out skillName, out skillDetails))
			{
				appendSkillListElement(id, skillName, skillDetails);
			}
		}

		// Expects a VerticalLayoutGroup on m_ScrollRoot. Its spacing is set to 0 for list entries.
		var verticalLayout = m_ScrollRoot.GetComponent<VerticalLayoutGroup>();
		verticalLayout.spacing = 0;

		if(m_UseSkillListDetails)
		{
			// This adds to the existing padding, so a prefab bottom padding of 10 becomes 40.
			verticalLayout.padding.bottom += SkillListDetailsBottomMargin;
		}

		m_ScrollRect.velocity = InitializeVerocity;
		m_ScrollRect.verticalNormalizedPosition = 1.0f;
	}

	protected void appendSkillDetails(int skillID, string skillName, string skillDetails)
	{
		SkillElement element = Instantiate<SkillElement>(m_SkillDetailsPrefabs);
		element.SkillID		 = skillID;
		element.SkillName	 = skillName;
		element.SkillDetails = skillDetails;
		
		// SetParent keeps the world position by default, so local position, rotation and scale are
		// reset afterward to place the element under the scroll root.
		element.transform.SetParent  (m_ScrollRoot);
		element.transform.localPosition = Vector3.zero;
		element.transform.localRotation = Quaternion.identity;
		element.transform.localScale = Vector3.one;
	}

	protected void appendSkillListElement(int skillID, string skillName, string skillDetails)
	{
		SkillElement prefabElement = null;
		// m_UseSkillListDetails selects the collapsible element prefab instead of the plain one.
		if(!m_UseSkillListDetails)
		{
			prefabElement = m_SkillListElementPrefabs;
		}
		else
		{
			prefabElement = m_SkillListDetailsElementPrefabs;
		}

		SkillElement element = Instantiate<SkillElement>(prefabElement);
		element.SkillID		 = skillID;
		element.SkillName	 = skillName;
		element.SkillDetails = skillDetails;
		
		// Clicks on list elements are routed to OnSelectedSkill; elements made by
		// appendSkillDetails get no handler.
		element.OnClickEvent		+= new SkillElement.OnClickEventHandler(OnSelectedSkill);
		
		element.transform.SetParent  (m_ScrollRoot);
		element.transform.localPosition = Vector3.zero;
		element.transform.localRotation = Quaternion.identity;
		element.transform.localScale = Vector3.one;
	}
	
	protected bool getSkillDetails(int id, out string skillName, out string skillDetails)
	{
		skillName    = SkillTextsDataManager.GetSkillName(id);
		skillDetails = SkillTextsDataManager.GetSkillText(id);
		
		// Only a null name counts as missing; the detail text may still be null.
		return (skillName != null);
	}
	
	protected long getSkillCount()
	{
		return SkillTextsDataManager.GetSkillTextsCount();
	}

	protected int IndexToSkillId(int index)
	{
		return SkillTextsDataManager.IndexToSkillID(index);
	}

	protected void exitDialog()
	{
		if(OnCloseEvent != null)
		{
			OnCloseEvent();
		}
		// Listeners run before the object is destroyed, so a parent dialog is reactivated while
		// this one still exists.
		Destroy(gameObject);
	}

	// Button events.
	public void OnClose()
	{
		Sound.PlayCancelSE();
		exitDialog();
	}

	public void OnSkillList()
	{
		SkillDialog dialog = Open();

		if (dialog != null)
		{
			dialog.EnableSkillListButton = false;
			// The child reactivates this dialog on close. m_ChildDialog is kept so that OnDestroy
			// can unsubscribe.
			dialog.OnCloseEvent += new OnCloseEventHandler(onRestoreSelf);
			m_ChildDialog = dialog;

			// Deactivating the GameObject stops its coroutines, including the back-button polling,
			// and OnEnable restarts that polling.
			gameObject.SetActive(false);

			Sound.PlayDecideSE();
		}
	}
	
	public virtual void OnSelectedSkill(SkillElement skill)
	{
		// Any other element type goes straight to recording the last clicked element.
		switch(skill.ElementType)
		{
		// スキルリストアイテム.
		case SkillElement.SkillElementType.SkillListItem:
			{
				SkillDialog dialog = Open(skill.SkillID);
				if (dialog != null)
				{
					dialog.EnableSkillListButton = false;
					dialog.OnCloseEvent += new OnCloseEventHandler(onRestoreSelf);
					m_ChildDialog = dialog;
					gameObject.SetActive(false);
					Sound.PlayDecideSE();
				}
			}
			break;
		//スキル開閉式一覧.
		case SkillElement.SkillElementType.SkillListDetails:
			{
				// 直前にタッチした要素を閉じる.
				if(m_LastClickElement != null && m_LastClickElement != skill)
				{
					m_LastClickElement.CloseSkillDetails();
				}
				// Clicking the same element again toggles it closed, because the check above skips
				// it.
				skill.SkillDetailsToggle();
				Sound.PlayDecideSE();
			}
			break;
		}

		// 開いているスキルを更新.
		m_LastClickElement = skill;
	}

	protected void onRestoreSelf()
	{
		gameObject.SetActive(true);
	}
	
	protected void registerBackButton()
	{
		// Registering in Awake is what lets OnEnable know that this dialog should poll the back
		// button.
		BackButtonManager.Instance.AddList(gameObject, false);
	}

	protected void releaseBackButton()
	{
		BackButtonManager.Instance.DeleteList(gameObject);

		// Stopping all coroutines also ends the polling loop started by pollingBackButton.
		StopAllCoroutines();
	}
	
	protected void pollingBackButton()
	{
		// OnEnable runs before Start on first activation, so both start polling. Stopping first
		// keeps only one loop running.
		StopAllCoroutines();
		StartCoroutine(coPollingBackButton());
	}

	protected IEnumerator coPollingBackButton()
	{
		while (true)
		{
			// Runs once per frame; BackButtonManager decides whether to call OnClose for this
			// object.
			BackButtonManager.Instance.BackButtonProc(gameObject, OnClose);

			yield return 0;
		}
	}

	// MonoBehabiour lifespan methods.
	public virtual void Awake()
	{
		registerBackButton();
	}
	
	public virtual void Start()
	{
		pollingBackButton();
		m_ScrollRect.verticalNormalizedPosition = 1.0f;
		m_ScrollRect.velocity = Vector2.zero;
	}

	public virtual void OnDestroy()
	{
		// Unsubscribes from a child that outlives this dialog, so the child's close no longer
		// reactivates a destroyed object.
		if(m_ChildDialog != null)
		{
			m_ChildDialog.OnCloseEvent -= onRestoreSelf;
			m_ChildDialog = null;
		}
		
		releaseBackButton();
	}
	
	public virtual void LateUpdate()
	{
		//先頭位置を固定するための下準備.
		if(m_ForceTop > 0)
		{
			// Reapplied on each LateUpdate until the counter reaches 0, after which the user can
			// scroll freely.
			m_ScrollRect.verticalNormalizedPosition = 1.0f;
			m_ScrollRect.velocity = Vector2.zero;
			m_ForceTop--;
		}
	}

	public virtual void OnEnable()
	{
		// Only dialogs still registered with BackButtonManager resume polling when re-enabled, for
		// example after a child closes.
		if (BackButtonManager.Instance.IsRegisterObject(gameObject))
		{
			pollingBackButton();
		}
	}
}
