/*
 * A Graphic that empties its mesh after the base fill, so it draws nothing but keeps its rect.
 */
using UnityEngine;
using UnityEngine.UI;

public class InvisibleUI : Graphic
{
	public InvisibleUI()
	{
	}

	protected override void OnPopulateMesh( VertexHelper vh )
	{
		base.OnPopulateMesh( vh );

		vh.Clear();
	}
}
