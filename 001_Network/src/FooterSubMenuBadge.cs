using UnityEngine;
using UnityEngine.UI;

public class FooterSubMenuBadge : MonoBehaviour {
	
	#region property
	/// <summary>
	/// ライトオブジェクト
	/// </summary>
	public GameObject e_LightObj;
	
	/// <summary>
	/// ライト位置計測用矩形情報
	/// </summary>
	public RectTransform e_LightRectTransform;
	
	/// <summary>
	/// ライトの演出
	/// </summary>
	public iTweenEvent e_BadgeLightTween;
	
	/// <summary>
	/// 出現演出
	/// </summary>
	public iTweenEvent[] e_ShowTween;
	
	/// <summary>
	/// テキスト表示位置計測用矩形情報
	/// </summary>
	public RectTransform e_RectTransform;
	
	/// <summary>
	/// ライトスピード
	/// </summary>
	public float e_LightSpeed;
	
	/// <summary>
	///デフォルトサイズ　横幅
	/// </summary>
	public float e_DefaultWidth;
	
	/// <summary>
	/// ライトX座標調整用マージン
	/// </summary>
	public float e_LightMarginX;
	
	/// <summary>
	/// テキスト
	/// </summary>
	public Text e_Text;
	
	/// <summary>
	/// テキストの領域
	/// </summary>
	public GameObject e_TextAreaObj;
	
	/// <summary>
	/// バッジ画像表示用
	/// </summary>
	public UnityEngine.UI.Image e_Background;
	
	/// <summary>
	/// バッジ画像表示用
	/// </summary>
	public UnityEngine.UI.Image e_Icon;
	
	/// <summary>
	/// 初期化済みか否か
	/// </summary>
	private bool m_isInit;

	/// <summary>
	/// ライトオブジェクトの初期位置
	/// </summary>
	private float m_lightStartX;
	
	#endregion
	

	// ---------------------------------------------------------------------


	#region init

	/// <summary>
	/// 初期化
	/// </summary>
	public void Init() {

		// A second call does nothing, so the light start position is computed once.
		if (m_isInit) return;

		//念のためにスケール調整
		e_RectTransform.offsetMin = Vector2.zero;
		e_RectTransform.offsetMax = Vector2.zero;
		
		initLight();
		
		m_isInit = true;
	}

	#endregion


	#region accessor
	
	public void SetText( string message )
	{
		e_Text.text = message;
	}
	
	public void SetView( string message, Sprite icon, Sprite background, bool is_display_text=true )
	{
		SetText( message );
		
		e_Background.sprite = background;
		e_Icon.sprite = icon;
		
		// The background goes fully transparent, not inactive, when the text is hidden.
		var color = is_display_text ? Color.white : new Color( 1f, 1f, 1f, 0f );
		e_Background.color = color;
	}

	#endregion

	#region method

	/// <summary>
	/// ライトのイニシャライズ
	/// </summary>
	private void initLight() {
		var baseWidth = e_RectTransform.rect.width;
		var rateSize = baseWidth / e_DefaultWidth;
		
		var lightRect = e_LightRectTransform.rect;
		// Light width is scaled to the badge height with its aspect ratio kept.
		var lightWidth = lightRect.width * e_RectTransform.rect.height / lightRect.height;
		
		// The light starts half a badge plus half a light to the right of centre, with a margin
		// scaled by the badge width ratio.
		m_lightStartX = baseWidth / 2 + lightWidth / 2 + e_LightMarginX * rateSize;
		
		var time = (float)e_BadgeLightTween.Values["time"];
		// The tween target is the start position plus speed times time, scaled like the margin.
		e_BadgeLightTween.Values["x"] = time * rateSize * e_LightSpeed + m_lightStartX;
	}

	/// <summary>
	/// 表示する
	/// </summary>
	/// <param name="text">表示テキスト(variableで入れたテキストを表示する場合は未使用)</param>
	public void Show(string text=null) {
		if (text != null) {
			SetText(text);
		}

		Init();
		
		//object起動
		gameObject.SetActive(true);
		
		//背景アニメ
		e_LightObj.SetActive(false);
		
		//各イベントを再生
		foreach (var anim in e_ShowTween) {
			anim.Play();
		}
	}

	/// <summary>
	/// テキストアニメ終了時に呼ばれる
	/// </summary>
	private void onCompleteTextAnimation() {
		var startPos = Vector3.right * m_lightStartX;
		e_LightRectTransform.anchoredPosition = startPos;
		
		e_LightObj.SetActive(true);
		e_BadgeLightTween.Play();
	}
	#endregion
}
