/*
 * Acts as one clickable row of the drop-down list. Awake hooks the required Button's click to
 * OnClickItem. Init must then supply the ComboBox and DropDownList, and it creates a child Text
 * that copies the layout and style of the ComboBox label. A click passes the stored index to
 * ComboBox.ApplySelectItem and then hides the list.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ExtUI
{
	[ RequireComponent( typeof( UnityEngine.UI.Image ) ), RequireComponent( typeof( UnityEngine.UI.Button ) ) ]
	public class Item : MonoBehaviour
	{
		#region parameters

		public ComboBox _ComboBox = null;
		public DropDownList _DropDownList = null;

		UnityEngine.UI.Text m_text = null;
		GameObject m_text_obj = null;

		UnityEngine.UI.Button m_button = null;

		/// <summary>
		/// Stays -1 until Init or SetIndex sets it; it is not serialized.
		/// </summary>
		[System.NonSerialized]
		int m_index = -1;

		#endregion parameters

		void Awake()
		{
			m_button = GetComponent<UnityEngine.UI.Button>();
			if( m_button != null )
			{
				m_button.onClick.AddListener( OnClickItem );
			}
		}

		void Start()
		{
		}

		void LateUpdate()
		{
		}

		void OnApplicationQuit()
		{
			Destroy( this );
		}

		void OnEnable()
		{
		}

		void OnValidate()
		{
		}

		/// <summary>
		/// A null argument keeps the reference that was already assigned. If either reference is
		/// still missing, no Text is added, m_text stays null, and GetText and GetName return an
		/// empty string.
		/// </summary>
		public void Init( ComboBox combo, DropDownList drop, int index = -1, string text = null )
		{
			if( combo != null )
			{
				_ComboBox = combo;
			}

			if( drop != null )
			{
				_DropDownList = drop;
			}

			m_text_obj = new GameObject( "Text" );
			if( m_text_obj != null && _ComboBox != null && _DropDownList != null )
			{
				//アイテムのテキストを作成
				m_text = m_text_obj.AddComponent<Text>();
				if( m_text != null )
				{
					m_text.transform.SetParent( this.transform );

					RectTransform my_rect = m_text.GetComponent<RectTransform>();
					// Reads _ComboBox._Text, so the ComboBox needs its label assigned before rows
					// are added.
					RectTransform rect = _ComboBox._Text.GetComponent<RectTransform>();

					my_rect.anchorMin = rect.anchorMin;
					my_rect.anchorMax = rect.anchorMax;
					my_rect.pivot = rect.pivot;

					// 表示場所はComboBoxに合わせる
					my_rect.localPosition = rect.localPosition;
					my_rect.sizeDelta = rect.sizeDelta;
					my_rect.localScale = rect.localScale;

					//表示テキストの書式はComboBoxに合わせる
					m_text.font = _ComboBox._Text.font;
					m_text.color = _ComboBox._Text.color;
					m_text.fontStyle = _ComboBox._Text.fontStyle;
					m_text.fontSize = _ComboBox._Text.fontSize;
					m_text.material = _ComboBox._Text.material;

					// The placeholder "Item" stays when text is null.
					m_text.text = "Item";

					//アイテムのIndex登録
					m_index = index;
					if( text != null )
					{
						m_text.text = text;
					}
				}
			}
		}

		public void OnClickItem()
		{
			if( _ComboBox != null )
			{
				// Applies the selection first and hides the list afterwards.
				_ComboBox.ApplySelectItem( m_index );
			}

			if( _DropDownList != null )
			{
				_DropDownList.gameObject.SetActive( false );
			}
		}

		public void SetIndex( int index )
		{
			m_index = index;
		}

		public int GetIndex()
		{
			return m_index;
		}

		public void SetText( string text )
		{
			if( m_text != null )
			{
				m_text.text = text;
			}
		}

		public string GetText()
		{
			if( m_text != null )
			{
				return m_text.text;
			}
			return string.Empty;
		}

		/// <summary>
		/// Returns the same text as GetText.
		/// </summary>
		public string GetName()
		{
			if( m_text != null )
			{
				return m_text.text;
			}
			return string.Empty;
		}

		void update()
		{
		}
	}
}
