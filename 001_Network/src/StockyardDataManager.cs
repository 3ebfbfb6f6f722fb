using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 宿舎情報保持.
/// </summary>
public class StockyardDataManager
{
	/// <summary>
	///  宿舎遷移タイプ
	/// </summary>
	public enum StockyardType
	{
		DEFAULT = 0,		//通常
		FORMATION_EDIT,		//フォーメーション編集用
		PLAYER_SELL,		//移籍選別
	};

	/// <summary>
	/// 宿舎遷移タイプ
	/// </summary>
	public static StockyardType mType = StockyardType.DEFAULT;

	// -----------------------------------------------
	/// <summary>
	/// 所有選手保持
	/// </summary>
	private Dictionary<long, OwnedFootballerData>	m_ownedList = new Dictionary<long, OwnedFootballerData>();

	//------------------------------------------------
	/// <summary>
	/// インスタンス
	/// </summary>
	private static StockyardDataManager		m_instance = null;
	/// <summary>
	/// インスタンスの取得処理
	/// </summary>
	/// <value> インスタンス
	public static StockyardDataManager mInstance
	{
		get
		{
			// Created lazily on first access, so reading mInstance never returns null; a null
			// check on it always passes.
			if( m_instance == null )
			{
				m_instance = new StockyardDataManager();
			}
			return m_instance;
		}
	}
	/// <summary>
	/// 削除処理
	/// </summary>
	public static void Release()
	{
		if( m_instance != null )
		{
			// Exit clears and drops the dictionary before the reference goes, so the next
			// mInstance access builds a fresh, empty store.
			m_instance.Exit();
			m_instance = null;
		}
	}


	//----------------------------------------------------
	//----------------------------------------------------
	/// <summary>
	/// コンストラクタ.
	/// </summary>
	public StockyardDataManager()
	{
		Init();
	}
	/// <summary>
	/// 初期化処理.
	/// </summary>
	void Init()
	{
		// Keyed by player id, so each owned player is held at most once.
		m_ownedList = new Dictionary<long, OwnedFootballerData>();
	}
	/// <summary>
	/// 終了処理.
	/// </summary>
	void Exit()
	{
		if( m_ownedList != null )
		{
			m_ownedList.Clear();
			m_ownedList = null;
		}
	}
	/// <summary>
	/// リストに追加
	/// </summary>
	/// <param name="_data">追加データ.</param>
	public void Add( OwnedFootballerData _data )
	{
		if( _data != null )
		{
			// Indexer assignment: a second player with an existing id replaces the stored entry
			// instead of throwing on a duplicate key.
			m_ownedList[ _data.id ] = _data;
		}
	}
	/// <summary>
	/// リストに追加
	/// </summary>
	/// <param name="_list">追加データ.</param>
	public void AddList( List<OwnedFootballerData> _list )
	{
		if( _list == null )
			return;
		foreach( OwnedFootballerData work_fp in _list )
		{
			Add( work_fp );
		}
	}
	/// <summary>
	/// リストから削除
	/// </summary>
	/// <param name="_data">削除データ.</param>
	public void Remove( OwnedFootballerData _data )
	{
		if( _data != null )
		{
			// Removing an id that is not stored is a no-op.
			m_ownedList.Remove( _data.id );
		}
	}
	/// <summary>
	/// リストから削除
	/// </summary>
	/// <param name="_list">削除データ.</param>
	public void RemoveList( List<OwnedFootballerData> _list )
	{
		if( _list == null )
			return;
		foreach( OwnedFootballerData work_fp in _list )
		{
			Remove( work_fp );
		}
	}
	/// <summary>
	/// リストから取得.
	/// </summary>
	/// <returns>リストから取得.</returns>
	/// <param name="id">指定ID.</param>
	public OwnedFootballerData Get( long id )
	{
		// Returns null for an unknown id instead of throwing, so callers must check the result.
		if( m_ownedList.ContainsKey( id ) )
		{
			return m_ownedList[ id ];
		}
		//無かったらnull
		return null;
	}
}
