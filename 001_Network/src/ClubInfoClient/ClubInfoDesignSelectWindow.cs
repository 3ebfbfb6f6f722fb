/*
 * A Unity window for choosing an emblem, a secretary (assistant) or one piece of the field-player
 * or goalkeeper uniform from a horizontally scrolling row of owned items. Init builds one panel
 * per ItemStack through Add, finds the index of the equipped item and positions the row around it.
 * Select takes a panel index and updates either the preview image or private copies of the uniform
 * sets, flagging the 3D footballer for reload. Update shows or hides the scroll arrows, reloads
 * the footballer across frames and turns the avatar on flick. ClickOK writes the choice into the
 * shared UserData, refreshes uniforms and sends a save request. A successful response hides the
 * window, which destroys the panels.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DataBase;
using ClubInfoClient;



namespace ClubInfoClient
{
	public class ClubInfoDesignSelectWindow : MonoBehaviour
	{
		/// <summary>
		/// Degrees of yaw per unit of horizontal flick delta, with the sign reversed. At 0.2, a
		/// 50-unit drag to the right turns the avatar by -10 degrees.
		/// </summary>
		public float eFlickMagnification = 2.0f / 10.0f;
		public RawImage eItemImage = null;
		public RawImage ePlayerImage = null;
		public RawImage eSecretaryImage = null;
		public Image eWindowArea = null;
		public Button eBtnOk = null;
		public Button eBtnReset = null;
		public Image eArrowL = null;
		public Image eArrowR = null;
		public ScrollRect eScrollRect = null;
		public GridLayoutGroup eLayout = null;
		public GameObject eItemObject = null;
		public GameObject eBgBlack = null;
		public Footballer ePreviewFootballer = null;

		public Flick eFlick = null;
		public RectTransform eRectPreviewAvater = null;
		public RectTransform eRectPreviewArea = null;

		public Text eTitleText = null;
		public Text eInfoText = null;
		public Text ePreviewText = null;
		public Text eBtnOkText = null;
		public Text eBtnResetText = null;

		// table for select info text msg id.
		static readonly string[] INFO_MSG_ID_TABLE = new string[]
		{
			// ClubInfoDesignSelectWindow.Mode.EMBLEM
			"MSG_CLUBINFO_T_EMBLEMSELECT",

			// ClubInfoDesignSelectWindow.Mode.SECRETARY
			"MSG_CLUBINFO_T_SECRETARYSELECT",

			// ClubInfoDesignSelectWindow.Mode.FP_UNIFORM_SHIRT
			"MSG_CLUBINFO_T_UNIFORMSELECT",

			// ClubInfoDesignSelectWindow.Mode.FP_UNIFORM_PANTS
			"MSG_CLUBINFO_T_UNIFORMSELECT",

			// ClubInfoDesignSelectWindow.Mode.FP_UNIFORM_SOCKS
			"MSG_CLUBINFO_T_UNIFORMSELECT",

			// ClubInfoDesignSelectWindow.Mode.GK_UNIFORM_SHIRT
			"MSG_CLUBINFO_T_UNIFORMSELECT",

			// ClubInfoDesignSelectWindow.Mode.GK_UNIFORM_PANTS
			"MSG_CLUBINFO_T_UNIFORMSELECT",

			// ClubInfoDesignSelectWindow.Mode.GK_UNIFORM_SOCKS
			"MSG_CLUBINFO_T_UNIFORMSELECT",
			};

		/// <summary>
		/// Init uses (int)mode to index INFO_MSG_ID_TABLE, so EMBLEM through GK_UNIFORM_SOCKS must
		/// keep the same order as that table. INVALID and NUM fall outside it.
		/// </summary>
		public enum Mode
		{
			INVALID = -1,
			EMBLEM = 0,
			SECRETARY,

			FP_UNIFORM_SHIRT,
			FP_UNIFORM_PANTS,
			FP_UNIFORM_SOCKS,
			GK_UNIFORM_SHIRT,
			GK_UNIFORM_PANTS,
			GK_UNIFORM_SOCKS,

			// num
			NUM,
		};
		private Mode m_mode = Mode.INVALID;

		/// <summary>
		/// Panel index i matches m_itemStack index i because Add numbers each panel by the list
		/// count. The list stays null until the first Add and is set back to null when the window
		/// is hidden.
		/// </summary>
		private List<ClubInfoDesignSelectPanel> m_free_item = null;

		/// <summary>
		/// Index highlighted but not yet saved. ClickOK commits it; -1 means nothing is
		/// highlighted.
		/// </summary>
		private int m_selecting = -1;
		/// <summary>
		/// Index that was equipped when Init ran. ClickRESET returns the highlight to it.
		/// </summary>
		private int m_selected = -1;
		private int m_initId = -1;
        /// <summary>
        /// Assistant item id captured in OnEnable. On hide it is compared with UserData to see
        /// whether the secretary changed while the window was open.
        /// </summary>
        private int m_assistant_item_id = -1;
		private RectTransform m_rect_scrollrect = null;
		private RectTransform m_rect_layout = null;

		private List<ItemStack> m_itemStack = null;

		/// <summary>
		/// Copies of the user's uniform sets that Select edits, so the preview shows an unsaved
		/// choice without touching UserData.
		/// </summary>
		private FieldUniformItems m_previewFieldUniform = null;
		private KeeperUniformItems m_previewKeeperUniform = null;
		/// <summary>
		/// Raised by Select in uniform modes and consumed by Update to reload the footballer.
		/// ClickOK also reads it.
		/// </summary>
		private bool m_reset_preview = false;

		/// <summary>
		/// Only Awake sets this back to false; ClickOK sets it to true.
		/// </summary>
		public bool m_IsUniformChange { get; private set; }


		/***********************************************************************
		* Common Setter.
		***********************************************************************/
		static void setText(Text text_component, string msg_id)
		{
			// Null components are skipped; the message id is resolved through TextDataManager.
			if (text_component != null) {
				text_component.text = TextDataManager.Change (msg_id);
			}
		}

		static void setActive(Component component, bool value)
		{
			if (component != null) {
				component.gameObject.SetActive (value);
			}
		}


		/***********************************************************************
		* unity event.
		***********************************************************************/
		void Awake()
		{
			this.m_IsUniformChange = false;
		}

		void OnEnable()
		{
			// Texts are localised again on every enable, and the assistant id is snapshotted for
			// the comparison made in SetActive(false).
			this.localize ();

			// reset selected item.
			UserData user_data = GameStateManager.mUserData.mValue;
			if (user_data != null) {
				this.m_assistant_item_id = user_data.assistant_item_id;
			}
		}

		protected virtual void OnDestroy()
		{
			if (this.eSecretaryImage != null)
			{
				this.eSecretaryImage.texture = null;
			}
		}

		public void SetActive(bool active)
		{
			base.gameObject.SetActive (active);

			// Panel objects are destroyed only on this path, so the next Init starts with an empty
			// layout. Init itself only drops the list reference.
			if (active == false) { // hide.
				// free instance.
				if (this.m_free_item != null) {
					for (int i = 0; i < this.m_free_item.Count; ++i) {
						GameObject.Destroy (this.m_free_item [i].gameObject);
					}
					this.m_free_item = null;
				}

				UserData user_data = GameStateManager.mUserData.mValue;
				// The id differs when ClickOK saved a new secretary. In that case the top screen's
				// secretary image and messages, found by hierarchy path, are rebuilt.
				if ((user_data != null) && (this.m_assistant_item_id != user_data.assistant_item_id)) {
						GameObject assistant_prefab_image = GameObject.Find("Top/TopMain/Canvas/Secretary/Secretary_00");
						if (assistant_prefab_image != null) {
							AssistantImage assistant_image = assistant_prefab_image.GetComponent<AssistantImage>();
							if (assistant_image != null) {
								assistant_image.SetImage();
							}
						}
						GameObject pSecretaryObj = GameObject.Find("Top/TopMain/Canvas/Secretary");
						if (pSecretaryObj != null){
							SecretaryManager pSecretaryManager = pSecretaryObj.GetComponent<SecretaryManager>();
							if (pSecretaryManager != null){
								pSecretaryManager.InitMessage();
							}
						}
				}

				if (this.eBgBlack != null) {
					this.eBgBlack.SetActive (false);
				}
			}
		}


		void Update()
		{
			// scroll position.
			if ((this.m_rect_scrollrect != null
				&& this.m_rect_layout != null)) {

				// arrow (L).
				if (this.m_rect_layout.localPosition.x + this.m_rect_scrollrect.sizeDelta.x / 2 < 0.0f) {
					ClubInfoDesignSelectWindow.setActive (this.eArrowL, true);
				} else {
					ClubInfoDesignSelectWindow.setActive (this.eArrowL, false);
				}

				// arrow (R).
				if (this.m_rect_scrollrect.sizeDelta.x / 2 - this.m_rect_layout.sizeDelta.x < this.m_rect_layout.localPosition.x) {
					ClubInfoDesignSelectWindow.setActive (this.eArrowR, true);
				} else {
					ClubInfoDesignSelectWindow.setActive (this.eArrowR, false);
				}
			}

			// player footballer.

			// set display after the loading was completed.
			if (null != this.ePreviewFootballer) {
				// The reload spans frames. An inactive footballer is activated. An active one with
				// a pending reset is re-initialised with the preview uniforms and deactivated,
				// then the next frame activates it again.
				if (this.ePreviewFootballer.gameObject.activeSelf == false) {
					ClubInfoDesignSelectWindow.setActive (this.ePreviewFootballer, true);
				} else {
					if (m_reset_preview) {
						this.ePreviewFootballer.Init (this.m_previewFieldUniform, this.m_previewKeeperUniform, this.getPreviewPlayerId(), this.isPreviewFieldPlayer());
						ClubInfoDesignSelectWindow.setActive (this.ePreviewFootballer, false);

						this.m_reset_preview = false;
					}
				}
			}


			// preview operation.
			if (this.eRectPreviewArea != null) {
				// eFlick is used without a null check whenever eRectPreviewArea is set.
				Vector3 canvas_size = this.eFlick.GetCanvasSize ();
				Vector3 canvas_position = this.eRectPreviewArea.localPosition;
				Rect canvas_rect = this.eRectPreviewArea.rect;
				// Turns the area's centre-based local rect into canvas coordinates with the origin
				// at the bottom left. On a 1280x720 canvas, an area at x=200 with rect x=-150 and
				// width 300 gives a box from 690 to 990.
				Rect pickup_box = new Rect (canvas_size.x / 2 + canvas_position.x + canvas_rect.x, canvas_size.y / 2 + canvas_position.y + canvas_rect.y, canvas_rect.width, canvas_rect.height);
				if ((this.eRectPreviewAvater != null)
					&& this.eFlick.IsTouching ()
					&& this.eFlick.IsPickupBox (pickup_box)
					&& this.eFlick.IsFlicking ()) {
					//y軸で回せばよい
					var delta = this.eFlick.GetDeltaPosition ();
					//delta*(値)で回転スピードを変えることができる
					delta.y = ((-delta.x) * this.eFlickMagnification) + this.eRectPreviewAvater.transform.localEulerAngles.y;
					delta.x = delta.z = 0.0f;
					this.eRectPreviewAvater.localRotation = Quaternion.Euler (delta);
				}
			}
		}


		/***********************************************************************
		* action event.
		***********************************************************************/
		public void ClickOK()
		{
			Sound.PlayDecideSE ();

			// Running Select again on the current index sets m_reset_preview for any uniform mode
			// with a valid index. So in those modes the next line sets m_IsUniformChange even if
			// the same item is kept.
			Select (this.m_selecting);
			if (m_IsUniformChange == false && m_reset_preview == true) {
				m_IsUniformChange = true;
			}

			// set selected item_id to user_data.
			this.setItemIdToUserData (this.m_mode, this.m_itemStack, this.m_selecting);
			UserData user_data = GameStateManager.mUserData.mValue;

			//ロビー生いUI更新する
			GameStateManager.GetInstance().UpdateUserUniform(user_data);
			if (TeamManager.IsExistInstance)
				StartCoroutine(TeamManager.mInstance.UpdateTeamUniform());
			
			// Sends the whole profile with the new field. CallbackMessage handles the response.
			new Network.MessageSaveUser(
				CallbackMessage,
				user_data.club_name,
				user_data.short_club_name,
				user_data.emblem_item_id,
				user_data.hometown_id,
				user_data.nationality_id,
				user_data.club_phrase_id,
				user_data.nickname_id,
				null, // facebook_id
				user_data.game_status,
				user_data.field_uniform_items,
				user_data.keeper_uniform_items,
				user_data.assistant_item_id,
				null  // supporter_item_id
			).Send();
		}

		public void ClickRESET()
		{
			// Only moves the highlight back to the item equipped at Init. UserData is not written
			// and the window stays open.
			Sound.PlayDecideSE ();

			Select (this.m_selected);
		}


		/***********************************************************************
		* public functions.
		***********************************************************************/
		public void Init(Mode mode, List<ItemStack> list)
		{
			// Clearing these makes Update skip the arrow checks until the layout below has been
			// sized again.
			this.m_rect_scrollrect = null;
			this.m_rect_layout = null;

			this.m_itemStack = list;
			// Index of the equipped item within the list, or -1 if there is no list or no match.
			this.m_initId = (list != null)? getSelectId(mode, list) : -1;

			// text and button.
			ClubInfoDesignSelectWindow.setText (this.eInfoText, INFO_MSG_ID_TABLE [(int)mode]);
			ClubInfoDesignSelectWindow.setActive (this.eInfoText, true);
			ClubInfoDesignSelectWindow.setActive (this.ePreviewText, false);
			ClubInfoDesignSelectWindow.setActive (this.eItemImage, false);
			ClubInfoDesignSelectWindow.setActive (this.ePlayerImage, false);
			ClubInfoDesignSelectWindow.setActive (this.eSecretaryImage, false);
			ClubInfoDesignSelectWindow.setActive (this.eWindowArea, true);
			ClubInfoDesignSelectWindow.setActive (this.eBtnOk, true);
			ClubInfoDesignSelectWindow.setActive (this.eBtnReset, true);
			ClubInfoDesignSelectWindow.setActive (this.eArrowL, false);
			ClubInfoDesignSelectWindow.setActive (this.eArrowR, false);

			// call initialize function
			this.m_mode = mode;
			this.m_selecting = this.m_initId;
			this.m_selected = this.m_initId;

			this.m_free_item = null;
			if (this.m_itemStack != null) {
				for (int i = 0; i < this.m_itemStack.Count; ++i) {
					// A true flag marks the panel of the equipped item.
					this.Add (this.m_itemStack[i].item_id, ((this.m_initId == i) ? true : false));
				}

				if (this.m_initId != -1 && this.m_itemStack.Count > this.m_initId) {
					ItemData item_data = ItemDataManager.Get (this.m_itemStack [this.m_initId].item_id); 
					if (item_data != null) {
						if (item_data.category == ItemCategoryId.ASSISTANT) {
							if (this.eSecretaryImage != null) {
								var secretaryData = AssistantDataManager.GetFromItemId(item_data.id);
								if(secretaryData != null){
									if (secretaryData.assetbundle_no != 0){
										// Assistants with a non-zero asset bundle number take
										// their texture from the bundle. The rest are loaded from
										// the Resources folder under AssistantImage.RES_FOLDER.
										eSecretaryImage.texture = AssistantDataManager.GetTextureFromItemId(item_data.id);
									} else {
										this.eSecretaryImage.texture = Resources.Load(AssistantImage.RES_FOLDER + secretaryData.image) as Texture;
									}
								}
							}
						} else {
							if (this.eItemImage != null) {
								this.eItemImage.texture = item_data.LoadIcon();
								// The image is hidden when the icon fails to load.
								this.eItemImage.enabled = (this.eItemImage.texture != null)? true : false;
							}
						}
					}
				}
			}

			if ((this.eScrollRect != null && this.eLayout != null)) {
				int length = (this.m_free_item != null)	? this.m_free_item.Count : 0;
				this.m_rect_scrollrect = this.eScrollRect.gameObject.GetComponent<RectTransform> ();

				// Width is n cells plus (n-1) gaps. For example, 5 cells of width 100 with spacing
				// 10 give 540.
				float layout_length = (this.eLayout.cellSize.x * length);
				if (length > 1) {
					layout_length += (this.eLayout.spacing.x * (length - 1));
				}
				float layout_height = this.eLayout.cellSize.y;

				// Puts the centre of the selected cell at the viewport centre, ignoring spacing.
				// The result is clamped so the left edge is not right of the viewport's left edge.
				// Max is applied last, so a row narrower than the viewport is right-aligned
				// instead. For viewport 600 and a 540-wide row, the clamp gives -240, putting the
				// right edge at 300.
				float init_position = -(this.eLayout.cellSize.x * this.m_selecting + this.eLayout.cellSize.x / 2);
				float length_min = -this.m_rect_scrollrect.sizeDelta.x / 2;
				float length_max = -layout_length - length_min;
				init_position = Mathf.Min (init_position, length_min);
				init_position = Mathf.Max (init_position, length_max);

				this.m_rect_layout = this.eLayout.gameObject.GetComponent<RectTransform> ();
				// Centre anchors with a left pivot make localPosition.x the left edge relative to
				// the viewport centre, which the arrow tests in Update depend on.
				this.m_rect_layout.anchorMin = new Vector2 (0.5f, 0.5f);
				this.m_rect_layout.anchorMax = new Vector2 (0.5f, 0.5f);
				this.m_rect_layout.pivot = new Vector2 (0.0f, 0.5f);
				this.m_rect_layout.localPosition = new Vector3 (init_position, this.m_rect_layout.localPosition.y, 0.0f);
				this.m_rect_layout.sizeDelta = new Vector2 (layout_length, layout_height);
			}

			// Uniform modes show the footballer, secretary mode shows the secretary image and
			// emblem mode shows the item image. Secretary mode also shows ePreviewText further
			// down.
			bool is_visible_preview = this.isVisiblePreview();
			if (is_visible_preview) {
				ClubInfoDesignSelectWindow.setActive (eItemImage, false);
				ClubInfoDesignSelectWindow.setActive (eSecretaryImage, false);
				ClubInfoDesignSelectWindow.setText (this.eTitleText, "MSG_CLUBINFO_T_UNIFORMSELECT_TITLE");
			} else if (this.m_mode == Mode.SECRETARY) {
				ClubInfoDesignSelectWindow.setActive (eItemImage, false);
				ClubInfoDesignSelectWindow.setActive (eSecretaryImage, true);
				ClubInfoDesignSelectWindow.setText (this.eTitleText, "MSG_CLUBINFO_T_SECRETARYSELECT_TITLE");
			} else {
				ClubInfoDesignSelectWindow.setActive (eItemImage, true);
				ClubInfoDesignSelectWindow.setActive (eSecretaryImage, false);
				ClubInfoDesignSelectWindow.setText (this.eTitleText, "MSG_CLUBINFO_T_EMBLEMSELECT_TITLE");
			}

			// preview footballer.
			this.m_previewFieldUniform = new FieldUniformItems();
			this.m_previewKeeperUniform = new KeeperUniformItems();
			UserData userData = GameStateManager.mUserData.mValue;
			if (userData != null) {
				this.m_previewFieldUniform.shirt_item_id  = userData.field_uniform_items.shirt_item_id;
				this.m_previewFieldUniform.pants_item_id  = userData.field_uniform_items.pants_item_id;
				this.m_previewFieldUniform.socks_item_id  = userData.field_uniform_items.socks_item_id;
				this.m_previewFieldUniform.shoes_item_id  = userData.field_uniform_items.shoes_item_id;
				this.m_previewFieldUniform.gloves_item_id = userData.field_uniform_items.gloves_item_id;
				this.m_previewKeeperUniform.shirt_item_id  = userData.keeper_uniform_items.shirt_item_id;
				this.m_previewKeeperUniform.pants_item_id  = userData.keeper_uniform_items.pants_item_id;
				this.m_previewKeeperUniform.socks_item_id  = userData.keeper_uniform_items.socks_item_id;
				this.m_previewKeeperUniform.shoes_item_id  = userData.keeper_uniform_items.shoes_item_id;
				this.m_previewKeeperUniform.gloves_item_id = userData.keeper_uniform_items.gloves_item_id;
			}
			if (this.ePreviewFootballer != null) {
				// The footballer is initialised hidden; Update activates it on the next frame.
				this.ePreviewFootballer.Init (this.m_previewFieldUniform, this.m_previewKeeperUniform, this.getPreviewPlayerId(), this.isPreviewFieldPlayer());
				ClubInfoDesignSelectWindow.setActive (this.ePreviewFootballer, false);
			}
			this.m_reset_preview = false;

			ClubInfoDesignSelectWindow.setActive (this.ePlayerImage, is_visible_preview);
			ClubInfoDesignSelectWindow.setActive (this.ePreviewText, is_visible_preview);
			if (this.m_mode == Mode.SECRETARY) {
				ClubInfoDesignSelectWindow.setActive (this.ePreviewText, true);
			}
			if (this.eRectPreviewAvater != null) {
				// The preview starts turned 180 degrees around Y.
				Vector3 init_rotation = new Vector3 (0.0f, 180.0f, 0.0f);
				this.eRectPreviewAvater.localRotation = Quaternion.Euler (init_rotation);
			}
		}

		public void Add(int item_id, bool selected = false)
		{
			if (this.m_free_item == null) {
				this.m_free_item = new List<ClubInfoDesignSelectPanel> ();
			}

			// The template is instantiated under eLayout. Scale and z are reset because SetParent
			// keeps the world transform.
			GameObject obj = GameObject.Instantiate (this.eItemObject) as GameObject;
			if (obj != null) {
				obj.transform.SetParent (this.eLayout.transform);
				RectTransform rt = obj.GetComponent<RectTransform> ();
				if (rt != null) {
					rt.localScale = Vector3.one;
					rt.localPosition = new Vector3 (rt.localPosition.x, rt.localPosition.y, 0.0f);
				}
				obj.gameObject.SetActive (true);

				ClubInfoDesignSelectPanel panel = obj.GetComponent<ClubInfoDesignSelectPanel> ();
				if (panel != null) {
					// Panel numbers are only consecutive if every instance carries a
					// ClubInfoDesignSelectPanel, since instances without one are not counted.
					panel.Init (this, this.m_free_item.Count, item_id, selected);

					this.m_free_item.Add (panel);
				}
			}
		}

		/// <summary>
		/// Does nothing, not even update m_selecting, when no panel exists. An id of -1 clears the
		/// highlight. Each panel receives both its highlighted flag and its equipped flag.
		/// </summary>
		public void Select(int id = -1)
		{
			if (this.m_free_item != null) {

				this.m_selecting = id;

				for (int i = 0; i < this.m_free_item.Count; ++i) {
					this.m_free_item [i].Select ((this.m_selecting == i) ? true : false, (this.m_selected == i) ? true : false);
				}

				if (this.m_itemStack != null && id != -1 && this.m_itemStack.Count > id) {
					int item_id = this.m_itemStack [id].item_id;

					ItemData item_data = ItemDataManager.Get (item_id);
					if (item_data != null) {
						if (item_data.category == ItemCategoryId.ASSISTANT) {
							var secretaryData = AssistantDataManager.GetFromItemId(item_data.id);
							if(secretaryData != null){
								if (secretaryData.assetbundle_no != 0){
									// Same texture source rule as in Init.
									eSecretaryImage.texture = AssistantDataManager.GetTextureFromItemId(item_data.id);
								} else {
									this.eSecretaryImage.texture = Resources.Load(AssistantImage.RES_FOLDER + secretaryData.image) as Texture;
								}
							}
						} else {
							if (this.eItemImage != null) {
								this.eItemImage.texture = item_data.LoadIcon ();
								this.eItemImage.enabled = (this.eItemImage.texture != null) ? true : false;
							}
						}
					}

					Mode mode = this.m_mode;
					// Only uniform modes write into the preview sets and request a reload; emblem
					// and secretary changes are shown through the images above.
					switch (mode) {
						case Mode.FP_UNIFORM_SHIRT:
							this.m_previewFieldUniform.shirt_item_id = item_id;
							this.m_reset_preview = true;
							break;

						case Mode.FP_UNIFORM_PANTS:
							this.m_previewFieldUniform.pants_item_id = item_id;
							this.m_reset_preview = true;
							break;
						
						case Mode.FP_UNIFORM_SOCKS:
							this.m_previewFieldUniform.socks_item_id = item_id;
							this.m_reset_preview = true;
							break;
						
						case Mode.GK_UNIFORM_SHIRT:
							this.m_previewKeeperUniform.shirt_item_id = item_id;
							this.m_reset_preview = true;
							break;
						
						case Mode.GK_UNIFORM_PANTS:
							this.m_previewKeeperUniform.pants_item_id = item_id;
							this.m_reset_preview = true;
							break;
						
						case Mode.GK_UNIFORM_SOCKS:
							this.m_previewKeeperUniform.socks_item_id = item_id;
							this.m_reset_preview = true;
							break;
					}
				}
			}
		}

		public int GetSelect()
		{
			// Pending index; GetSelected returns the index equipped at Init.
			return this.m_selecting;
		}

		public int GetSelected()
		{
			return this.m_selected;
		}


		/***********************************************************************
		* private functions.
		***********************************************************************/
		private void localize()
		{
			// The reset button is labelled with the cancel message.
			ClubInfoDesignSelectWindow.setText (this.ePreviewText, "MSG_COMMON_T_PREVIEW");
			ClubInfoDesignSelectWindow.setText (this.eBtnOkText, "MSG_COMMON_B_OK");
			ClubInfoDesignSelectWindow.setText (this.eBtnResetText, "MSG_COMMON_B_CANCEL");
		}

		private void setItemIdToUserData(Mode mode, List<ItemStack> list, int select)
		{
			UserData user_data = GameStateManager.mUserData.mValue;
			// Guards -1 and an empty list only, so select must also be below list.Count.
			if (user_data != null && list != null && list.Count > 0 && select != -1) {
				int item_id = list[select].item_id;

				switch (mode) {
				case Mode.EMBLEM:
					user_data.emblem_item_id = item_id;
					break;
				case Mode.SECRETARY:
					user_data.assistant_item_id = item_id;
					break;
					
				case Mode.FP_UNIFORM_SHIRT:
					user_data.field_uniform_items.shirt_item_id = item_id;	// shirt.
					break;

				case Mode.FP_UNIFORM_PANTS:
					user_data.field_uniform_items.pants_item_id = item_id;	// pants.
					break;

				case Mode.FP_UNIFORM_SOCKS:
					user_data.field_uniform_items.socks_item_id = item_id;	// socks.
					break;

				case Mode.GK_UNIFORM_SHIRT:
					user_data.keeper_uniform_items.shirt_item_id = item_id;	// shirt.
					break;

				case Mode.GK_UNIFORM_PANTS:
					user_data.keeper_uniform_items.pants_item_id = item_id;	// pants.
					break;

				case Mode.GK_UNIFORM_SOCKS:
					user_data.keeper_uniform_items.socks_item_id = item_id;	// socks.
					break;

				default :
					break;
				}
			}
		}

		/// <summary>
		/// Returns the first index whose item_id equals the equipped id for the mode. Duplicates
		/// resolve to the first match, and the result is -1 with no match, no user data or an
		/// unhandled mode.
		/// </summary>
		private int getSelectId(Mode mode, List<ItemStack> list)
		{
			int initId = -1;

			UserData userData = GameStateManager.mUserData.mValue;
			if (userData != null) {
				int count = list.Count;

				switch (mode) {
				case Mode.EMBLEM:
					for (int i = 0; i < count; ++i) {
						if (list [i].item_id == userData.emblem_item_id) {
							initId = i;
							break;
						}
					}
					break;

				case Mode.SECRETARY:
					for (int i = 0; i < count; ++i) {
						if (list [i].item_id == userData.assistant_item_id) {
							initId = i;
							break;
						}
					}
					break;

				case Mode.FP_UNIFORM_SHIRT:
					for (int i = 0; i < count; ++i) {
						if (list [i].item_id == userData.field_uniform_items.shirt_item_id) {
							initId = i;
							break;
						}
					}
					break;
					
				case Mode.FP_UNIFORM_PANTS:
					for (int i = 0; i < count; ++i) {
						if (list [i].item_id == userData.field_uniform_items.pants_item_id) {
							initId = i;
							break;
						}
					}
					break;
					
				case Mode.FP_UNIFORM_SOCKS:
					for (int i = 0; i < count; ++i) {
						if (list [i].item_id == userData.field_uniform_items.socks_item_id) {
							initId = i;
							break;
						}
					}
					break;

				case Mode.GK_UNIFORM_SHIRT:
					for (int i = 0; i < count; ++i) {
						if (list [i].item_id == userData.keeper_uniform_items.shirt_item_id) {
							initId = i;
							break;
						}
					}
					break;
					
				case Mode.GK_UNIFORM_PANTS:
					for (int i = 0; i < count; ++i) {
						if (list [i].item_id == userData.keeper_uniform_items.pants_item_id) {
							initId = i;
							break;
						}
					}
					break;
					
				case Mode.GK_UNIFORM_SOCKS:
					for (int i = 0; i < count; ++i) {
						if (list [i].item_id == userData.keeper_uniform_items.socks_item_id) {
							initId = i;
							break;
						}
					}
					break;

				default :
					break;
				}
			}

			return initId;
		}
		private bool isVisiblePreview()
		{
			// True for all six uniform modes.
			return ((this.m_mode != Mode.EMBLEM && this.m_mode != Mode.SECRETARY)? true : false);
		}

		private bool isPreviewFieldPlayer()
		{
			// Only the three FP modes count as field player; keeper modes preview a goalkeeper.
			return ((this.m_mode == Mode.FP_UNIFORM_SHIRT || this.m_mode == Mode.FP_UNIFORM_PANTS || this.m_mode == Mode.FP_UNIFORM_SOCKS)? true : false);
		}

		private int getPreviewPlayerId()
		{
			return GetPreviewFootballerID(isPreviewFieldPlayer());
		}

		/// <summary>
		/// Picks which owned footballer models the preview uniform. Without team data or a
		/// TeamManager it returns a configured constant instead. Otherwise it checks starters (or
		/// the keeper, 0 when unset), then subs and reserves, and returns the first found
		/// footballer whose keeper status matches and whose model_body_no is 0. If none match, it
		/// uses the user's id10 or keeper entry.
		/// </summary>
		public static int GetPreviewFootballerID(bool is_field_player)
		{
			TeamData team_data = GameStateManager.GetTeamData(GameStateManager.GetCurrentMainDeckNum()) ;

			if (null == team_data || false == TeamManager.IsExistInstance)
			{
                string msg_id;
                if (is_field_player)
                {
                    msg_id = "INIT_PC_FOOTBALLER_ID_10";
                }
                else
                {
                    msg_id = "INIT_PC_FOOTBALLER_ID_11";
                }
				return (GameConstantDataManager.Get(msg_id).intValue);
			}

			List<long> footballer_list;
			if (is_field_player) {
				footballer_list = new List<long> (team_data.fieldPlayers);
			} else {
				footballer_list = new List<long> () { team_data.user_footballer_id_keeper ?? 0 };
			}
			footballer_list.AddRange (team_data.subPlayers);
			footballer_list.AddRange (team_data.reserves);

			int footballer_id = 0;
			foreach (long footballer_no in footballer_list) {
				// Footballer numbers index the owned footballer list after casting to int.
				footballer_id = GameStateManager.mOwnedFootballerData.mValue[(int)footballer_no].footballer_id;
				CommonFootballerData data = PcFootballerDataManager.Get(footballer_id);
				if (null == data) {
					continue;
				}
				if (is_field_player) {
					if ( data.IsGoalKeeper == false && data.model_body_no == 0) {
						return (footballer_id);
					}
				} else {
					if (data.IsGoalKeeper && data.model_body_no == 0) {
						return (footballer_id);
					}					
				}
			}

			long? user_footballer_no = (is_field_player) ? team_data.user_footballer_id10 : team_data.user_footballer_id_keeper;
			// A null entry falls back to index 0.
			return GameStateManager.mOwnedFootballerData.mValue[(int)(user_footballer_no ?? 0)].footballer_id;
		}

		bool CallbackMessage(Network.MessageBase message)
		{
			Network.MessageSaveUser request = (Network.MessageSaveUser)message;
			// A successful response hides the window, which destroys the panels and refreshes the
			// secretary if it changed.
			if (request.isResponse) {
				SetActive(false);

				return true;
			}
			else if (request.response_status_code == Network.StatusCode.USER_ITEM_NOT_FOUND)
			{
				DialogManager.mInstance.CallAppliDialogBase(TextDataManager.Change("MSG_ERROR_11"), BaseDialog.ButtonType.Ok, delegate(Dialog dialog, int result) {} , true, null, false, TextAnchor.UpperCenter);

				return true;
			}

			return false;
		}
	}
}
