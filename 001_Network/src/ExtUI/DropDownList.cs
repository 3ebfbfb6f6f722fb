/*
 * Builds and lays out the rows of a ComboBox's drop-down list. Add creates one child GameObject
 * with an Item per string under the grid layout, then refresh sizes and places the visible list,
 * the scroll content and the scrollbar. m_units holds every row, while m_count holds only how many
 * rows are visible, so the list's height and the scrollable height are worked out separately.
 * Clicking an Item sends its index back to the ComboBox and hides this list. Reset destroys the
 * rows so that indexing starts again at 0.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ExtUI
{
	[RequireComponent( typeof( UnityEngine.UI.Image ) ), RequireComponent( typeof( UnityEngine.UI.ScrollRect ) ), RequireComponent( typeof( UnityEngine.UI.Mask ) )]
	public class DropDownList : MonoBehaviour
	{
		#region parameters

		public ComboBox _ComboBox = null;
		public UnityEngine.UI.ScrollRect _ScrollRect = null;
		public UnityEngine.UI.GridLayoutGroup _Layout = null;
		public UnityEngine.UI.Scrollbar _Scrollbar = null;
		public GameObject _SlidingArea = null;
		public UnityEngine.UI.Image _ScrollbarHandle = null;

		/// <summary>
		/// Stays null until the first Add, which creates it.
		/// </summary>
		List<GameObject> m_units = null;
		/// <summary>
		/// Number of visible rows: the entry count capped at _ComboBox._DropDownListMax, so 7
		/// entries with a max of 5 gives 5.
		/// </summary>
		int m_count = 0;

		#endregion parameters

		void Awake()
		{
		}

		void Start()
		{
		}

		void Update()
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

		public void Reset()
		{
			// Reset does nothing if Add was never called, because m_units is still null.
			if( m_units != null )
			{
				for( int i = 0; i < m_units.Count; i++ )
				{
					if( m_units[i] )
					{
						Destroy( m_units[i] );
					}
				}

				// A new list replaces the old one, so the next Add hands out index 0 again.
				m_units = new List<GameObject>();
				m_count = 0;
			}
		}

		/// <summary>
		/// Returns the new row's position in m_units, or -1 when text, _ComboBox or _Layout is
		/// null.
		/// </summary>
		public int Add( string text )
		{
			int ret = -1;

			if( text != null && _ComboBox != null && _Layout != null )
			{
				GameObject unit = new GameObject( text );

				if( m_units == null )
				{
					m_units = new List<GameObject>();
				}

				if( m_units != null && unit != null )
				{
					unit.transform.SetParent( _Layout.transform );

					// The index is read before the row is appended, so the first row gets 0, the
					// second 1, and so on.
					ret = m_units.Count;

					Item item = unit.AddComponent<ExtUI.Item>();
					if( item != null )
					{
						item.Init( _ComboBox, this, ret, text );
						item.SetIndex( ret );
						item.SetText( text );
					}

					RectTransform rect = unit.GetComponent<RectTransform>();
					if( rect != null )
					{
						// Zeroing local z and resetting the scale keep the row flat and at unit
						// size after it is reparented under the layout.
						rect.localPosition = new Vector3( rect.localPosition.x, rect.localPosition.y, 0.0f );
						rect.localScale = Vector3.one;
					}

					m_units.Add( unit );

					m_count = m_units.Count;
					// Caps the visible rows. The list still grows, and refresh makes the extra
					// rows reachable by scrolling.
					if( m_count > _ComboBox._DropDownListMax )
					{
						m_count = _ComboBox._DropDownListMax;
					}

					refresh();
				}
			}

			return ret;
		}

		public int Count()
		{
			if( m_units != null )
			{
				return m_units.Count;
			}
			return 0;
		}

		public string GetText( int index )
		{
			// Returns an empty string when no rows exist or the index is at or past the end.
			if( m_units != null && index < m_units.Count && m_units[index] != null )
			{
				return m_units[index].GetComponent<Item>().GetText();
			}
			return string.Empty;
		}

		void update()
		{
		}

		/// <summary>
		/// Called after every Add. It works in three stages: the list's own rect, then the layout
		/// content, then the scrollbar. Each stage reuses the same scrollrect variable.
		/// </summary>
		void refresh()
		{
			RectTransform scrollrect = null;
			Transform scrollTransform = null;

			#region root
			float unit_h2 = 0.0f;
			scrollrect = gameObject.GetComponent<RectTransform>();
			scrollTransform = this.transform;
			if( scrollrect != null && scrollTransform != null )
			{
				// Visible height is the cell height times the visible rows, so cells 30 high with
				// 5 rows give 150.
				unit_h2 = _Layout.cellSize.y * m_count;

				scrollrect.sizeDelta = new Vector2( _Layout.cellSize.x, unit_h2 );

				// Places the list under the ComboBox. With a visible height of 150, a ComboBox 30
				// high and a spacing y of 5, py = -((150 + 30) / 2 + 5) = -95.
				float py = -( ( unit_h2 + _ComboBox._ComboBoxSize.y ) / 2.0f + _ComboBox._Spacing.y );
				scrollTransform.localPosition = new Vector3( 0.0f, py, 0.0f );
			}
			#endregion root

			#region scrollRect.content
			if( _Layout != null )
			{
				scrollrect = _Layout.gameObject.GetComponent<RectTransform>();
				scrollTransform = _Layout.transform;
				if( scrollrect != null && scrollTransform != null )
				{
					// The content height counts every row, not just the visible ones, so the
					// ScrollRect has room to scroll.
					float unit_hAll = _Layout.cellSize.y * m_units.Count;

					scrollrect.sizeDelta = new Vector2( _Layout.cellSize.x, unit_hAll );

					float py;
					if( _ComboBox != null && m_units.Count > _ComboBox._DropDownListMax )
					{
						// Shifts the content when rows overflow. With 8 rows, a max of 5 and a
						// ComboBox 30 high, py = -(3 * 15) = -45.
						py = -( ( m_units.Count - _ComboBox._DropDownListMax ) * ( _ComboBox._ComboBoxSize.y / 2.0f ) );
					}
					else
					{
						py = 0.0f;
					}
					scrollTransform.localPosition = new Vector3( 0.0f, py, 0.0f );

					#region Scrollbar
					if( _Scrollbar != null )
					{
						scrollrect = _Scrollbar.gameObject.GetComponent<RectTransform>();

						float scrollbar_w = 0.0f;
						if( scrollrect != null )
						{
							// The scrollbar is made as tall as the visible list, not as tall as
							// the full content.
							scrollrect.sizeDelta = new Vector2( scrollrect.sizeDelta.x, unit_h2 );

							scrollbar_w = scrollrect.sizeDelta.x;
							// Pushes the scrollbar to the right edge: a ComboBox 200 wide and a
							// scrollbar 20 wide give x = 90.
							float px = ( _ComboBox._ComboBoxSize.x - scrollbar_w ) / 2.0f;
							_Scrollbar.transform.localPosition = new Vector3( px, 0.0f, 0.0f );
							// The scrollbar shows only when there are more rows than fit.
							_Scrollbar.gameObject.SetActive( _ComboBox != null && m_units.Count > _ComboBox._DropDownListMax );

							if( _SlidingArea != null )
							{
								scrollrect = _SlidingArea.GetComponent<RectTransform>();
								if( scrollrect != null )
								{
									// Handle width is (scrollbar width + sliding-area sizeDelta.x)
									// / 2. With a width of 20 and a sizeDelta.x of -10, that is 5.
									scrollbar_w = ( scrollbar_w - ( -scrollrect.sizeDelta.x ) ) / 2.0f;
								}
							}

							if( _ScrollbarHandle != null )
							{
								scrollrect = _ScrollbarHandle.gameObject.GetComponent<RectTransform>();
								if( scrollrect != null )
								{
									scrollrect.sizeDelta = new Vector2( scrollbar_w, scrollrect.sizeDelta.y );
								}

								Vector3 pos = _ScrollbarHandle.transform.localPosition;
								// Only x is reset; the handle's y and z are kept.
								_ScrollbarHandle.transform.localPosition = new Vector3( 0.0f, pos.y, pos.z );
							}
						}
					}
					#endregion Scrollbar
				}
			}
			#endregion scrollRect.content
		}

		public void OnValueChanged( Vector2 vec2 )
		{
		}
	}
}
