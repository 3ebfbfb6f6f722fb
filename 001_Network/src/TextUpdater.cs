/*
 * Applies each color passed by iTween ValueTo onupdate callbacks to the Text on this object.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TextUpdater : MonoBehaviour {
    private Text m_text;

	private void Awake() {
        m_text = gameObject.GetComponent<Text>();
	}

    public void ColorHandler(Color _col) {
        m_text.color = _col;
    }
}
