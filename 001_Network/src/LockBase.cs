/*
 * Greys out a UI subtree while locked. On Awake it records every Image, RawImage and Text below
 * this object, inactive ones included, together with each one's current color, skipping this
 * object itself and any GameObject listed in eExclusionObjectList. Setting mLocked to a new value
 * calls Locked, which paints every recorded child with eLockedColor or gives each child its
 * recorded color back. Subclasses override Init to capture their own component before calling
 * base.Init, and override Locked to change that component before calling base.Locked. OnDestroy
 * unlocks first, so the children get their recorded colors back.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class LockBase : MonoBehaviour
{
	#region Member
	protected bool m_locked;
	protected Color m_baseColor;
	/// <summary>
	/// Holds one entry per matching component, so a GameObject with both an Image and a Text
	/// appears twice. It is null when the scan found nothing.
	/// </summary>
	protected List<LockObject> m_children;


	public List<GameObject>  eExclusionObjectList;
	/// <summary>
	/// Default lock tint is an opaque mid grey.
	/// </summary>
	public Color			 eLockedColor = new Color(0.49019608f, 0.49019608f, 0.49019608f, 1.0f);


	protected enum LockType
	{
		Invalid = -1,
		Image = 0,
		RawImage,
		Text,
		All,
	}

	/// <summary>
	/// Remembers one component's GameObject, its kind, and the color to restore on unlock.
	/// </summary>
	protected class LockObject
	{
		public GameObject obj;
		public Color baseColor;
		public LockType	type = LockType.Invalid;

		/// <summary>
		/// Returns false, and the caller drops the entry, when the object is null, the type is not
		/// Image, RawImage or Text, or the GameObject lacks that component.
		/// </summary>
		public bool Init(GameObject _obj, System.Type _type){
			if(_obj == null){
				return false;
			}
			obj = _obj;
			type = checkType(_type);
			if(type == LockType.Invalid ||
			   type == LockType.All)
			{
				return false;
			}

			return initBaseColor();
		}

		private LockType checkType(System.Type _type){
			if(_type.Equals(typeof(Image))){
				return LockType.Image;
			}
			if(_type.Equals(typeof(RawImage))){
				return LockType.RawImage;
			}
			if(_type.Equals(typeof(Text))){
				return LockType.Text;
			}
			return LockType.Invalid;
		}

		private bool initBaseColor(){
			switch(type){
			case LockType.Image:
				{
					Image img = obj.GetComponent<Image>();
					if(img == null){
						return false;
					}
					baseColor = img.color;
				}
				break;
			case LockType.RawImage:
				{
					RawImage img = obj.GetComponent<RawImage>();
					if(img == null){
						return false;
					}
					baseColor = img.color;
				}
				break;
			case LockType.Text:
				{
					Text txt = obj.GetComponent<Text>();
					if(txt == null){
						return false;
					}
					baseColor = txt.color;
				}
				break;
			default:
				return false;
			}
			return true;
		}

		/// <summary>
		/// Looks the component up again on every call and returns quietly if it is gone, so a
		/// removed component is simply skipped.
		/// </summary>
		public void SetColor(Color _color){
			switch(type){
			case LockType.Image:
				{
					Image img = obj.GetComponent<Image>();
					if(img == null){
						return;
					}
					img.color = _color;
				}
				break;
			case LockType.RawImage:
				{
					RawImage img = obj.GetComponent<RawImage>();
					if(img == null){
						return;
					}
					img.color = _color;
				}
				break;
			case LockType.Text:
				{
					Text txt = obj.GetComponent<Text>();
					if(txt == null){
						return;
					}
					txt.color = _color;
				}
				break;
			}
		}

		public void ResetColor(){
			SetColor(baseColor);
		}

		public void SetBaseColor(Color _color){
			baseColor = _color;
		}
	}
	#endregion


	#region LockProperty
	public bool mLocked {
		get {
			return m_locked;
		}
		set {
			// Only a real change calls Locked, so assigning the current value again repaints
			// nothing.
			if(value != m_locked){
				m_locked = value;
				Locked(m_locked);
			}
		}
	}
	#endregion


	#region Method
	#region  System
	void Awake(){
		Init();
	}

	protected virtual void OnDestroy(){
		if(mLocked){
			m_locked = false;
			Locked(m_locked);
		}
		m_children = null;
		eExclusionObjectList = null;
	}
	#endregion

	#region Init
	protected virtual void Init(){
		InitChildren();
	}

	protected void InitChildren(){
		if(m_children == null){
			m_children = new List<LockObject>();
		}

		// Scans each component type separately with inactive objects included.
		// GetComponentsInChildren also returns this object's own components, which isMyself
		// filters out.
		addChildren<Image>();
		addChildren<RawImage>();
		addChildren<Text>();

		// 一つも無ければリストを空に
		if(m_children != null && m_children.Count == 0){
			// Replacing an empty list with null lets LockedChildren and InitColorChildren skip all
			// work after a single null test.
			m_children.Clear();
			m_children = null;
		}
	}
		 
	private void addChildren<T> () where T : UnityEngine.Component
	{
		Component[] comArr = transform.GetComponentsInChildren(typeof(T), true);
		if(comArr != null){
			foreach(Component com in comArr){
				T _com = com as T;
				if(_com == null){
					continue;
				}

				// 自分か?
				if(isMyself(_com.gameObject)){
					continue;
				}
				// 除外オブジェクトか?
				if(isExclusionObject(_com.gameObject)){
					continue;
				}

				LockObject obj = new LockObject();
				if(obj.Init(_com.gameObject, typeof(T)) == false){
					continue;
				}

				m_children.Add(obj);
			}
		}
	}

	private bool isMyself(GameObject obj){
		if(gameObject == obj){
			return true;
		}
		return false;
	}

	/// <summary>
	/// Matches exact GameObjects only, so the descendants of an excluded object are still
	/// collected.
	/// </summary>
	protected bool isExclusionObject(GameObject obj){
		if(eExclusionObjectList != null){
			foreach(GameObject _obj in eExclusionObjectList){
				if(obj == _obj){
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// The exclusion list is read only while InitChildren scans, so an object added after that scan
	/// stays in m_children.
	/// </summary>
	protected void AddExclusionObject(GameObject obj){
		if(obj == null){
			return;
		}
		if(eExclusionObjectList == null){
			eExclusionObjectList = new List<GameObject>();
		}

		eExclusionObjectList.Add(obj);
	}
	#endregion

	#region LockColor
	protected virtual void Locked(bool _lock){
		LockedChildren(_lock);
	}

	protected void LockedChildren(bool _lock){
		if(m_children != null){
			if(_lock){
				foreach(LockObject obj in m_children){
					obj.SetColor(eLockedColor);
				}
			}
			else{
				foreach(LockObject obj in m_children){
					obj.ResetColor();
				}
			}
		}
	}

	public virtual void InitColor(Color _color){
		InitColorChildren(_color);
	}

	/// <summary>
	/// Makes the given color both the current and the restore color of every child, overriding any
	/// lock tint until Locked next runs.
	/// </summary>
	protected void InitColorChildren(Color _color){
		if(m_children == null){
			return;
		}

		foreach(LockObject obj in m_children){
			obj.SetBaseColor(_color);
			obj.SetColor(_color);
		}
	}
	#endregion
	#endregion
}
