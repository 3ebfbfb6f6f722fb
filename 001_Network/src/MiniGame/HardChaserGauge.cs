/*
 * Runs a timing gauge of coloured slots with a cursor that sweeps back and forth; StopGauge
 * freezes the cursor and returns the table value of the slot under it. A pattern row gives each
 * slot a value 0..3, which also picks its colour. StartGauge applies a pattern and starts motion,
 * while FadeSetting together with Update fades every Image under this object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MiniGame {
	public class HardChaserGauge : MonoBehaviour {

		public GameObject eGauge;
		public GameObject eFlash;
		public GameObject eCursor;

		public Image[] eGaugeParts;
	
		public int eGaugePattern	= 0;

		// ゲージが移動する時間
		[RangeAttribute(0.1f, 3.0f)]
		public float eFadeTimeSpan;

		public int eGaugeFrame		= 60;

		private float m_GaugeSizeW;

		private int m_oldGaugePattern = 0;

		private bool m_cursorMove = false;
		private float m_cursorMoveSec = 0;
		private int m_cursorMoveDir = 0;
		private Vector3 m_cursorOrgPos = new Vector3 (0.0f, 0.0f, 0.0f);
		private Vector3 m_cursorPos    = new Vector3 (0.0f, 0.0f, 0.0f);

		// ゲージ泥出現・消える時の制御
		private int m_fadeMode = 0;
		private bool m_fadeEndFlag = true;
		private float m_fadeTime  = 0;
		private float m_alpha = 0;

		private int m_gaugePartsNum;

		/// <summary>
		/// There is one row per pattern and one value per slot; the values index GaugePartsColor
		/// and are what StopGauge returns.
		/// </summary>
		private readonly static int[][] GaugeTypeParam = {
			new int[]{ 0,0,3,3,3,3,3,3,3,3,3,3,3,3,3,3,0,0 },
			new int[]{ 0,0,3,3,3,0,0,0,0,0,0,0,0,3,3,3,0,0 },
			new int[]{ 0,0,1,1,1,2,2,2,3,3,2,2,2,1,1,1,0,0 },
			new int[]{ 0,0,0,0,1,1,2,2,3,3,2,2,1,1,0,0,0,0 },
			new int[]{ 0,0,0,0,0,0,3,3,3,3,3,3,0,0,0,0,0,0 },
			new int[]{ 0,0,1,2,3,3,2,1,0,0,1,2,3,3,2,1,0,0 },
			new int[]{ 0,0,0,0,0,0,1,2,3,3,2,1,0,0,0,0,0,0 },
			new int[]{ 0,0,3,3,0,0,0,0,3,3,0,0,0,0,3,3,0,0 },
			new int[]{ 0,0,0,0,3,3,0,0,0,0,0,0,3,3,0,0,0,0 },
			new int[]{ 0, 0, 0, 0, 0, 0, 0, 0, 3, 3, 0, 0, 0, 0, 0, 0, 0, 0, },
		};

		private readonly static Color[] GaugePartsColor = {
			new Color(1,1,0,1),
			new Color(1,0.7647059f,0,1),
			new Color(1,0.4509804f,0,1),
			new Color(1,0,0,1),
		};

		// Use this for initialization
		void Start () {
			// ゲージサイズ取得
			GameObject go = eGaugeParts[0].gameObject;
			RectTransform rt;
			rt = go.GetComponent< RectTransform >();

			m_GaugeSizeW = rt.sizeDelta.x;

			m_gaugePartsNum = eGaugeParts.Length;

			// カーソル位置初期化
			RectTransform c_obj;
			c_obj = eCursor.GetComponent< RectTransform >();
			Vector3 orgp = c_obj.localPosition;
			// This is half the total width, taking every part to be as wide as the first; the
			// cursor travels between minus and plus this value.
			orgp.x = m_GaugeSizeW * m_gaugePartsNum / 2.0f;
			m_cursorOrgPos = orgp;


			// ゲージ関係
			eGauge.SetActive(true);
			eFlash.SetActive(false);
			m_fadeMode = 0;
			m_alpha = 0;
			m_fadeEndFlag = true;
			// Alpha 0 on every child Image leaves the gauge hidden until a fade raises it.
			SetGaugeAlpha(m_alpha);

			m_cursorMoveDir = 0;
		}

		// フリック中とか中断でパズル情報がリセットされた時はこれを呼んで初期化
		public void Init() {
			// 遷移する前のパズル情報を記憶しておく
			m_oldGaugePattern = eGaugePattern;

			//　カーソルの初期位置を記憶
			m_cursorPos = m_cursorOrgPos;

			this.Reset();
		}

		// Update is called once per frame
		public void Update () {

			// ゲージ変更チェック
			if( m_oldGaugePattern != eGaugePattern ) {
				// Catches changes written straight to eGaugePattern. A change made through
				// SetGaugePattern also arrives here once, because that method stores the previous
				// value, and this second pass makes both fields equal.
				SetGaugePattern(eGaugePattern);
			}

			MoveCursor();

			// フェードチェック
			if(m_fadeEndFlag == false){
				m_fadeEndFlag = FadeGauge();
			}
		}

		// ハードチェイサートップから遷移してきた時とかにリセットする
		public void Reset(){
			//　ゲージカーソルの位置を横幅１ピクセル分ランダムにする
			Vector3 orgp = m_cursorOrgPos;
			int rnd = UnityEngine.Random.Range(0,100);
			if( rnd < 50 ){
				orgp.x = orgp.x * (-1);
			}
			m_cursorPos = orgp;

			SetGaugePattern(eGaugePattern);
			// SetGaugeTime picks the starting end again and sets the direction to match, replacing
			// the choice made just above.
			SetGaugeTime(eGaugeFrame);
			eFlash.SetActive(false);
			m_fadeMode = 0;
			m_fadeTime = 0;
			m_alpha = 0;
			m_fadeEndFlag = true;
			SetGaugeAlpha(m_alpha);
		}

		// ゲージ球出現か消えるか設定
		public void FadeSetting(bool modeflag){

			eFlash.SetActive(false);
			if(modeflag == true){
				// ゲージ消失
				m_fadeMode = 1;
				m_alpha = 0;
			}else{
				// ゲージ出現
				m_fadeMode = 0;
				m_alpha = 1;
			}

			m_fadeTime  = 0;
			m_fadeEndFlag = false;
			SetGaugeAlpha(m_alpha);

		}

		// ゲージ球開始
		public void StartGauge( int no )
		{
			SetGaugePattern(no);
			m_cursorMove = true;
		}

		// ゲージ球ストップ
		public int StopGauge() {

			m_cursorMove = false;
			eFlash.SetActive(true);

			int Result = 0;
			int No = GetStopGaugePattern();
			Result = GaugeTypeParam[eGaugePattern][No];

			return Result;
		}

		// ゲージのカーソル移動時間を指定する
		public void SetGaugeTime( float sectime ) {
			m_cursorMoveSec = sectime;

			// Direction 1 moves left. A start on the right end keeps 1, and a start on the left
			// end switches to 0 so the cursor moves right.
			m_cursorMoveDir = 1;

			Vector3 orgp = m_cursorOrgPos;
			int rnd = UnityEngine.Random.Range(0,100);
			if( rnd < 50 ){
				orgp.x = orgp.x * (-1);

				m_cursorMoveDir = 0;
			}
			m_cursorPos = orgp;
		}

		// 枠何度カーソルが居るかを得る
		public int GetStopGaugePattern() {
			int No = 0;

			// カーソル位置から枠番号算出
			float max = m_GaugeSizeW * m_gaugePartsNum / 2.0f;
			// Shifts the cursor so the left end is zero, then divides by the slot width: with 18
			// slots 20 wide, x = 0 gives 180 / 20 = slot 9.
			float cur = max + m_cursorPos.x;

			if( m_GaugeSizeW > 0.0f ) {
				No = (int)(cur / m_GaugeSizeW );
			}

			return No;
		}

		// ゲージ画像の切り替え
		void SetGaugePattern(int no) {
			// パターンの範囲チェック
			if( no < 0 || no >= GaugeTypeParam.Length )
			{ return; }

			for(int i = 0 ; i < m_gaugePartsNum; i++ ){
				if( eGaugeParts[i] != null && i < GaugeTypeParam[no].Length ) {
					// 色数値の範囲チェック
					int col = GaugeTypeParam[no][i];
					if( col >= 0 && col < GaugePartsColor.Length ){
						eGaugeParts[i].color = GaugePartsColor[col];
					}
				}
			}

			// ハードチェーサーResetからこっちに統合した
			m_oldGaugePattern = eGaugePattern;
			eGaugePattern = no;
			eFlash.SetActive(false);
		}

		// ゲージのカーソルを動かす
		void MoveCursor() {

			float max = m_GaugeSizeW * m_gaugePartsNum / 2.0f;
			float min = max * -1.0f;

			if( m_cursorMove ) {

				if( m_cursorMoveSec == 0 ) {
					return;
				}

				float deltaTime = Time.deltaTime;
				// The speed covers twice the full width per sectime seconds, so a left-right-left
				// round trip takes sectime; for example, a 360 width and 2 s give 360 units per
				// second.
				float move = m_GaugeSizeW * m_gaugePartsNum * 2.0f / m_cursorMoveSec * deltaTime;
				if( m_cursorMoveDir == 1 ) {
					move *= -1.0f;
				}

				m_cursorPos.x += move;

				// 右端
				if( m_cursorPos.x >= max ) {
					// Overshoot is mirrored back inside: with max 180, x 185 becomes 175 and the
					// cursor turns left.
					float a = max - m_cursorPos.x;
					m_cursorPos.x = max + a;

					m_cursorMoveDir = 1;
				}

				// 左端
				if( m_cursorPos.x <= min ) {
					float a = min - m_cursorPos.x;
					m_cursorPos.x = min + a;

					m_cursorMoveDir = 0;
				}

				RectTransform c_obj;
				c_obj = eCursor.GetComponent< RectTransform >();
				c_obj.localPosition = m_cursorPos;
			}

		}


		// パークエフェクトと球が消えて、ゲージが現れるとき
		// 表示時間はゲージ球のスピードに合わせる
		// これがtrueを返してきたら終わり
		public bool FadeGauge(){

			bool endFlag = false;
			m_fadeTime += Time.deltaTime;

			if( m_fadeTime >= eFadeTimeSpan ){
				m_fadeTime = eFadeTimeSpan;
				endFlag = true;
			}

			// 徐々に画像を表示
			float ratio = 1.0f;
			// この場合、％計算のしようがない
			if( eFadeTimeSpan > 0.0f ) {
				// For example, a 0.5 s span after 0.25 s gives ratio 0.5, and a zero span jumps
				// straight to the final alpha.
				ratio = m_fadeTime / eFadeTimeSpan;
			}

			// 調整用
			if( ratio >= 1.0f ) {
				ratio = 1.0f;
			}

			// Mode 0 fades alpha from 1 to 0 and mode 1 from 0 to 1; FadeSetting picks the mode
			// and the starting alpha.
			if( m_fadeMode == 0 ){
				m_alpha = 1-1*ratio;
			}else{
				m_alpha = 1*ratio;
			}
			SetGaugeAlpha(m_alpha);

			return endFlag;
		} 
		// ゲージのアルファ値セット
		private void SetGaugeAlpha(float _alpha)
		{
			// ゲージのtransformを取得して
			// Imageの子供を探してアルファセットをやっていく
			Transform[] objlist;
			// This covers this object's own Image and its active descendants, and only the alpha
			// channel of each colour changes.
			objlist = this.transform.GetComponentsInChildren<Transform>();
			for(int i = 0 ; i < objlist.Length;i++){
				Transform mTr = objlist[i];
				if(mTr != null){
					Image _img = mTr.GetComponent<Image>();
					if(_img != null){
						Color _col = _img.color;
						_col.a = _alpha;
						_img.color = _col;
					}
				}
			}
		}
	}

}
