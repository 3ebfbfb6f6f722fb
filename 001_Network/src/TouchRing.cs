using UnityEngine;

/// <summary>
/// ボタンにタッチ中を分かりやすくするリング制御
/// </summary>
public class TouchRing : MonoBehaviour
{
	private GameObject m_ball;
	private Camera m_ball_camera;

	public RectTransform e_CanvasRect;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		adjustPosition();
	}

	/// <summary>
	/// 位置の調整
	/// </summary>
	private void adjustPosition()
	{
		// The ring follows the ball only between StartTouchRing and EndTouchRing; while the camera
		// is null the ring stays where it was last placed.
		if (m_ball_camera != null)
		{
			// オブジェクトのワールド座標から画面座標&範囲の計算
			Vector3 screen_pos = m_ball_camera.WorldToViewportPoint(m_ball.transform.position);

			// Viewport (0..1) is shifted so the canvas centre is the origin, then scaled to canvas
			// units; e.g. x 0.75 on an 800-wide canvas gives 200.
			Vector3 adjust_pos = new Vector3(
				(screen_pos.x - 0.5f) * e_CanvasRect.sizeDelta.x,
				(screen_pos.y - 0.5f) * e_CanvasRect.sizeDelta.y,
				1);

			transform.localPosition = adjust_pos;
		}
	}

	/// <summary>
	/// 表示/非表示
	/// </summary>
	public void SetVisible(bool visible)
	{
		// The ring graphic is the child "CircleFreeBtn"; this object keeps updating its position
		// even while the ring is hidden.
		transform.Find("CircleFreeBtn").gameObject.SetActive(visible);
	}

	/// <summary>
	/// 画面サイズ
	/// </summary>
	private Vector2 getScreenSize()
	{
		return new Vector2(Screen.width, Screen.height);
	}

	/// <summary>
	/// 大きさの設定
	/// </summary>
	public void SetSize(Vector2 size)
	{
		RectTransform rect = transform.Find("CircleFreeBtn").GetComponent<RectTransform>();

		rect.sizeDelta = size;
	}

	/// <summary>
	/// リング追従開始
	/// </summary>
	public void StartTouchRing(GameObject ball, Camera camera)
	{
		m_ball = ball;
		m_ball_camera = camera;
	}

	/// <summary>
	/// リング追従終了
	/// </summary>
	public void EndTouchRing()
	{
		m_ball = null;
		m_ball_camera = null;
	}
}
