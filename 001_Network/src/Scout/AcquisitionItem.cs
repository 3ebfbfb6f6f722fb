/*
 * Reveals an acquired item's name a fixed delay after the panel appears. OnEnable resets the timer
 * and, when the target type stored by Init is the item type, fills the name text from the item
 * table. Update then adds frame time until eNameTiming (2.8 s by default) is reached, shows the
 * name object and fires the NameIn trigger once. SetTime lets a caller move the timer, and
 * deactivation through SetActive blanks the text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Scout
{
	public class AcquisitionItem : ScoutBase
	{
		public Animator eNameAnimator;

		public GameObject eNameObject;

		public Text eTextName;

		public float eNameTiming = 2.8f;

		private float m_deltaTime;

		private float m_time;

		private int m_targetType;

		private int m_targetValue;

		private bool m_nameIn;

		private static readonly string ANIM_TRIGGER_NAME_IN = "NameIn";

		/// <summary>
		/// Call this before the object is enabled, because OnEnable reads these target fields to
		/// choose and fill the name.
		/// </summary>
		public void Init(int target_type, int target_value)
		{
			this.m_deltaTime = Time.deltaTime;
			this.m_time = 0f;
			this.m_targetType = target_type;
			this.m_targetValue = target_value;
			this.m_nameIn = false;
		}

		public void Awake()
		{
			this.m_deltaTime = Time.deltaTime;
			this.m_time = 0f;
		}

		public void Start()
		{
			this.m_time = 0f;
		}

		private void Update()
		{
			this.m_deltaTime = Time.deltaTime;
			this.m_time += this.m_deltaTime;
			// m_nameIn latches, so the trigger fires once per enable; until then the name object
			// is forced hidden every frame.
			if (this.m_time >= this.eNameTiming && !this.m_nameIn)
			{
				if (this.eNameObject != null)
				{
					this.eNameObject.SetActive(true);
				}
				if (this.eNameAnimator != null)
				{
					this.eNameAnimator.gameObject.SetActive(true);
					this.eNameAnimator.SetTrigger(AcquisitionItem.ANIM_TRIGGER_NAME_IN);
				}
				this.m_nameIn = true;
			}
			else if (!this.m_nameIn && this.eNameObject != null)
			{
				this.eNameObject.SetActive(false);
			}
		}

		private void OnApplicationQuit()
		{
			UnityEngine.Object.Destroy(this);
		}

		private void OnEnable()
		{
			this.m_deltaTime = Time.deltaTime;
			this.m_time = 0f;
			this.m_nameIn = false;
			if (this.m_targetType == ScoutScene.TargetTypeItem)
			{
				ItemData itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(this.m_targetValue);
				if (itemData != null && this.eTextName != null)
				{
					this.eTextName.text = string.Format(TextDataManager.Change("MSG_GACHADETAIL_T_45"), new object[]
					{
						itemData.name
					});
				}
			}
			if (this.eNameObject != null)
			{
				this.eNameObject.SetActive(false);
			}
		}

		public override void SetActive(bool active)
		{
			base.SetActive(active);
			if (!active)
			{
				this.clear();
			}
		}

		/// <summary>
		/// A time at or past eNameTiming makes the next Update reveal the name at once.
		/// </summary>
		public void SetTime(float time)
		{
			this.m_time = time;
		}

		private void clear()
		{
			if (this.eTextName != null)
			{
				this.eTextName.text = string.Empty;
			}
		}
	}
}
