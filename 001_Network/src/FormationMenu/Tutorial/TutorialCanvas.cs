/*
 * Runs the formation tutorial overlay: a drag arrow between two players, a tap-here prompt on the
 * kickoff button and a player highlight, each with an enable call and a disable call. Enabling the
 * arrow saves the parents and sibling indices of both players before DragArrow reparents the
 * dragged one. Disabling puts them back and removes DragArrow's placeholder. The kickoff prompt
 * can swap the button's whole click event for an empty one and add tutorial listeners, and
 * DisableKickoffTaphere removes those listeners and restores the saved event. Each enable
 * therefore needs its matching disable to undo it.
 */
#pragma warning restore 0075,0067,0107
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace FormationMenu.Tutorial
{
	/// <summary>
	/// Tutorial canvas.
	/// </summary>
	public class TutorialCanvas : MonoBehaviour
	{
		[TooltipAttribute("ドラッグ誘導矢印")]
		[SerializeField]
		protected DragArrow m_DragArrow = null;
		[SerializeField]
		[TooltipAttribute("キックオフボタン")]
		protected Button m_KickoffButton = null;
		[TooltipAttribute("キックオフボタン誘導")]
		[SerializeField]
		protected GameObject m_KickoffButtonTapHere = null;	
		[SerializeField]
		[TooltipAttribute("選手のハイライト表示")]
		protected GameObject m_HilightPlayerObject = null;	

		/// <summary>
		/// Original parents and sibling indices of the two players; a null parent means there is
		/// nothing to put back.
		/// </summary>
		private Transform																		m_SourceDragObjectParent		= null;
		private Transform																		m_SourceDragTargetParent		= null;
		private int																			m_SourceDragObjectSiblingIndex 	= 0;
		private int																			m_SourceDragTargetSiblingIndex	= 0;
		private UnityAction[]																m_AppendCallbacks				= null;
		private Button.ButtonClickedEvent													m_OldKickoffClickedEvent		= null;

		/// <summary>
		/// ドラッグ誘導オブジェクト.
		/// </summary>
		/// <value>The drag arrow.</value>
		public DragArrow DragArrow
		{
			get{ return this.m_DragArrow;}	
		}


		/// <summary>
		/// どらっぐ誘導を有効にする
		/// </summary>
		/// <param name="benchPlayer">Bench player.</param>
		/// <param name="startingPlayer">Starting player.</param>
		/// <param name="starting2bench">If set to <c>true</c> starting2bench.</param>
		/// <param name="createDummy">If set to <c>true</c> create dummy.</param>
		public void EnableDragArrow( GameObject benchPlayer, GameObject startingPlayer, bool starting2bench = false, bool createDummy = true)
		{
			if( benchPlayer   != null
				&& startingPlayer != null)
			{
				this.EnableDragArrow( benchPlayer.transform, startingPlayer.transform, starting2bench, createDummy);
			}
		}

		/// <summary>
		/// どらっぐ誘導を有効にする
		/// </summary>
		/// <param name="benchPlayer">Bench player.</param>
		/// <param name="startingPlayer">Starting player.</param>
		/// <param name="starting2bench">If set to <c>true</c> starting2bench.</param>
		/// <param name="createDummy">If set to <c>true</c> create dummy.</param>
		public void EnableDragArrow( Transform benchPlayer, Transform startingPlayer, bool starting2bench = false, bool createDummy = true)
		{
			// With starting2bench the arrow runs from the starting player to the bench player
			// instead of the other way round.
			if( starting2bench == false)
			{
				this.enableDragArrow( benchPlayer, startingPlayer, createDummy);
			}
			else
			{
				this.enableDragArrow( startingPlayer, benchPlayer, createDummy);
			}
		}

		/// <summary>
		/// ドラッグ誘導矢印を無効にします.
		/// </summary>
		public void DisableDragArrow()
		{
			// Players go back to their saved slots before the placeholder is destroyed and the
			// arrow is hidden.
			this.restoreDragObjects();
			this.m_DragArrow.CleanrDummyObject();
			this.m_DragArrow.gameObject.SetActive( false);
		}

		/// <summary>
		/// TapHere表示を有効にする
		/// </summary>
		public void EnableKickoffTaphere( bool cleanListener, params UnityAction[] callbacks)
		{
			// Kickoffボタンを強制的に有効にする
			this.m_KickoffButton.enabled = true;

			if( cleanListener == true)
			{
				// The previous event is saved whole so DisableKickoffTaphere can put it back;
				// a later call with true keeps the event that was saved first.
				if( this.m_OldKickoffClickedEvent == null)
				{
					this.m_OldKickoffClickedEvent  = this.m_KickoffButton.onClick;
				}
				// A fresh empty event means only the callbacks added below respond to the tap.
				this.m_KickoffButton.onClick = new Button.ButtonClickedEvent();
			}
			
			if( callbacks != null)
			{
				// Only the latest array is remembered, so DisableKickoffTaphere removes just these
				// listeners.
				this.m_AppendCallbacks = callbacks;

				for( int i = 0; i < callbacks.Length; ++i)
				{
					this.m_KickoffButton.onClick.AddListener( callbacks[i]);
				}
			}

			// TapHere表示
			this.m_KickoffButtonTapHere.SetActive( true);
		}

		/// <summary>
		/// TapHere表示を有効にする
		/// </summary>
		public void EnableKickoffTaphere()
		{
			// Kickoffボタンを強制的に有効にする
			this.m_KickoffButton.enabled = true;
			
			// TapHere表示
			this.m_KickoffButtonTapHere.SetActive( true);
		}

		/// <summary>
		/// TapHere表示を無効にする.
		/// </summary>
		public void DisableKickoffTaphere()
		{
			// TapHere表示
			this.m_KickoffButtonTapHere.SetActive( false);

			// Listeners are removed before the saved event is put back, so the removal acts on the
			// event they were added to.
			if( this.m_AppendCallbacks != null)
			{
				for( int i = 0; i < this.m_AppendCallbacks.Length; ++i)
				{
					// 追加したリスナーを削除する
					this.m_KickoffButton.onClick.RemoveListener( this.m_AppendCallbacks[i]);
				}

				this.m_AppendCallbacks = null;
			}

			// 古いイベントがあるなら、それを元に戻す
			if( this.m_OldKickoffClickedEvent != null)
			{
				this.m_KickoffButton.onClick = this.m_OldKickoffClickedEvent;
				this.m_OldKickoffClickedEvent = null;
			}
		}

		/// <summary>
		/// 選手ハイライト機能
		/// </summary>
		public void EnableHilightPlayer( Vector3 pos)
		{
			// The highlight is placed at the given world position, not at a local one.
			this.m_HilightPlayerObject.transform.position = pos;
			this.m_HilightPlayerObject.gameObject.SetActive( true);
		}

		public void DisableHilightPlayer()
		{
			this.m_HilightPlayerObject.gameObject.SetActive( false);
		}

		private void enableDragArrow( Transform dragObject, Transform dragTarget, bool createDummy)
		{
			// Restoring first returns any pair from an earlier call to its saved slots; without
			// it, the save below would overwrite those records.
			this.restoreDragObjects();
			this.storeDragObjects( dragObject, dragTarget);
			
			this.m_DragArrow.gameObject.SetActive( true);
			this.m_DragArrow.EnableDummyDragObject = createDummy;
			// These setters flag DragArrow to rebuild on its next Update, and that is when the
			// dragged object is reparented, so the slots saved above are the original ones.
			this.m_DragArrow.DragObject = dragObject;
			this.m_DragArrow.DragTarget = dragTarget;
		}
		
		private void storeDragObjects( Transform dragObject, Transform dragTarget)
		{
			this.m_SourceDragObjectParent        = dragObject.parent;
			this.m_SourceDragTargetParent        = dragTarget.parent;
			this.m_SourceDragObjectSiblingIndex  = dragObject.GetSiblingIndex();
			this.m_SourceDragTargetSiblingIndex  = dragTarget.GetSiblingIndex();
		}
		
		private void restoreDragObjects()
		{
			// Unity's bool check on the parent is false for null or destroyed objects, so the
			// restore is skipped in either case.
			if( this.m_SourceDragObjectParent)
			{
				this.m_DragArrow.DragObject.SetParent( this.m_SourceDragObjectParent);
				this.m_DragArrow.DragObject.SetSiblingIndex( this.m_SourceDragObjectSiblingIndex);
				this.m_SourceDragObjectParent = null;
			}
			
			if( this.m_SourceDragTargetParent)
			{
				this.m_DragArrow.DragTarget.SetParent( this.m_SourceDragTargetParent);
				this.m_DragArrow.DragTarget.SetSiblingIndex( this.m_SourceDragTargetSiblingIndex);
				this.m_SourceDragTargetParent = null;
			}

			// Clearing both ends leaves DragArrow with nothing to rebuild, because its Update
			// waits for both ends to be set.
			this.m_DragArrow.DragObject = null;
			this.m_DragArrow.DragTarget = null;
		}
	}
}
