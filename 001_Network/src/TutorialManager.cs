/*
 * Holds one tutorial manager that drives two shared overlays: a ButtonPanel that copies the
 * buttons to highlight, and a SpotSquare mask. Awake creates both once and hides them. The Set*
 * methods fill an overlay, show it and register it with BackButtonManager, and EndButton/EndMask
 * clear, hide and unregister it. It also picks which top-menu buttons are disabled from tutorial
 * progress, using a table of event flags and BtnDisableData masks where 1 marks a disabled button.
 */
using System;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
	/// <summary>
	/// Each member's value is its slot in a button mask, and All equals the slot count, 19; the
	/// obsolete TRAINING_COST still takes slot 3, so removing or inserting a member shifts every
	/// later slot.
	/// </summary>
	public enum TopButtons
	{
		EMBLEM,
		LEVEL,
		MATCH_COST,
		[Obsolete("Deprecated. Don't use this.", true)]
		TRAINING_COST,
		COIN,
		CHAT,
		NEWS,
		SCHEDULE,
		PRESENT,
		ACHIEVEMENT,
		COMMUNITY,
		MENU,
		TOPMENU,
		MATCH,
		TRAINING,
		SCOUT,
		SHOP,
		TEAM,
		OTHER,
		All
	}

	public static readonly float FOCUS_TIME = 2f;

	/// <summary>
	/// Reading this creates the manager on demand if none exists.
	/// </summary>
	public static TutorialManager mInstance
	{
		get { return GetInstance(); }
	}

	public static bool IsExistInstance
	{
		get { return m_instance != null; }
	}

	/// <summary>
	/// Despite their names, these hold the instantiated panels, not the loaded assets, and are
	/// shared statically by whichever instance is live.
	/// </summary>
	private static GameObject m_BtnPrefab = null;
	private static GameObject m_MaskPrefab = null;
	private static TutorialManager m_instance = null;
	//TutorialMask用フラグ(trueなら使用側からのコピーは行わない)
	private bool m_SkipObjectFlag = false;
	//Skip用ボタンのCloneオブジェクト保持用
	private GameObject m_copySkipButtonObject = null;

	/// <summary>
	/// Order matters: GetButtonDisableValue scans from the last entry, so the latest stage whose
	/// flag is set decides the mask; the CLUB_CUSTOMIZED stage disables every button except SCOUT.
	/// </summary>
	private readonly BtnDisableData[] m_DisableButtonData =
	{
		new BtnDisableData(TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_START,
			BtnDisableData.DisableAllButtonsMask),
		new BtnDisableData(TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_CREATE_DUMMY_USER,
			BtnDisableData.DisableAllButtonsMask),
		new BtnDisableData(TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_SAVE_USE_AGREEMENT,
			BtnDisableData.DisableAllButtonsMask),
		new BtnDisableData(TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_SIGN_UP,
			BtnDisableData.DisableAllButtonsMask),
		new BtnDisableData(TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_CLUB_CUSTOMIZED, TopButtons.SCOUT),
		//ガチャ実行
		new BtnDisableData(TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_PLAY_GACHA,
			BtnDisableData.DisableAllButtonsMask),
		new BtnDisableData(TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_MATCH_END,
			BtnDisableData.DisableAllButtonsMask),
		new BtnDisableData(TutorialData.Define.EventFlag.V260_TUTORIAL_STATUS_COMPLETE,
			BtnDisableData.EnableAllButtonsMask)
	};

	public void Awake()
	{
		// A second manager destroys itself, leaving the first instance and its panels untouched.
		if (m_instance != null)
		{
			// 既に存在している
			Destroy(gameObject);
			return;
		}
		m_instance = this;
		// The panels are created only when missing, are attached to CommonObject along with this
		// manager, and stay hidden until a Set* call.
		if (m_BtnPrefab == null)
		{
			GameObject prefab = Resources.Load("Common/Tutorial/ButtonPanel") as GameObject;
			m_BtnPrefab = Instantiate(prefab) as GameObject;
			CommonObject.Instance.Attach(gameObject);
			CommonObject.Instance.Attach(m_BtnPrefab);
			m_BtnPrefab.SetActive(false);
		}

		if (m_MaskPrefab == null)
		{
			GameObject prefab = Resources.Load("Common/Tutorial/SpotSquare") as GameObject;
			m_MaskPrefab = Instantiate(prefab) as GameObject;
			CommonObject.Instance.Attach(gameObject);
			CommonObject.Instance.Attach(m_MaskPrefab);
			m_MaskPrefab.SetActive(false);
		}
	}

	public void OnDestroy()
	{
		// Duplicates destroyed in Awake also get OnDestroy; this check keeps them from destroying
		// the panels of the live instance.
		if (m_instance != this)
		{
			return;
		}
		if (m_BtnPrefab != null)
		{
			Destroy(m_BtnPrefab);
			m_BtnPrefab = null;
		}

		if (m_MaskPrefab != null)
		{
			Destroy(m_MaskPrefab);
			m_MaskPrefab = null;
		}
	}

	public static TutorialManager GetInstance()
	{
		if (m_instance == null)
		{
			// AddComponent runs Awake at once on the new active object, which sets m_instance, so
			// the return below is the new manager.
			GameObject go = new GameObject();
			go.AddComponent<TutorialManager>();
			go.name = "TutorialManager";
		}
		return m_instance;
	}

	public void OnApplicationQuit()
	{
		if (m_instance != null)
		{
			Destroy(m_instance);
		}
	}

	public bool IsSetButton()
	{
		// Requires the panel created in Awake; the active state is what tells a highlight is
		// showing.
		return m_BtnPrefab.activeSelf;
	}

	public bool IsSetMask()
	{
		return m_MaskPrefab.activeSelf;
	}

	/// <summary>
	/// Returns whatever the ButtonPanel gives back, or null when no panel exists; each call adds
	/// the panel to the back-button list, and EndButton removes it.
	/// </summary>
	public GameObject SetButton(GameObject buttonobj, bool is_clear = false)
	{
		GameObject btn = null;
		if (m_BtnPrefab != null)
		{
			var spotButton = m_BtnPrefab.GetComponent<ButtonPanel>();
			btn = spotButton.SetButton(buttonobj, is_clear);
			m_BtnPrefab.SetActive(true);
			BackButtonManager.Instance.AddList(m_BtnPrefab.gameObject);
		}
		return btn;
	}

	public GameObject SetDragButton(GameObject buttonobj, bool is_clear = false)
	{
		GameObject btn = null;
		if (m_BtnPrefab != null)
		{
			var spotButton = m_BtnPrefab.GetComponent<ButtonPanel>();
			btn = spotButton.SetDragButton(buttonobj, is_clear);
			m_BtnPrefab.SetActive(true);
			BackButtonManager.Instance.AddList(m_BtnPrefab.gameObject);
		}
		return btn;
	}

	public GameObject CloneObject(GameObject obj, bool is_clear = false)
	{
		GameObject btn = null;
		if (m_BtnPrefab != null)
		{
			var spotButton = m_BtnPrefab.GetComponent<ButtonPanel>();
			btn = spotButton.SetObject(obj, is_clear);
			m_BtnPrefab.SetActive(true);	//SetButtonからコピー
			BackButtonManager.Instance.AddList(m_BtnPrefab.gameObject);
		}
		return btn;
	}

	public void EndButton()
	{
		if (m_BtnPrefab == null)
		{
			return;
		}
		// Works only while the panel is shown, so a second EndButton does not delete or unregister
		// again; it also clears the skip-button flag and copy.
		if (IsSetButton())
		{
			var spotButton = m_BtnPrefab.GetComponent<ButtonPanel>();
			spotButton.DeleteButton();
			m_BtnPrefab.SetActive(false);
			//スキップボタンを破棄
			m_SkipObjectFlag = false;
			m_copySkipButtonObject = null;
			BackButtonManager.Instance.DeleteList(m_BtnPrefab.gameObject);
		}
	}

	public void SetMask(int xpos, int ypos, int hsize, int vsize)
	{
		if (m_MaskPrefab != null)
		{
			var spotSquare = m_MaskPrefab.GetComponent<SpotSquare>();
			spotSquare.SetSpotPosition(xpos, ypos, hsize, vsize);
			m_MaskPrefab.SetActive(true);
			BackButtonManager.Instance.AddList(m_MaskPrefab.gameObject);
		}
	}

	public SpotSquare SetMaskClear(int xpos, int ypos, int hsize, int vsize)
	{
		if (m_MaskPrefab != null)
		{
			var spotSquare = m_MaskPrefab.GetComponent<SpotSquare>();
			spotSquare.SetSpotPosition(xpos, ypos, hsize, vsize, true);
			m_MaskPrefab.SetActive(true);
			BackButtonManager.Instance.AddList(m_MaskPrefab.gameObject);
			return spotSquare;
		}
		return null;
	}

	public void SetMask(GameObject obj)
	{
		SetMask(obj, Vector2.one);
	}

	/// <summary>
	/// Same as SetMask with unit scale, but with is_clear set to true.
	/// </summary>
	public void SetMaskClear(GameObject obj)
	{
		SetMask(obj, Vector2.one, true);
	}

	public void SetMask(GameObject obj, Vector2 scale, bool is_clear = false)
	{
		if (m_MaskPrefab != null)
		{
			var spotSquare = m_MaskPrefab.GetComponent<SpotSquare>();
			spotSquare.SetSpotObject(obj, scale, is_clear);
			m_MaskPrefab.SetActive(true);
			BackButtonManager.Instance.AddList(m_MaskPrefab.gameObject);
		}
	}

	public void SetMask(GameObject leftobj, GameObject rightobj)
	{
		SetMask(leftobj, rightobj, Vector2.one);
	}

	public void SetMask(GameObject leftobj, GameObject rightobj, Vector2 scale, bool flag = false)
	{
		if (m_MaskPrefab != null)
		{
			var spotSquare = m_MaskPrefab.GetComponent<SpotSquare>();
			// flag chooses the SpotSquare method that spans the two objects; both use the same
			// scale.
			if(flag){
				spotSquare.SetSpotLLObject2RLObject(leftobj, rightobj, scale);
			}else{
				spotSquare.SetSpotObject2Object(leftobj, rightobj, scale);
			}
			m_MaskPrefab.SetActive(true);
			BackButtonManager.Instance.AddList(m_MaskPrefab.gameObject);
		}
	}

	public GameObject SetMaskObject(GameObject obj)
	{
		GameObject mask = null;
		if (m_MaskPrefab != null)
		{
			var spotSquare = m_MaskPrefab.GetComponent<SpotSquare>();
			mask = spotSquare.SetObject(obj);
			m_MaskPrefab.SetActive(true);
			BackButtonManager.Instance.AddList(m_MaskPrefab.gameObject);
		}
		return mask;
	}

	public void EndMask()
	{
		if (m_MaskPrefab == null)
		{
			return;
		}
		if (IsSetMask())
		{
			var spotSquare = m_MaskPrefab.GetComponent<SpotSquare>();
			spotSquare.DeleteObject();
			m_MaskPrefab.SetActive(false);
			BackButtonManager.Instance.DeleteList(m_MaskPrefab.gameObject);
		}
	}
	
	/// <summary>
	/// For example, if the flags up to CLUB_CUSTOMIZED are set but PLAY_GACHA is not, the backward
	/// scan stops at CLUB_CUSTOMIZED and returns its SCOUT-only mask; with no flag set, the first
	/// entry's all-disabled mask is returned.
	/// </summary>
	public int[] GetButtonDisableValue()
	{
		for (int i = m_DisableButtonData.Length - 1; i >= 0; i--)
		{
			bool isOnTutorialFlag = SaveDataManager.Data.m_TutorialEventData.GetEventFlag(m_DisableButtonData[i].OnFlag);
			if (isOnTutorialFlag)
			{
				return m_DisableButtonData[i].Data;
			}
		}
		return m_DisableButtonData[0].Data;
	}

	/// <summary>
	/// True when any slot holds 1, meaning at least one top button is disabled; the all-zero mask
	/// of the COMPLETE stage gives false.
	/// </summary>
	public bool IsButtonDisable()
	{
		var data = GetButtonDisableValue();

		for (int i = 0; i < data.Length; i++)
		{
			if (data[i] == 1)
			{
				return true;
			}
		}
		return false;
	}

	/**
	 * TutorialManagerにAttachされているTutorialButtonを取得
	 */ 
	public GameObject GetButtonObj()
	{
		return m_BtnPrefab;
	}

	/**
	 * Skipボタンのコピー取得
	 */
	public GameObject GetCopySkipButtonObj()
	{
		return m_copySkipButtonObject;
	}

	/**
	 * スキップボタンのコピーを作らないように設定
	 */
	public void SetDontCopySkipTutorialButton()
	{
		// EndButton sets the flag back to false.
		m_SkipObjectFlag = true;
	}
}

