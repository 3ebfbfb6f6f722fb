/*
 * A career mode row. text is left writable so AfterSetup can replace each escaped backslash-n with
 * a real line break after the base setup runs.
 */
using System.Runtime.Serialization;
using System;

[System.Serializable]
public class CareerModeData : DataBase.DataBasis
{
	public readonly int id;
	public readonly string name;
	public string text;
	public readonly string panel_image;
	public readonly int panel_image_assetbundle_no;
	public readonly string background_image;
	public readonly int background_image_assetbundle_no;


	CareerModeData() { }
	protected CareerModeData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
	public override void AfterSetup()
	{
		base.AfterSetup();
		if (text != null)
		{
			text = text.Replace("\\n", "\n");
		}
	}
}
