/*
 * A drop-down selector: refresh sizes and places the pull-down button, the drop-down list, its
 * grid layout and its scrollbar from _ComboBoxSize and _DropDownListMax, and it runs again after
 * every setter and after inspector edits. Clicking the button toggles the list and stores this
 * instance's id in a static field. Every other box's LateUpdate then hides its list, so at most
 * one list stays open. Adding or resetting entries only raises a flag, which LateUpdate handles
 * once per frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;

namespace ExtUI {
	[RequireComponent(typeof(Button))]
	[RequireComponent(typeof(Image))]
	public class ComboBox : MonoBehaviour {
		// 各プレハフパスの定義
		private static readonly string _ComboBoxPrefabPath = "Common/ExtUI/ComboBox";

		// 参照
		public Text _Text;
		public Button _PullDownButton;
		public DropDownList _DropDownList;
		// 間隔幅
		public readonly Vector2 _Spacing = new Vector2(1, 1);
		// コンボボックスサイズ
		public Vector2 _ComboBoxSize = new Vector2(160, 30);
		// ドロップダウンリストの最大表示数
		public int _DropDownListMax = 5;

		// リクエスト状態
		private bool m_req_update;
		/// <summary>
		/// -1 means nothing is selected; SetSelectIndex and ApplySelectItem store the index exactly
		/// as given.
		/// </summary>
		int m_selected = -1;	//未選択にしておく

		//-------------------------
		// Start
		//-------------------------
		private void Awake () {
			// The list and its scrollbar start hidden, so every box opens closed.
			if (_DropDownList) {
				if (_DropDownList._Scrollbar != null) {
					_DropDownList._Scrollbar.gameObject.SetActive(false);
				}
				_DropDownList.gameObject.SetActive(false);
			}

			m_req_update = false;
		}

		private void Start() {
			update();
		}

		//-------------------------
		// LateUpdate
		//-------------------------
		private static int m_instance_id = -1;
		private void LateUpdate() {
			// m_instance_id is shared by all combo boxes and holds the last one clicked; every
			// other box hides its list here, and while it is still -1 every box does.
			if(m_instance_id != GetInstanceID()) {
				_DropDownList.gameObject.SetActive(false);
			}
			// Requests from Add and Reset are handled here once per frame, after all Update calls.
			if (m_req_update) {
				update();
				m_req_update = false;
			}
		}

		//-------------------------
		// TearDown
		//-------------------------
		private void OnApplicationQuit () {
			Destroy(this);
		}

		private void OnEnable () {
		}

		private void OnValidate () {
			// Keeps the layout in step with inspector edits.
			refresh();
		}

		//-------------------------
		// OnClick
		//-------------------------
		public void OnClickPullDown () {

			bool active = (true);

			m_instance_id = GetInstanceID();

			if (_DropDownList != null) {
				// Comparing with true only negates activeSelf, so each click toggles the list; the
				// scrollbar shows only when entries exceed the visible maximum, e.g. 7 entries
				// with a maximum of 5.
				_DropDownList.gameObject.SetActive(!(_DropDownList.gameObject.activeSelf == active));
				if (_DropDownList._Scrollbar != null) {
					_DropDownList._Scrollbar.gameObject.SetActive(_DropDownList.Count() > _DropDownListMax);
				}
			}
		}

		//!
		// 共通UIコントローラー更新関数
		//!
		private void update()
		{
		}

		//-------------------------
		// Private Method
		//-------------------------
		private void refresh () {
			RectTransform rect;

			// ------------
			// 自身のサイズ設定
			rect = gameObject.GetComponent<RectTransform>();
			rect.sizeDelta = _ComboBoxSize;

			float pos;
			float pos_y;
			float scroll_list_y = 0;

			// ------------
			// プルダウンボタンのサイズ設定
			if (_PullDownButton) {
				rect = _PullDownButton.GetComponent<RectTransform>();
				if (rect != null) {
					rect.anchorMin = new Vector2(0.5f, 0.5f);
					rect.anchorMax = new Vector2(0.5f, 0.5f);
					rect.pivot	= new Vector2(0.5f, 0.5f);
					pos_y = _ComboBoxSize.y;
					rect.sizeDelta = new Vector2(pos_y, _ComboBoxSize.y);

					// The button is a square of the box height placed at the right end: (160 - 30)
					// / 2 = 65, so its right edge meets the box's right edge at 80.
					pos = (_ComboBoxSize.x - pos_y) / 2;
					_PullDownButton.transform.localPosition = new Vector3(pos, 0, 0);
				}
			}

			// ------------
			// ドロップ選択肢のサイズ設定
			if (_DropDownList) {
				rect = _DropDownList.GetComponent<RectTransform>();
				if (rect != null) {
					rect.anchorMin = new Vector2(0.5f, 1.0f);
					rect.anchorMax = new Vector2(0.5f, 1.0f);
					rect.pivot	= new Vector2(0.5f, 0.5f);
					int disp_count;
					// The visible rows are the smaller of the maximum and the entry count; with 7
					// entries and a maximum of 5, the list is 150 high.
					disp_count = (_DropDownListMax < _DropDownList.Count()) ? _DropDownListMax : _DropDownList.Count();
					pos_y = (_ComboBoxSize.y * disp_count);
					scroll_list_y = pos_y;
					rect.sizeDelta = new Vector2(_ComboBoxSize.x, pos_y);

					// Centres the list below the box: -((30 + 150) / 2) - 1 = -91, which leaves
					// _Spacing.y between them.
					pos_y = -((_ComboBoxSize.y + rect.sizeDelta.y) / 2) - _Spacing.y;
					_DropDownList.transform.localPosition = new Vector3(0, pos_y, 0);
				}

				GridLayoutGroup Layout;
				Layout = _DropDownList._Layout;
				if (Layout != null) {
					Layout.cellSize = _ComboBoxSize;

					rect = Layout.GetComponent<RectTransform>();
					if (rect != null) {
						rect.anchorMin = new Vector2(0.5f, 1.0f);
						rect.anchorMax = new Vector2(0.5f, 1.0f);
						rect.pivot	= new Vector2(0.5f, 0.5f);
						pos_y = (_ComboBoxSize.y * _DropDownList.Count());
						rect.sizeDelta = new Vector2(_ComboBoxSize.x, pos_y);

						// When all rows are taller than the visible height, the layout moves down
						// by half the excess so its top meets the list's top: 7 rows give 210, so
						// it moves by -30.
						pos_y = (scroll_list_y < rect.sizeDelta.y) ? -((rect.sizeDelta.y - scroll_list_y) / 2) : 0;
						Layout.transform.localPosition = new Vector3(0, pos_y, 0);
					}
				}

				Scrollbar scrollbar;
				scrollbar = _DropDownList._Scrollbar;
				if (scrollbar != null) {
					rect = scrollbar.GetComponent<RectTransform>();
					pos = 0;
					if (rect != null) {
						rect.anchorMin = new Vector2(0.5f, 0.5f);
						rect.anchorMax = new Vector2(0.5f, 0.5f);
						rect.pivot	= new Vector2(0.5f, 0.5f);
						pos_y = _ComboBoxSize.y;
						// The scrollbar is one box height wide and as tall as the visible list,
						// and it sits on the right edge at x 65.
						rect.sizeDelta = new Vector2(pos_y, scroll_list_y);

						pos = rect.sizeDelta.x;

						pos_y = (_ComboBoxSize.x - pos_y) / 2 ;
						scrollbar.transform.localPosition = new Vector3(pos_y, 0, 0);

						if (_DropDownList._SlidingArea != null) {
							rect = _DropDownList._SlidingArea.GetComponent<RectTransform>();
							if (rect != null) {
								// The handle's width is the scrollbar width, or the mean of that
								// width and the sliding area's sizeDelta.x when a sliding area
								// exists.
								pos = (pos - (-rect.sizeDelta.x)) / 2;
							}
						}

						Image handle = _DropDownList._ScrollbarHandle;
						if (handle != null) {
							rect = handle.gameObject.GetComponent<RectTransform>();
							if (rect != null) {
								rect.anchorMin = new Vector2(0.0f, 0.0f);
								rect.anchorMax = new Vector2(1.0f, 1.0f);
								rect.pivot	= new Vector2(0.5f, 0.5f);
								rect.sizeDelta = new Vector2(pos, rect.sizeDelta.y);
							}

							Vector3 vec;
							vec = handle.transform.localPosition;
							handle.transform.localPosition = new Vector3(0, vec.y, vec.z);
						}
					}
				}
			}
		}

		//-------------------------
		// Public Method
		//-------------------------
		public void SetPosition (Vector3 pos) {
			transform.localPosition = pos;

			refresh();
		}

		public void SetSize (Vector2 size) {
			_ComboBoxSize = size;
			refresh();
		}

		public void SetMax (int max) {
			_DropDownListMax = max;
			refresh();		
		}

		public void SetTextFontSize (int fontSize) {
			if (_Text) {
				_Text.fontSize = fontSize;
			}
			refresh();
		}

		public void SetText (string text) {
			if (_Text) {
				_Text.text = text != null ? text : string.Empty;
			}
			refresh();
		}

		public string GetText () {
			if (_Text) {
				return _Text.text;
			}
			return null;
		}

		public string GetText (int index) {
			if (_DropDownList) {
				return _DropDownList.GetText(index);
			}
			return null;
		}
		
		public void SetSelectIndex (int select) {
			m_selected = select;
			// Copies the entry's text into the label through SetText, which also runs refresh
			// again.
			SetText(GetText(select));
		}
		public int GetSelectIndex () {
			return m_selected;
		}

		// -------------------
		// コンボボックスリセット
		public void Reset()
		{
			// 選択肢に対する処理を行う
			if (_DropDownList != null)
			{
				_DropDownList.Reset();

				m_req_update = true;
			}
		}
		// -------------------
		// 名前追加関数
		public int Add(string text)
		{
			var index = -1;

			// 選択肢に対する処理を行う
			if (_DropDownList != null)
			{
				// Returns the list's index for the new entry, or -1 when there is no list.
				index = _DropDownList.Add(text);

				m_req_update = true;
			}

			return index;
		}
		// 名前配列追加関数
		public void Add(string[] text)
		{
			// 選択肢に対する処理を行う
			if (_DropDownList != null && text != null)
			{
				for (int ii = 0; ii < text.Length; ii++)
				{
					_DropDownList.Add(text[ii]);

					m_req_update = true;
				}
			}
		}
		// 名前リスト追加関数
		public void Add(List<string> text)
		{
			// 選択肢に対する処理を行う
			if (_DropDownList != null && text != null)
			{
				for (int ii = 0; ii < text.Count; ii++)
				{
					_DropDownList.Add(text[ii]);

					m_req_update = true;
				}
			}
		}
		// -------------------
		// 選択肢の項目情報適用関数
		public void ApplySelectItem(int index)
		{
			// 選択肢に対する処理を行う
			if (_DropDownList != null && _Text != null)
			{
				m_selected = index;
				// Unlike SetSelectIndex, this sets the label directly without calling refresh, and
				// it does nothing unless both the list and the label exist.
				_Text.text = _DropDownList.GetText(index);
			}
		}

		//-------------------------
		// Static Method
		//-------------------------
		public static GameObject GetPrefab (string text = null) {
			// Loads the prefab from Resources and returns a new instance, named after text when
			// text is given.
			GameObject o = Instantiate(Resources.Load(_ComboBoxPrefabPath)) as GameObject;
		
			if (text != null) {
				o.name = text;
			}
			return o;
		}
	}
}
