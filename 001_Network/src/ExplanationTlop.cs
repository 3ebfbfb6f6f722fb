/*
 * Release blanks up to three UI images by clearing each sprite and then the field itself.
 * Unassigned fields are skipped, and repeated calls do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExplanationTlop : MonoBehaviour 
{
	//------ MEMBER VARIABLE -------

	public Image	e_LineUpImage;
	public Image	e_LineDownImage;
	public Image	e_TlopImage;

	// ------ POSITIVE METHODS ------

	public void Release()
	{
		if( e_LineUpImage != null )
		{
			e_LineUpImage.sprite	= null;
			e_LineUpImage			= null;
		}
		if( e_LineDownImage   != null )
		{
			e_LineDownImage.sprite	= null;
			e_LineDownImage			= null;
		}
		if( e_TlopImage   != null )
		{
			e_TlopImage.sprite		= null;
			e_TlopImage				= null;
		}
	}
}
