/*
 * Extends LabelToggle with a Unity Toggle that carries an id and a text, and passes each value
 * change to a callback. A toggle that is on is disabled, so the user cannot switch it off by
 * clicking it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectToggle : LabelToggle {

	//class member
	protected ValueChangeCallBack m_callback;

	protected Toggle m_toggle;
	private string m_text = string.Empty;

	public int m_id = -1;

	//Interface
	public delegate void ValueChangeCallBack( int _id , bool _isOn );
	
	// Use this for initialization
	private void Awake()
    {
		// Init uses m_toggle without a null check, so Awake must run before Init.
		m_toggle = gameObject.GetComponent<Toggle>();
	}
	
	public virtual void Init( int _id , string _name , string _text , bool _isOn , ValueChangeCallBack _cb ){
		m_id = _id;
		m_callback = _cb;
		// Sets the label only when the inherited view exists.
		if( null != view ) view.text = _name;
		m_text = _text;
		m_toggle.onValueChanged.AddListener( OnValueChange );
		Change( _isOn );
	}
	
	public string GetText()
    {
		return m_text;
	}
	
	public void Change( bool _isOn )
    {
		if(m_toggle){
			m_toggle.isOn = _isOn;
			// Disabling the Toggle while it is on stops clicks on it; turning it off enables it
			// again.
			if (!_isOn) {
				m_toggle.enabled = true;
			}else{
				m_toggle.enabled = false;
			}
			UpdateView();
		}
	}

	/// <summary>
	/// The callback runs before the view updates, and the decide sound plays only when the toggle
	/// turns on.
	/// </summary>
	public void OnValueChange( bool _isOn ){
		if(null != m_callback ){
			m_callback( m_id , _isOn );
		}
		Change( _isOn );
		if (_isOn) 	Sound.PlayDecideSE();
	}

	public bool IsOn(){
		bool ret = false;
		if(m_toggle){
			ret = m_toggle.isOn;
		}
		return ret;
	}
}
