/*
 * On Awake, writes each configured render queue value to the renderer's material at the same
 * index, stopping at the shorter array.
 */
using UnityEngine;

namespace FreeKick
{
	[AddComponentMenu("Rendering/SetRenderQueue")]
	public class SetRenderQueue : MonoBehaviour
	{
		[SerializeField]
		protected int[]	e_Queue = new int[]{ 3000 };

		protected void Awake()
		{
			Material[]	materials	= GetComponent<Renderer>().materials;

			for( int i=0; i<e_Queue.Length && i<materials.Length; ++i )
			{
				materials[i].renderQueue	= e_Queue[i];
			}
		}
	}
}
