/*
 * A top-screen banner button: UpdateView fills in its text, background, picture and countdown from
 * a content holder, and pointer events are forwarded to that holder's callbacks. Start runs a
 * coroutine that refreshes the remaining-time text every second while the countdown window is
 * open, then plays the light tween after e_DelayLight seconds.
 */
using System;
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// （トップ画面の）画像バナーURL表示用のボタン。TopBannerManagerにて動的に生成してコンテンツをセットする。
/// </summary>
public class TopBanner : MonoBehaviour       // Button用のコールバック用のインターフェース、PointerClick, すでにintarface追加してくれる。
                                       , IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
	// Textにエフェクト追加のためTMPは使用しない
	public Text		e_Text;
	public GameObject e_Countdown;
	public Text e_Time;
	public RectTransform e_RectTransform;
	public RawImage e_Image;			// 通常表示（スクロール画）
	public RawImage e_AssistantImage;	// アシスタント表示
	public RawImage e_BackgroundImage;
	public iTweenEvent e_LightTween;
	public float e_TextDefaultY;
	public float e_TextDisableCountdownY;
	public float e_DelayLight;

	// Properties
	public int Id
	{
		get
		{
			// Both properties return 0 until UpdateView has supplied content.
			return m_data == null ? 0 : m_data.id;
		}
	}
	public int ContentIndex
	{
		get
		{
			return m_contentHolder == null ? 0 : m_contentHolder.m_ContentIndex;
		}
	}

	// Privates
	private TopBannerManager.TopBannerContentHolder m_contentHolder;
	/// <summary>
	/// Set by UpdateView; the countdown coroutine reads it every second.
	/// </summary>
	private TopBannerData m_data;
	private System.Action<TopBannerData> m_onClick;
	private System.Action m_onPointerDown;
	private System.Action m_onPointerUp;

	#region Lifecycle

	private IEnumerator Start()
	{
		this.StartCoroutine(this.updateCountdown());

		yield return new WaitForSeconds(this.e_DelayLight);

		e_LightTween.Play();
	}

	#endregion

	/// <summary>
	/// 追加や表示条件が変更する前に呼び出して、表示内容を変更する
	/// </summary>
	public void UpdateView(TopBannerManager.TopBannerContentHolder content)
	{
		m_contentHolder = content;
		// Called again when content changes; it replaces the callbacks and images and moves the
		// text to one of two heights by whether the countdown shows.
		m_data = content.m_Data;

		// text
		this.e_Text.text = m_data.text;

		// countdown, time
		this.e_Countdown.SetActive(this.isDisplayCountdown);

		// on click
		m_onClick = content.m_OnClick;
		m_onPointerDown = content.m_OnPointerDown;
		m_onPointerUp = content.m_OnPointerUp;

		this.e_BackgroundImage.texture = content.m_Background;
		this.set_texture(content.m_Texture);

		// Countdown時間表示
		this.updateCountdownView();

		// 位置
		float y = (this.isDisplayCountdown) ? this.e_TextDefaultY : this.e_TextDisableCountdownY;
		Vector2 anchoredPosition = this.e_Text.rectTransform.anchoredPosition;
		anchoredPosition.y = y;
		this.e_Text.rectTransform.anchoredPosition = anchoredPosition;
	}

	/// <summary>
	/// 画像設定
	/// RawImageを表示タイプで使い分ける
	/// Unity標準の静的なアルファは不可（pngは透けて見えるが）！
	/// テキストへの効果はTMProが使いたかった
	/// </summary>
	private void set_texture(Texture texture)
	{
		#region 初期化

		bool default_visible = false;
		bool is_vertical = false;

		#endregion

		// ASSISTANT textures go to the assistant image and any other display type to the scroll
		// image; a NONE type or a null texture hides both images.
		if (m_data.display_type != TopBannerData.DisplayType.NONE && texture != null)
		{
			#region アシ君画像は左右

			if (m_data.display_type == TopBannerData.DisplayType.ASSISTANT)
			{
				e_AssistantImage.texture = texture;
				e_AssistantImage.color   = Color.white;
				default_visible          = true;
			}

			#endregion

			#region 通常はスクロール画面

			else
			{
				e_Image.texture = texture;
				e_Image.color   = Color.white;
				is_vertical     = true;
			}

			#endregion
		}

		#region ゲームオブジェクト有効化

		e_AssistantImage.gameObject.SetActive(default_visible);
		e_Image.gameObject.SetActive(is_vertical);

		#endregion
	}

	/// <summary>
	/// True only when the banner enables a countdown and the current time lies between its display
	/// start and end.
	/// </summary>
	private bool isDisplayCountdown
	{
		get
		{
			return m_data.IsDisplayCountdown
			&& GameStateManager.IsWithinTheTime(m_data.time_zone_type, m_data.countdown_display_start_at, m_data.countdown_display_end_at)
			;
		}
	}

	private IEnumerator updateCountdown()
	{
		// The loop runs as long as the banner object is active, checking once a second.
		while(true)
		{
			if (this.isDisplayCountdown)
			{
				this.updateCountdownView();
			}

			yield return new WaitForSeconds(1f);
		}
	}

	private void updateCountdownView()
	{
		// The remaining time is measured against the banner's start and end times, not the
		// countdown display times, and the in-window result is not used.
		TimeSpan remaining_time;
		remaining_time = new TimeSpan();
		GameStateManager.IsWithinTheTime(m_data.time_zone_type, m_data.start_at, m_data.end_at, out remaining_time);

		this.e_Time.text = RemainingTime.GetString(RemainingTime.RemainingType.DETAIL_MINUTE, remaining_time,
			TextDataManager.Change("MSG_REMAININGTIME_T_MINUTES_LEFT"),
			TextDataManager.Change("MSG_REMAININGTIME_T_TIMES_LEFT"),
			TextDataManager.Change("MSG_REMAININGTIME_T_DAYS_LEFT"));
	}

	#region UI Callbacks

	/// <summary>
	/// Each handler does nothing when UpdateView has not given it a callback.
	/// </summary>
	public void OnPointerClick(PointerEventData event_data)
	{
		if (m_onClick != null)
		{
			m_onClick(m_data);
		}
	}

	public void OnPointerDown(PointerEventData event_data)
	{
		if (m_onPointerDown != null)
		{
			m_onPointerDown();
		}
	}

	public void OnPointerUp(PointerEventData event_data)
	{
		if (m_onPointerUp != null)
		{
			m_onPointerUp();
		}
	}

	#endregion
}
