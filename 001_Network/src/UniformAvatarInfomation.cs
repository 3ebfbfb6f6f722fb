/*
 * Describes how a uniform is worn: a player type plus an id and a colour id for shirt, pants,
 * socks, shoes and gloves, and a number id. Clone and CopyFrom copy every field. SetItem and
 * ToItemSet convert only the five part ids to and from a UniformItemSet, leaving the colours,
 * number_id and player_type out of that exchange.
 */
using System;
using Newtonsoft.Json;

[JsonSerializable]
public class UniformAvatarInfomation : System.ICloneable
{
	public PlayerAvatarType	player_type;
	public int	shirt_id = 0;
	public int	shirt_color_id = 0;
	public int	pants_id = 0;
	public int	pants_color_id = 0;
	public int	socks_id = 0;
	public int	socks_color_id = 0;
	public int	shoes_id = 0;
	public int	shoes_color_id = 0;
	public int	gloves_id = 0;
	public int	gloves_color_id = 0;
	public int	number_id = 0;

	public UniformAvatarInfomation()
	{
	}

	public UniformAvatarInfomation(PlayerAvatarType player)
	{
		player_type = player;
	}

	public override string ToString()
	{
		return JSONObject.toJson(this);
	}

	public object Clone()
	{
		// The default constructor leaves player_type at its enum default, but CopyFrom overwrites
		// it straight after.
		UniformAvatarInfomation src = new UniformAvatarInfomation();
		src.CopyFrom(this);
		return src;
	}

	public void CopyFrom(UniformAvatarInfomation src)
	{
		// A null source leaves this uniform unchanged.
		if (null == src)
		{
			return;
		}

		this.player_type = src.player_type;
		this.shirt_id = src.shirt_id;
		this.shirt_color_id = src.shirt_color_id;
		this.pants_id = src.pants_id;
		this.pants_color_id = src.pants_color_id;
		this.socks_id = src.socks_id;
		this.socks_color_id = src.socks_color_id;
		this.shoes_id = src.shoes_id;
		this.shoes_color_id = src.shoes_color_id;
		this.gloves_id = src.gloves_id;
		this.gloves_color_id = src.gloves_color_id;
		this.number_id = src.number_id;
	}

	/** セットアイテムをセットする. */
	public void SetItem(UniformItemSet itemset)
	{
		// Only the part ids change here, so a uniform keeps its colours and number when it
		// switches to a new item set.
		this.shirt_id = itemset.shirt_item_id;
		this.pants_id = itemset.pants_item_id;
		this.socks_id = itemset.socks_item_id;
		this.shoes_id = itemset.shoes_item_id;
		this.gloves_id = itemset.gloves_item_id;
	}

	/** セットアイテムを取得する. */
	public UniformItemSet ToItemSet()
	{
		// Returns a fresh set, so later edits to it do not reach this uniform.
		UniformItemSet itemset = new UniformItemSet();
		{
			itemset.shirt_item_id	= this.shirt_id;
			itemset.pants_item_id	= this.pants_id;
			itemset.socks_item_id	= this.socks_id;
			itemset.shoes_item_id	= this.shoes_id;
			itemset.gloves_item_id	= this.gloves_id;
		}
		return itemset;
	}
}
