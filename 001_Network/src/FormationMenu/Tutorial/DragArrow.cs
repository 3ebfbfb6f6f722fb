/*
 * Draws a tutorial arrow from a drag source to a drop target. Once both are set, the next Update
 * places this RectTransform on the source, rotates it toward the target and stretches its height
 * to the distance between them. It then moves the source under the arrow's first child, optionally
 * leaving an empty placeholder in the source's old slot. Setting either property queues one such
 * rebuild.
 */
#pragma warning restore 0075,0067,0107
using System;
using UnityEngine;

namespace FormationMenu.Tutorial
{
	public class DragArrow : MonoBehaviour
	{
		private RectTransform m_RectTransform    = null;
		private Transform     m_DragObject       = null;
		private Transform     m_DragTarget       = null;
		/// <summary>
		/// True after any property set. Update rebuilds once and clears it, but leaves it set while
		/// either end is null, so the rebuild runs as soon as both ends exist.
		/// </summary>
		private bool          m_TargetChanged    = true;
		private GameObject    m_DummyDragObject  = null;
		public Transform DragObject
		{
			get { return m_DragObject;}
			set
			{
				m_DragObject    = value;
				m_TargetChanged = true;
			}
		}

		public Transform DragTarget
		{
			get { return m_DragTarget;}
			set
			{
				m_DragTarget    = value;
				m_TargetChanged = true;
			}
		}

		public bool EnableDummyDragObject{ get; set;}

		public void CleanrDummyObject()
		{
			if(  m_DummyDragObject != null)
			{
				Destroy( m_DummyDragObject);
				m_DummyDragObject = null;
			}
		}

		// Use this for initialization
		private void OnEnable()
		{
			m_RectTransform = GetComponent<RectTransform>();
		}

		// Update is called once per frame
		void Update ()
		{
			if( m_RectTransform != null)
			{
				if( m_TargetChanged == true)
				{
					if( m_DragObject != null
						&& m_DragTarget != null)
					{
						m_RectTransform.position = m_DragObject.position;

						var diff = m_DragTarget.position - m_DragObject.position;
						diff.z = 0.0f;
						
						// Converts the atan2 angle from radians to degrees. For example, a target
						// up and to the right with diff (1, 1) gives π/4, which becomes a 45
						// degree z rotation.
						m_RectTransform.localEulerAngles = new Vector3( 0.0f, 0.0f, 360.0f / (float)(2.0 * Math.PI) * Mathf.Atan2( diff.y, diff.x));
						
						// The distance is measured in the arrow's own local space after rotation,
						// so the height matches its scale; the width stays 1.
						diff = m_RectTransform.InverseTransformVector( m_DragTarget.position - m_DragObject.position);
						var size = new Vector2( 1.0f, diff.magnitude);
						m_RectTransform.sizeDelta = size;
	
						if( EnableDummyDragObject == true)
						{
							var dragObject = m_DragObject.GetComponent<RectTransform>();
							// The placeholder takes the source's parent and sibling index, so that
							// slot stays filled while the source is moved; CleanrDummyObject
							// destroys it.
							m_DummyDragObject = new GameObject( m_DragObject.name + "Dummy", typeof( RectTransform));
							var dummyRectTransform = m_DummyDragObject.GetComponent<RectTransform>();
							dummyRectTransform.SetParent( m_DragObject.parent);
							dummyRectTransform.SetSiblingIndex( m_DragObject.GetSiblingIndex());
						}

						m_DragObject.SetParent( transform.GetChild( 0));
						m_DragObject.SetSiblingIndex(1);
						m_TargetChanged = false;
					}
				}
			}
		}
	}
}
