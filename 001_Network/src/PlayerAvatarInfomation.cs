/*
 * Bundles a footballer id, a shirt number that defaults to 1, and the person and uniform parts of
 * an avatar. Clone and CopyFrom reuse the nested classes' own copy methods.
 */
using System;
using Newtonsoft.Json;

public class PlayerAvatarInfomation : System.ICloneable
{
	public int						footballer_id = 0;
	public PersonAvatarInfomation	person = new PersonAvatarInfomation();
	public UniformAvatarInfomation	uniform = new UniformAvatarInfomation();
	public int						number = 1;

	public override string ToString()
	{
		return JSONObject.toJson(this);
	}

	public object Clone()
	{
		PlayerAvatarInfomation src = new PlayerAvatarInfomation();
		src.CopyFrom(this);
		return src;
	}

	public void CopyFrom(PlayerAvatarInfomation src)
	{
		if (src == null)
			return;

		this.footballer_id = src.footballer_id;
		// Copies into the existing nested objects field by field, so a clone gets its own person
		// and uniform rather than references shared with the source.
		this.person.CopyFrom(src.person);
		this.uniform.CopyFrom(src.uniform);
		this.number = src.number;
	}
}
