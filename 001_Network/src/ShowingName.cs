/*
 * Release clears six serialized UI images. Each non-null image has its sprite set to null and then
 * its field dropped, so a second call finds every field null and does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowingName : MonoBehaviour 
{
	//------ MEMBER VARIABLE -------

	public Image	e_SkillEffect01Image;
	public Image	e_SkillEffect02Image;
	public Image	e_SkillEffect03Image;
	public Image	e_EffectImage;
	public Image	e_PanelImage;
	public Image	e_FlashImage;

	// ------ POSITIVE METHODS ------

	public void Release()
	{
		// Each field is checked separately, so unassigned images are skipped without affecting the
		// others.
		if( e_SkillEffect01Image != null )
		{
			e_SkillEffect01Image.sprite		= null;
			e_SkillEffect01Image			= null;
		}
		if( e_SkillEffect02Image   != null )
		{
			e_SkillEffect02Image.sprite		= null;
			e_SkillEffect02Image			= null;
		}
		if( e_SkillEffect03Image   != null )
		{
			e_SkillEffect03Image.sprite		= null;
			e_SkillEffect03Image			= null;
		}
		if( e_EffectImage   != null )
		{
			e_EffectImage.sprite			= null;
			e_EffectImage					= null;
		}
		if( e_PanelImage   != null )
		{
			e_PanelImage.sprite				= null;
			e_PanelImage					= null;
		}
		if( e_FlashImage   != null )
		{
			e_FlashImage.sprite				= null;
			e_FlashImage					= null;
		}
	}
}
