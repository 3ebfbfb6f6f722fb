/*
 * One toggle entry in the formation list: it shows a formation's name and boost amount and reports
 * selection through a callback. Awake caches the "Formation_Text" label, the Toggle and the
 * LabelToggle, and subscribes OnClick to the toggle's changes. InitParam later sets the index from
 * 0 to 31, the group, the callback and the starting state. Because the callback is stored before
 * isOn is set, an item switched on there also reports through OnClick.
 */
using UnityEngine;

namespace FormationMenu
{
	[RequireComponent( typeof(UnityEngine.UI.Toggle ))]
	public class FormartionListItem : MonoBehaviour 
	{
		public delegate void CallBackClick( FormartionListItem _item );

		private CallBackClick m_callback = null;

		//フォーメーションのインデックス.
		private int m_formationIndex = -1;

		//Toggleボタン.
		private UnityEngine.UI.Toggle m_toggle = null;

		//アクティブ時アタッチしているLabelToggle.
		private LabelToggle m_labelToggle = null;

		//テキスト.
		UnityEngine.UI.Text m_text = null;

        public GameObject e_BoostIndicator = null;
        public UnityEngine.UI.Text e_BoostGainText = null;

		public int FormationIndex
		{
			get{
				return m_formationIndex;
			}
		}

		/// <summary>
		/// 1-based id: index 4 gives id 5, matching the ids stored in the team's formation list.
		/// </summary>
		public int FormationID
		{
			get{
				return FormationIndex + 1;
			}
		}
		
		public UnityEngine.UI.Toggle ToggleButton{
			get{
				return m_toggle;
			}
		}

		void Awake()
		{
			GameObject temp = transform.Find("Formation_Text").gameObject;
			if( temp )
			{
				m_text = temp.GetComponent<UnityEngine.UI.Text>();
			}
			m_toggle = gameObject.GetComponent<UnityEngine.UI.Toggle>();
			//デリゲートを設定
			m_toggle.onValueChanged.AddListener(OnClick);
			m_labelToggle = gameObject.GetComponent<LabelToggle>();
		}

		public void InitParam( int _idx, bool _init_on, UnityEngine.UI.ToggleGroup _group, CallBackClick _callback )
		{
			//選択中.
			if( _idx < 0 || _idx >= 32 ){
				return ;
			}
			
			m_formationIndex = _idx;

			//テキスト.
			if( m_text )
			{
				m_text.text = Formation.mNames[ m_formationIndex ];
			}

	        
            //現在の陣形でボーナスがつくか優先.
            int formationId = TeamManager.GetFieldEffectGroupId();
            // The boost is looked up from the current field effect group and this 1-based id. The
            // indicator shows only when the size is above zero.
            int heightEffSize = FieldEffectsDataManager.GetFieldEffectSizeForFormation(formationId, FormationID);
	        string fmt = TextDataManager.Change("MSG_COMMON_T_BOOST_GAIN_FORMAT");
	        e_BoostGainText.text = string.Format(fmt, heightEffSize);

	        bool hasBoost = heightEffSize > 0;
	        e_BoostIndicator.SetActive(hasBoost);
	        
			m_toggle.group = _group;
			m_callback = _callback;
			
			m_toggle.isOn = _init_on;
			m_labelToggle.UpdateView();
		}
		
		public void OnClick( bool _on )
		{
			if (m_text != null)
			{
                m_text.color = ((_on) ? Color.white : Color.black );
			}

			// Only switching on is reported. An item switched off by its group just recolors and
			// refreshes its view.
			if(_on && m_callback != null)
			{
				m_callback(this);
			}

			m_labelToggle.UpdateView();
		}
	}
}
