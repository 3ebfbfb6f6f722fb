/*
 * Tints a set of graphics to match the sibling Button's interactable state. Start applies the
 * first color, and Update polls each frame, repainting only when the state changes. With no Button
 * on the object, the graphics keep the disabled color.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillBallSelectButton : MonoBehaviour
{
	Button m_Button;
	bool   m_IsEnabled;

	[SerializeField][Tooltip("色変え対象グラフィック")]
	Graphic[] eTargetGraphics = new Graphic[0];
	[SerializeField][Tooltip("有効時カラー")]
	Color eEnabledColor = Color.white;
	[SerializeField][Tooltip("無効時カラー")]
	Color eDisabledColor = Color.gray;

	void setColor(bool isEnableMode)
	{
		Color col;
		if (isEnableMode) {
			col = eEnabledColor;
		} else {
			col = eDisabledColor;
		}

		foreach (Graphic gra in eTargetGraphics) {
			gra.color = col;
		}
	}

	void Start()
	{
		m_Button = this.GetComponent <Button> ();

		if (m_Button == null)
		{
			setColor (false);
			m_IsEnabled = false;
		}
		else
		{
			setColor (m_Button.interactable);
			m_IsEnabled = m_Button.interactable;
		}
	}

	void Update()
	{
		if (m_Button == null)
		{
			if (m_IsEnabled) {
				setColor (false);
				m_IsEnabled = false;
			}
		}
		else
		{
			// Comparing with the cached flag avoids rewriting every graphic's color each frame.
			if (m_Button.interactable != m_IsEnabled) {
				setColor (m_Button.interactable);
				m_IsEnabled = m_Button.interactable;
			}
		}
	}
}
