using UnityEngine;

namespace PlayerSort {
	/// <summary>
	/// The sort window: works on a copy of the screen's setting and hands it back on OK, or null
	/// on cancel. The caller destroys the window in its callback.
	/// </summary>
	public class SortManager : MonoBehaviour {
		public delegate void Callback( SettingData _data );

		private const string PREFAB_PATH = "Common/MenuCommon/SortWindow";

		private SettingData m_setting;
		private Callback m_callback;

		public static SortManager InstantiateSort() {
			GameObject prefab = Resources.Load( PREFAB_PATH ) as GameObject;
			GameObject obj = (prefab != null) ? Instantiate( prefab ) as GameObject : new GameObject( "SortWindow" );
			SortManager manager = obj.GetComponent<SortManager>();
			if(manager == null) {
				manager = obj.AddComponent<SortManager>();
			}
			return manager;
		}

		public void Init( SettingData _data, Callback _callback ) {
			_data.Copy( out m_setting );
			m_callback = _callback;
			// The callers turn the loading circle on before the window is made: it is up now.
			GameStateManager.GetInstance().SetLoadingCircle( false );
		}

		// 並び替えの項目
		public void OnClickSortType( int _type ) {
			m_setting.mType = (Define.SortType)_type;
		}

		// 昇順・降順の切り替え
		public void OnClickOrder() {
			m_setting.mRole = (m_setting.mRole == Network.CustomTeamData.CLASSIFICATION.NORMAL) ? Network.CustomTeamData.CLASSIFICATION.REVERSE : Network.CustomTeamData.CLASSIFICATION.NORMAL;
		}

		// 絞り込みのポジション（Formation.PositionBonus）とキーパー
		public void OnClickPosition( int _position ) {
			m_setting.mPosition[ _position ] = !m_setting.mPosition[ _position ];
		}

		public void OnClickKeeper() {
			m_setting.mKeeper = !m_setting.mKeeper;
		}

		public void OnClickOK() {
			m_callback( m_setting );
		}

		public void OnClickCancel() {
			m_callback( null );
		}
	}
}
