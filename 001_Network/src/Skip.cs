/*
 * Release blanks the skip button image's sprite and drops the field. A second call does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Skip : MonoBehaviour 
{
	//------ MEMBER VARIABLE -------

	public Image	e_SkipButtonImage;

	// ------ POSITIVE METHODS ------

	public void Release()
	{
		if( e_SkipButtonImage != null )
		{
			e_SkipButtonImage.sprite	= null;
			e_SkipButtonImage			= null;
		}
	}
}