/// <summary>
/// Pairs one tutorial event flag with a per-button mask of Count ints, one slot per TopButtons
/// member.
/// </summary>
class BtnDisableData
{
	public const int Count = (int) TutorialManager.TopButtons.All;

	private TutorialData.Define.EventFlag m_OnFlag = TutorialData.Define.EventFlag.All;
	/// <summary>
	/// Always Count long: shorter input leaves the remaining slots 0 (enabled), and longer input is
	/// cut off at Count.
	/// </summary>
	private int[] m_Data = new int[Count];

	public BtnDisableData(TutorialData.Define.EventFlag flag, params int[] data)
	{
		m_OnFlag = flag;
		if (data != null)
		{
			for (int i = 0; i < Count && i < data.Length; i++)
			{
				m_Data[i] = data[i];
			}
		}
	}

	/// <summary>
	/// Listing buttons here enables those and disables all others, through CreateButtonMask.
	/// </summary>
	public BtnDisableData(TutorialData.Define.EventFlag flag, params TutorialManager.TopButtons[] enables) : this(flag, CreateButtonMask(enables))
	{
	}

	public TutorialData.Define.EventFlag OnFlag
	{
		get { return m_OnFlag; }
	}

	public int[] Data
	{
		// Returns the stored array itself, so a caller that changes it changes the table entry.
		get { return m_Data; }
	}

	public static int[] DisableAllButtonsMask
	{
		get
		{
			// A new array with 19 ones on each read, matching Count, so callers cannot alter a
			// shared copy.
			return new int[]
			{
				1, 1, 1, 1,
				1, 1, 1, 1,
				1, 1, 1, 1,
				1, 1, 1, 1,
				1, 1, 1
			};
		}
	}

	public static int[] EnableAllButtonsMask
	{
		get { return new int[Count]; }
	}

	/// <summary>
	/// Starts every slot at 1 and clears those listed: for example enables {SCOUT} gives 1
	/// everywhere except slot 15, which is 0.
	/// </summary>
	public static int[] CreateButtonMask(params TutorialManager.TopButtons[] enables)
	{
		int[] result = new int[Count];
		for (int ib = 0; ib < Count; ib++)
		{
			result[ib] = 1;
			for (int ie = 0; ie < enables.Length; ie++)
			{
				if ((int) enables[ie] == ib)
				{
					result[ib] = 0;
					break;
				}
			}
		}

		return result;
	}
}
