/*
 * Shared base for the trade player-selection lists. Subclasses instantiate TradePlayerPanel clones
 * into eLayout's grid and then call scroll_set, which sizes the content to the panel count and
 * decides whether scrolling and the scrollbar are needed. clear() destroys every panel and forgets
 * the canvas before a list is rebuilt.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using A;

public class TradeListBase : MonoBehaviour
{
	public CanvasTradePlayerSelect	eCanvasTradePlayerSelect;		//T選手選択キャンバス
	public ScrollRect				eScrollRect;					//Sトレード相手のコレクションフォーマット

	public GridLayoutGroup			eLayout;
	public Scrollbar				eScrollbar;

	public Text eTextTitle;
	public Text eTextCount;

	public TradePlayerPanel	eTradePlayerPanel;

	protected List<TradePlayerPanel> m_panels = null;
	protected CanvasTrade m_canvasTrade;
	/// <summary>
	/// Passed negated to each panel's Clear. Awake starts it as true.
	/// </summary>
	protected bool m_isReserve = true;

	public virtual void Awake()
	{
		m_panels = null;
		m_isReserve = true;

		if( eScrollbar != null ){
			eScrollbar.gameObject.SetActive( false );
		}
	}

	public virtual void OnApplicationQuit() 
	{
		clear();
		Destroy( this );
	}

	public virtual void Clear()
	{
		clear();
	}

	protected virtual void clear()
	{
		if( m_panels != null ){
			for( int i=0; i<m_panels.Count; ++i ){
				if( m_panels[i] != null ){
					// Each panel is cleared with !m_isReserve before its GameObject is destroyed.
					m_panels[i].Clear( !m_isReserve );
					Destroy( m_panels[i].gameObject );
					m_panels[i] = null;
				}
			}
			m_panels = null;
		}

		if( m_canvasTrade != null ){
			m_canvasTrade = null;
		}
	}

	protected virtual void scroll_set()
	{
		if( m_panels != null && eScrollbar != null && eLayout != null ){
			eScrollbar.gameObject.SetActive( false );
			RectTransform layout = eLayout.GetComponent<RectTransform>();	// スクロールの大きさ
			RectTransform scroll_rect = eScrollRect.GetComponent<RectTransform>();
			if( layout != null && scroll_rect != null ){
				float layoutSize_height = 0;

				// スクロール領域の高さ計算
				layoutSize_height = (int)eLayout.cellSize.y * ( ( m_panels.Count + ( eLayout.constraintCount - 1 ) ) / eLayout.constraintCount ) + (int)eLayout.spacing.y * ( ( m_panels.Count + eLayout.constraintCount ) / eLayout.constraintCount );
				layout.sizeDelta = new Vector2( layout.sizeDelta.x, layoutSize_height );

				// 位置調整
				eScrollRect.vertical = true;
				// Content shorter than the view is stretched to the view's height, pinned at y 0,
				// and not scrollable. Taller content is offset by half the overflow, so 500
				// against a 400 view gives y -50.
				if( layoutSize_height < scroll_rect.sizeDelta.y ){
					layoutSize_height = scroll_rect.sizeDelta.y;
					eScrollRect.vertical = false;
					layout.sizeDelta = new Vector2( layout.sizeDelta.x, layoutSize_height );
					layout.localPosition = new Vector3( layout.localPosition.x, 0, layout.localPosition.z );
				}else{
					layout.localPosition = new Vector3( layout.localPosition.x, -( ( layoutSize_height - scroll_rect.sizeDelta.y ) / 2 ), layout.localPosition.z );
				}

				// スクロールバーの表示
				eScrollbar.gameObject.SetActive( ( ( scroll_rect.sizeDelta.y < layoutSize_height ) && true ) );
			}
		}
	}
}
