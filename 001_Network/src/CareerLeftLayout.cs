/*
 * Drives the left-hand panel of a career area selection screen: on the world tour tab it shows the
 * centered area's name and difficulty, and on the special area tab it shows a special area panel
 * with name, description, image and remaining time. Start finds the parent CareerAreaSelect and
 * its list switcher and registers callbacks for tab clicks, list swipes and detail panel
 * open/close. Those callbacks route into setSelectedAreaName and setAreaName, which cache the area
 * id, name, description and list type that the detail button and compliance text read later.
 * Whether a special area counts as selected is not stored separately but derived from
 * eSpecialAreaNameText being non-empty. A coroutine started on the first swipe callback refreshes
 * the remaining time every second.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CareerLeftLayout : MonoBehaviour
{
    /// <summary>
    /// Guards the one-time layout in the first swipe callback, so the initial show/hide runs
    /// without transitions and the remaining-time coroutine is started only once.
    /// </summary>
    private bool m_is1stLayouted = false;
    private CareerAreaSelect m_areaSelect = null;
    private CareerListSwitcher m_switcher = null;

    /// <summary>
    /// Uses the switcher's tab duration so the left panel animates in step with the tab switch.
    /// </summary>
    private static readonly float TRANSITION_DURATION_TAB       = CareerListSwitcher.TRANSITION_DURATION_TAB;
    /// <summary>
    /// Seconds between the refreshes done by updateRemainingTime.
    /// </summary>
    private static readonly float REMAINING_TIME_UPDATE_INTERVAL = 1.0f;

    public  Image        eDifficultyImage        = null;
    public  Text         eDifficultyText         = null;
    public  GameObject   eDifficultyArrow        = null;

    public  Text         eAreaNameText           = null;
    /// <summary>
    /// The panel's RawImage receives the special area texture in setSpecialAreaImage; it returns
    /// without changes if the panel has none.
    /// </summary>
    public  GameObject   eSpecialAreaPanel       = null;
    public  Texture      eSpecialAreaDefImage    = null;
    /// <summary>
    /// Bundle and texture names last applied to the special panel image; setSpecialAreaImage skips
    /// reloading when both are unchanged.
    /// </summary>
    private string       m_prevSpecialAreaAssetName   = null;
    private string       m_prevSpecialAreaTextureName = null;

    public GameObject    eAreaName               = null;  // AreaName(TAB)
    public GameObject    eDifficulty             = null;  // 難易度

    public Text          eSpecialAreaNameText    = null;
    public TextTruncator eSpecialAreaDescTextTruncator = null;
    public GameObject    eRemainingTimeUI        = null;
    public RemainingTime eRemainingTime          = null;

    public Button        eHelpButton             = null;

    /// <summary>
    /// Cached from the last centered or expanded panel; RegulationComplianceText reads m_listType
    /// and m_areaID, and OnClickDetailButton reads the name and description.
    /// </summary>
    private CareerListSwitcher.ListType m_listType    = 0;
    private int    m_areaID          = 0;
    private string m_areaName        = string.Empty;
    private string m_areaDescription = string.Empty;

	private void Start ()
	{
        // If no CareerAreaSelect is found above this object, no switcher callbacks are registered
        // and only the final panel setup of Start runs.
        m_areaSelect = base.GetComponentInParent<CareerAreaSelect>();
        if( m_areaSelect != null )
        {
            m_switcher = m_areaSelect.ListSwitcher;
        }

        if( m_areaSelect != null && m_switcher != null )
        {
            //--------------------------------------------------
            // タブ切り替え時の処理
            m_switcher.SetOnClickTabCallback( () =>
            {
                // First tab callback (logged as tab 1): area name and difficulty are activated
                // before their enter fade so the fade is visible.
                setDispAreaAndDifficulty( true );

                // An open special panel pops out; its completion clears the name text, which
                // deselects it, and deactivates the panel.
                if( isSpecialAreaSelected == true )
                {
                    CareerListTransition.Attach( eSpecialAreaPanel )
                        .StartTransition( CareerListTransition.TransitionType.EXIT_POPUP
                                        , CareerListTransition.AccordionPivot.RIGHT
                                        , () => { isSpecialAreaSelected = false; eSpecialAreaPanel.SetActive( false ); }
                                        , TRANSITION_DURATION_TAB
                                        );
                }
                // The completion re-checks the selection because the special panel may still be
                // selected when this fade ends.
                CareerListTransition.Attach( eAreaName )
                    .StartTransition( CareerListTransition.TransitionType.ENTER_FADE
                                    , CareerListTransition.AccordionPivot.RIGHT
                                    , () => { if( isSpecialAreaSelected == true ) { eSpecialAreaPanel.SetActive( false ); } }
                                    , TRANSITION_DURATION_TAB
                                    );
                CareerListTransition.Attach( eDifficulty )
                    .StartTransition( CareerListTransition.TransitionType.ENTER_FADE
                                    , CareerListTransition.AccordionPivot.RIGHT
                                    , null
                                    , TRANSITION_DURATION_TAB
                                    );
                // Shows the earth view alongside the world tour content; the second callback hides
                // it.
                CareerEarthManager.Show( true );
                // Flurry用ログ送信（Tab1のみ通過点）
                BellevoFlurryManager.FlurryLogEventCareer( 1 );
            }
            , () =>
            {
                // Second tab callback (logged as tab 2); if an invalid time-limited area was
                // switched to a normal area, it returns before any transition is started.
                if( m_areaSelect != null )
                {
                    // 無効な期間限定エリアを強制的に切り替え。
                    if( m_areaSelect.ChangeInvalidEventAreaToNormalArea() == true )
                    {
                        return;
                    }
                }
                
                if( isSpecialAreaSelected == true )
                {
                    // The panel is activated before its popup so the enter animation can play.
                    eSpecialAreaPanel.SetActive( true );
                    CareerListTransition.Attach( eSpecialAreaPanel )
                        .StartTransition( CareerListTransition.TransitionType.ENTER_POPUP
                                        , CareerListTransition.AccordionPivot.RIGHT
                                        , null
                                        , TRANSITION_DURATION_TAB
                                        );
                }
                // Area name and difficulty are deactivated only when the fade-out completes, so
                // they stay visible while fading.
                CareerListTransition.Attach( eAreaName )
                    .StartTransition( CareerListTransition.TransitionType.EXIT_FADE
                                    , CareerListTransition.AccordionPivot.RIGHT
                                    , () =>
                                    {
                                        setDispAreaAndDifficulty( false );
                                    }
                                    , TRANSITION_DURATION_TAB
                                    );
                CareerListTransition.Attach( eDifficulty )
                    .StartTransition( CareerListTransition.TransitionType.EXIT_FADE
                                    , CareerListTransition.AccordionPivot.RIGHT
                                    , null
                                    , TRANSITION_DURATION_TAB
                                    );
                CareerEarthManager.Hide( true );
                // Flurry用ログ送信（Tab2のみ通過点）
                BellevoFlurryManager.FlurryLogEventCareer( 2 );
            }
            , null
            , false );

            //--------------------------------------------------
            // 各タブ内でリスト要素をスワイプしたときのコールバック
            m_switcher.SetOnSwitchListCallback( (scroll_transes, scroll_rect, tab_mode, list_type) =>
            {
                // The first swipe sets visibility directly from the switcher's starting tab; every
                // later swipe skips this block.
                if( m_is1stLayouted == false )
                {
                    // 初回のみ処理通過
                    m_is1stLayouted = true;

                    // 画面切り替え演出なしで、表示状態を切り替え
                    setDispAreaAndDifficulty( tab_mode == CareerListSwitcher.TabMode.WORLDTOUR );
                    // Exactly one of the two layouts ends up active: the special panel only on the
                    // special area tab, area name and difficulty only on world tour.
                    eSpecialAreaPanel.SetActive( tab_mode == CareerListSwitcher.TabMode.SPECIALAREA );

                    // 残り時間(未表示)が1秒毎に更新していく処理
                    StartCoroutine( updateRemainingTime() );

                    // 地球儀表示
                    if( tab_mode == CareerListSwitcher.TabMode.WORLDTOUR )
                    {
                        // The earth view is shown on the first layout only when starting on world
                        // tour.
                        CareerEarthManager.Show( true );
                    }
                }

                // 現在中央にあるAreaName
                setSelectedAreaName( scroll_transes, tab_mode, list_type );

                // 難易度フィルター矢印表示非表示（現在中央にあるAreaNameにより切替）
                setDispDifficultyArrow( tab_mode, list_type );

                // 表示するイメージとテキストをセット
                setDifficultyImageAndText( (CareerListSwitcher.Difficulty)( m_areaSelect.CurrentDifficulty - 1 ) );
            } );

            //--------------------------------------------------
            // パネルをフェードインする直前に呼ばれる
            m_switcher.SetOnOpenCloseDetailPanel( (expand_trans, tab_mode, list_type, retain_left_panel) =>
            {
                // Runs before the expanded panel fades in, updating the left panel from that
                // panel's area data.
                CareerAreaItemPanel expand_panel = expand_trans.GetComponent<CareerAreaItemPanel>();
                if( expand_panel != null )
                {
                    setAreaName( expand_panel.ContentArea, tab_mode, list_type );
                }
            }
            , (expanded_trans, tab_mode, list_type, close_immediately, retain_left_panel) =>
            {
                // World tour and league lists keep the left panel when a detail panel closes.
                bool is_worldtour_tab = ( tab_mode == CareerListSwitcher.TabMode.WORLDTOUR );
                bool is_league_list   = ( tab_mode == CareerListSwitcher.TabMode.SPECIALAREA && list_type == CareerListSwitcher.ListType.LEAGUE );
                // Example: special area tab, a non-league list and retain_left_panel false gives
                // retain false, so the special panel fades out.
                bool retain           = ( retain_left_panel || is_worldtour_tab || is_league_list );
                if( retain == false )
                {
                    // 特別区画タブにて、リーグ以外の場合
                    transitSpecialAreaPanel( true );
                }
            } );
        }

        // ここで一度登録しておかないと、起動時に勝手にアクティブになる
        eSpecialAreaPanel.SetActive( false );

        // 初回通過時のAreaNameをセット
        setDispAreaAndDifficulty( false );
    }

    //--------------------------------------------------
    // 難易度選択矢印ボタンクリック
    public void OnDifficultyArrawClick( int left_or_right )
    {
        // Does nothing until Start has found both the area selector and the switcher.
        if( m_areaSelect == null ||
            m_switcher   == null )
        {
            return;
        }

        // 選択が無い、または一つしかなければ、処理をしない
        if( m_areaSelect.DifficultyCount <= 1 )
        {
            // With zero or one difficulty there is nothing to switch, so no sound is played
            // either.
            return;
        }

        // SE再生
        Sound.PlayDecideSE();

        // ContentModeの変更
        m_switcher.ContentHoldMode();

        // 対象リストの取得
        int difficulty_id = m_areaSelect.SwitchDifficulty( left_or_right == 1 ); // 右は 1
        // left_or_right of 1 means right; the id returned by the selector is mapped by the
        // switcher to the enum used for the image and text.
        CareerListSwitcher.Difficulty difficulty_list = m_switcher.SwitchDifficultyList( difficulty_id );

        // 表示するイメージとテキストをセット
        setDifficultyImageAndText( difficulty_list );
    }

    //--------------------------------------------------
    // ヘルプボタンクリック
    public void OnHelpButtonClick()
    {
        // Help handling is delegated to the area selector.
        if( m_areaSelect != null )
        {
            m_areaSelect.OnButtonClickHelp();
        }
    }

    //--------------------------------------------------
    // 詳細ボタンクリック
    public void OnClickDetailButton()
    {
        // SE再生
        Sound.PlayDecideSE();

        // エリア名、詳細を表示する
        string areaText = m_areaDescription.Replace( "\\n", "\n" );

        // コンプライアンステキスト取得
        string complianceText = RegulationComplianceText();

        // OKのみのダイアログ表示
        string dlgMessageText = string.Format
            ( "{0}\n\n{1}\n\n{2}\n"
            , m_areaName
            , areaText
            , complianceText
            );
        // The message is name, description and compliance text separated by blank lines; literal
        // backslash-n sequences in the description become real newlines, and the empty callback
        // means OK only closes the dialog.
        DialogManager.mInstance.CallAppliDialogBase( dlgMessageText, BaseDialog.ButtonType.Ok, ( dialog, result ) =>
        {
        } );
    }

    //--------------------------------------------------
    // 対象エリアのコンプライアンステキスト取得
    private string RegulationComplianceText()
    {
        // Stays empty when there are no leagues to describe.
        string text = string.Empty;

        bool match_raid = ( GameStateManager.mIsCareerMatchType == GameStateManager.CareerMatchType.Raid );
        // The rule-book match type follows the global career match type: raid or normal career
        // match.
        TheGame.MatchType match_type = ( match_raid == true ) ? TheGame.MatchType.CareerRaidMatch : TheGame.MatchType.CareerMatch;
        // Zero means no specific league; texts are then built for every league of the cached area.
        int selectedLeageId = 0;
 
        // リーグ情報取得
        if( m_listType == CareerListSwitcher.ListType.LEAGUE )
        {
            // Only the league list asks the data manager for the selected league; if that returns
            // 0 it also falls back to all leagues.
            selectedLeageId = CareerDataManager.Instance.GetLeagueId();
        }
        
        // リーグ情報群の作成
        CareerLeaguesData[] leagues = null;
        if( selectedLeageId == 0 )
        {
            leagues = CareerLeaguesDataManager.MakeList( m_areaID );
            // The area's leagues are processed in reverse of MakeList's order, e.g. [A, B, C]
            // gives text for C, then B, then A.
            leagues = leagues.Reverse().ToArray(); 
        }
        else
        {
            // リーグ指定
            leagues = new CareerLeaguesData[] { CareerLeaguesDataManager.Get( selectedLeageId  ) };
        }

        // is_1st_turn is true only for the first league's call and false for all later ones.
        bool is_1st_turn = true;
        foreach( CareerLeaguesData league in leagues )
        {
            bool ref_flag = false;
            // Each league's rule-book text is appended; ref_flag is fresh per league and its value
            // is discarded.
            text += new RegulationLogic().GetRuleBookText
                    (
                       match_type
                     , league.id
                     , CupType.None
                     , true
                     , false
                     , ref ref_flag
                     , false
                     , is_1st_turn
                     , false
                    );

            is_1st_turn = false;
        }

        return text;
    }

    //--------------------------------------------------
    // エリア名、大陸名を設定
    private void setSelectedAreaName( LinkedList<RectTransform> scroll_transes, CareerListSwitcher.TabMode tab_mode, CareerListSwitcher.ListType list_type )
    {
        // A null or empty scroll list leaves all cached values and UI unchanged.
        if( scroll_transes == null || scroll_transes.Count == 0 )
        {
            return;
        }

        // 一番手前にある中央化されたパネルのエリア名を取得
        CareerAreaItemPanel centeringPanel = scroll_transes.First.Value.GetComponent<CareerAreaItemPanel>();
        
        // The centered panel is taken from the first node of the scroll list.
        if( m_areaSelect == null || centeringPanel == null )
        {
            return;
        }
        
        var centeringArea = centeringPanel.ContentArea;
        if( centeringArea == null )
        {
            return;
        }

        CareerAreasData centeringAsset = null;
        // In the league list the centered item's mId is a league id, mapped to its career area.
        if( list_type == CareerListSwitcher.ListType.LEAGUE )
        {
            CareerLeaguesData leagueAsset = CareerLeaguesDataManager.Get( centeringArea.mId );
            if( leagueAsset != null )
            {
                centeringAsset = CareerAreasDataManager.Get( leagueAsset.career_area_id );
            }
        }
        else if( tab_mode == CareerListSwitcher.TabMode.SPECIALAREA )
        {
            //--------------------------------------------------
            // 特別区画テキストのチェック
            if( isSpecialAreaSelected == true )
            {
                // Checks whether the displayed special area name still matches any panel in the
                // scroll list; if none matches, it is deselected.
                bool hilight = false;
                foreach( RectTransform scroll_trans in scroll_transes )
                {
                    CareerAreaItemPanel hilightPanel = scroll_trans.GetComponent<CareerAreaItemPanel>();
                    if( hilightPanel == null )
                    {
                        // A missing panel, area or area asset ends the whole method, not just this
                        // loop.
                        return;
                    }

                    AreaObject.AreaParam hilightArea = hilightPanel.ContentArea;
                    if( hilightArea == null )
                    {
                        return;
                    }

                    CareerAreasData areaAsset = CareerAreasDataManager.Get( hilightArea.mId );
                    if( areaAsset == null )
                    {
                        return;
                    }

                    // Matching is by displayed name text against the area asset's name.
                    if( eSpecialAreaNameText.text == areaAsset.name )
                    {
                        hilight = true;
                        break;
                    }
                }

                if( hilight == false )
                {
                    // 一致するものが見つからないとき。
                    isSpecialAreaSelected = false;
                }
            }

            if( isSpecialAreaSelected == false )
            {
                // A deselected special area hides its panel immediately, without a transition.
                eSpecialAreaPanel.SetActive( false );
            }
        }

        // centeringAsset is assigned only in the league branch, so for any other list type the
        // method ends here, fading out a still-selected special panel on the special area tab.
        if( centeringAsset == null )
        {
            if( tab_mode == CareerListSwitcher.TabMode.SPECIALAREA )
            {
                if( isSpecialAreaSelected == true )
                {
                    transitSpecialAreaPanel( true ); // true: フェードアウト
                }
            }
            return;
        }

        // Cached so the detail dialog and compliance text describe the area shown last.
        m_listType   = list_type;

        m_areaID          = centeringAsset.id;
        m_areaName        = centeringAsset.name;
        m_areaDescription = centeringAsset.text;

        if( tab_mode == CareerListSwitcher.TabMode.WORLDTOUR )
        {
            eAreaNameText.text = centeringAsset.name;

            // The earth view turns toward the centered area on world tour.
            CareerEarthManager.LookAtAreaById( centeringAsset.id );
        }
        else if( tab_mode == CareerListSwitcher.TabMode.SPECIALAREA )
        {
            // A panel that is not yet selected fades in; writing the name below then marks it
            // selected.
            if( isSpecialAreaSelected == false )
            {
                transitSpecialAreaPanel( false );
            }
            
            eSpecialAreaNameText.text = centeringAsset.name;
            eSpecialAreaDescTextTruncator.SetText( centeringAsset.text );

            setSpecialAreaImage( null, tab_mode, centeringAsset );

            // The area id is stored on the selector so the coroutine keeps refreshing the same
            // area's time each second.
            if( string.IsNullOrEmpty( centeringAsset.name ) == false )
            {
                int areaId = centeringAsset.id;
                m_areaSelect.RemainingTimeAreeaId = areaId;
                setReminingTime( areaId );
            }
            else
            {
                // Without an area name, both the timer and its UI are hidden.
                eRemainingTime.gameObject.SetActive( false );
                eRemainingTimeUI.SetActive(false);
            }
        }
    }

    //--------------------------------------------------
    // パネルをフェードインする直前に呼ばれる
    private void setAreaName( AreaObject.AreaParam area_param, CareerListSwitcher.TabMode tab_mode, CareerListSwitcher.ListType list_type )
    {
        if( m_areaSelect == null ||
            area_param   == null )
        {
            return;
        }

        // Defaults come from the expanded panel; the league list replaces them with the league's
        // career area.
        int    area_id            = area_param.mId;
        string area_name          = area_param.mName;
        string area_desc          = area_param.mSpecialAreaDescText;
        CareerAreasData area_data = null;

        if( list_type == CareerListSwitcher.ListType.LEAGUE )
        {
            CareerLeaguesData leagueAsset = CareerLeaguesDataManager.Get( area_param.mId );
            if( leagueAsset == null )
            {
                // A missing league or area returns early, before any value is cached.
                return;
            }
            area_id    = leagueAsset.career_area_id;
            area_data = CareerAreasDataManager.Get( area_id );
            if( area_data == null )
            {
                return;
            }
            area_name = area_data.name;
            area_desc = area_data.text;
        }

        m_listType   = list_type;

        m_areaID          = area_id;
        m_areaName        = area_name;
        m_areaDescription = area_desc;

        if( tab_mode == CareerListSwitcher.TabMode.WORLDTOUR )
        {
            eAreaNameText.text = area_name;

            CareerEarthManager.LookAtAreaById( area_id );
        }
        else if( tab_mode == CareerListSwitcher.TabMode.SPECIALAREA )
        {
            if( isSpecialAreaSelected == false )
            {
                transitSpecialAreaPanel( false );
            }

            eSpecialAreaNameText.text = area_name;
            eSpecialAreaDescTextTruncator.SetText( area_desc );
            if( list_type == CareerListSwitcher.ListType.LEAGUE )
            {
                // For leagues the area data is passed instead, so setSpecialAreaImage uses the
                // AREA_EVENT image of the area rather than the league panel's own.
                area_param = null;
            }
            setSpecialAreaImage( area_param, tab_mode, area_data );

            // Stores the area id on the selector and passes the same id for the immediate refresh.
            setReminingTime( m_areaSelect.RemainingTimeAreeaId = area_id );
        }
    }

    //--------------------------------------------------
    // 特別エリア左パネルのトランジションを切り替え
    private void transitSpecialAreaPanel( bool fade_out = false )
    {
        // true selects the exit accordion, false the enter accordion.
        CareerListTransition.TransitionType transition_type = fade_out ? CareerListTransition.TransitionType.EXIT_FADE_ACCORDION : CareerListTransition.TransitionType.ENTER_FADE_ACCORDION;
        // Only a fade-out deselects and deactivates the panel when it finishes.
        System.Action transition_complete_action            = () =>
        {
            // フェードアウト時に終了時に非表示にする
            if( fade_out == true )
            {
                isSpecialAreaSelected = false;
                eSpecialAreaPanel.SetActive( false );
            }
        };

        eSpecialAreaPanel.SetActive( true );
        // The panel is activated and its scale reset to one before each transition, whatever an
        // earlier transition left on it.
        eSpecialAreaPanel.transform.localScale = Vector3.one;

        // アニメーションありで左パネルを切り替える
        CareerListTransition.Attach( eSpecialAreaPanel )
            .StartTransition( transition_type
                            , CareerListTransition.AccordionPivot.RIGHT
                            , transition_complete_action
                            , TRANSITION_DURATION_TAB
                            );
    }

    //--------------------------------------------------
    // 特別エリア用の画像セット
    // 初期化時の最初のタブによっては、
    // 切り替えの時に[アドベンチャー -> ３つ星]という呼ばれ方をするので、
    // 基本最初に呼ぶ処理は別に記述したほうが良い
    private void setSpecialAreaImage( AreaObject.AreaParam area_param, CareerListSwitcher.TabMode tab_mode, CareerAreasData area_data = null )
    {
        // The special image is never touched on the world tour tab.
        if( m_areaSelect == null ||
            tab_mode     == CareerListSwitcher.TabMode.WORLDTOUR )
        {
            return;
        }

        // 取得したものがnullの場合は
        // デフォルト表示
        var rimg = eSpecialAreaPanel.GetComponent<RawImage>();
        if( rimg == null )
        {
            return;
        }
        if( area_param == null &&
            area_data  == null )
        {
            // With no area data at all the default texture is shown.
            rimg.texture = eSpecialAreaDefImage;
            return;
        }
        AreaObject.PanelType panel_type;
        int no;
        string panelImage;
        // Area data takes precedence and always uses the AREA_EVENT panel type; otherwise the
        // panel's own type, bundle number and image name are used.
        if( area_data != null )
        {
            panel_type = AreaObject.PanelType.AREA_EVENT;
            no = area_data.panel_image_assetbundle_no;
            panelImage = area_data.panel_image;
        }
        else if( area_param != null )
        {
            panel_type = area_param.mPanelType;
            no = area_param.mAssetbundleNo;
            panelImage = area_param.mPanelImage;
        }
        else
        {
            return;
        }

        // Texture名の作成
        string asset_name = string.Format( AreaObject.GetAssetName( (int)panel_type )
                                         , no
                                         );
        // The asset name comes from the panel type's format string filled with the bundle number.
        if( string.IsNullOrEmpty( asset_name ) )
        {
            return;
        }

        // パネル画像の更新は必要なときのみ（戻ってきた時にばっと背景が戻ったりして気持ちが悪い）
        if( m_prevSpecialAreaAssetName   == asset_name &&
            m_prevSpecialAreaTextureName == panelImage )
        {
            return;
        }
        // The names are recorded before loading, so a later call with the same pair returns
        // without loading again.
        m_prevSpecialAreaAssetName   = asset_name;
        m_prevSpecialAreaTextureName = panelImage;

        // Textureを取得
        Texture eSpecialAreaImage = null;
        // The bundle is loaded only if it exists locally; if it or the texture is missing, the
        // default texture is used.
        if( AssetBundleLoader.mInstance.IsExistFile( asset_name ) )
        {
            AssetBundle ab = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal( asset_name );
            if( ab != null )
            {
                eSpecialAreaImage = ab.LoadAsset<Texture>( panelImage );
            }
        }

        // デフォルトかセット
        rimg.texture = ( eSpecialAreaImage != null ) ? eSpecialAreaImage : eSpecialAreaDefImage;
    }

    //--------------------------------------------------
    // 難易度（イメージとテキスト）をセット
    private void setDifficultyImageAndText( CareerListSwitcher.Difficulty difficulty )
    {
        // INVALID leaves the current image and text as they are.
        if( difficulty == CareerListSwitcher.Difficulty.INVALID )
        {
            return;
        }

        // Example: enum value 2 gives CareerModeId 3; the swipe callback passes CurrentDifficulty
        // minus 1, so a CurrentDifficulty of 3 round-trips to id 3.
        int careerModeID = (int)difficulty + 1; //  実際に使用している CareerModeId

        CareerModeData difficultyAsset = CareerModesDataManager.Get( careerModeID );
        if( difficultyAsset != null )
        {
            // The name is set even if the sprite cannot be loaded, in which case the previous
            // sprite stays.
            eDifficultyText.text = difficultyAsset.name;

            string assetname = string.Format
            ( AreaObject.GetAssetName( (int)AreaObject.PanelType.DIFFICULTY )
            , difficultyAsset.panel_image_assetbundle_no
            );

            if( string.IsNullOrEmpty( assetname ) )
            {
                return;
            }

            // Textureを取得
            if( AssetBundleLoader.mInstance.IsExistFile( assetname ) )
            {
                AssetBundle ab = AssetBundleLoader.mInstance.LoadAssetBundleFromLocal( assetname );
                if( ab != null )
                {
                    Sprite image = ab.LoadAsset<Sprite>( difficultyAsset.panel_image );
                    if( image != null )
                    {
                        eDifficultyImage.sprite = image;
                    }
                }
            }

        }
    }

    /// <summary>
    /// 特別区画パネルの残り時間を更新する
    /// </summary>
    /// <returns></returns>
    IEnumerator updateRemainingTime()
    {
        // Runs for as long as Unity keeps the coroutine alive, reading RemainingTimeAreeaId on
        // every pass, so an id set by setSelectedAreaName or setAreaName is used within one
        // interval.
        while( true )
        {
            setReminingTime(m_areaSelect.RemainingTimeAreeaId);
            yield return new WaitForSeconds( REMAINING_TIME_UPDATE_INTERVAL );
        }
    }

    /// <summary>
    /// 難易度フィルター矢印表示非表示（現在中央にあるAreaNameにより切替）
    /// </summary>
    private void setDispDifficultyArrow( CareerListSwitcher.TabMode tab_mode, CareerListSwitcher.ListType list_type )
    {
        // The arrow is left untouched on the special area tab.
        if( m_areaSelect == null ||
            tab_mode     == CareerListSwitcher.TabMode.SPECIALAREA )
        {
            return;
        }

        // 難易度フィルター矢印表示非表示
        int difficulty_count  = m_areaSelect.DifficultyCount;
        // Example: three difficulties in a league list gives false, because league lists never
        // show the arrow.
        bool is_disp_diff_arw = ( difficulty_count > 1 ); // 1つでなければ表示
        if( list_type == CareerListSwitcher.ListType.LEAGUE )
        {
            is_disp_diff_arw = false;
        }

        eDifficultyArrow.SetActive( is_disp_diff_arw );
        // The difficulty image is shown whenever at least one difficulty exists, independent of
        // the arrow.
        eDifficultyImage.gameObject.SetActive( difficulty_count > 0 ); // 難易度はローカルで持っているので0件の場合を考慮してもOK
    }

    /// <summary>
    /// エリア名と難易度の表示切替
    /// </summary>
    /// <param name="is_active"></param>
    private void setDispAreaAndDifficulty( bool is_active )
    {
        // Area name and difficulty are always shown or hidden together.
        eAreaName.SetActive(   is_active );
        eDifficulty.SetActive( is_active );
    }

    /// <summary>
    /// 残り時間を表示
    /// </summary>
    /// <param name="area_id"></param>
    private void setReminingTime( int area_id = 0 )
    {
        // エリアIDが指定されていなかった場合
        if( area_id == 0 )
        {
            // An id of 0 falls back to the entered event area, if any; otherwise it stays 0.
            if( m_areaSelect.EntriedEventAreaId != null )
            {
                // エントリー済みのエリアIDを元に、残り時間を取得する
                area_id = (int)m_areaSelect.EntriedEventAreaId;
            }
        }

        bool timer_disp = false;
        System.TimeSpan timeSpan;
        // The timer is configured only when a remaining time is available for the area.
        if( m_areaSelect.GetSpecialAreaRemainingTime( out timeSpan, area_id ) == true )
        {
            timer_disp = true;
            eRemainingTime.SetType(RemainingTime.RemainingType.DETAIL_MINUTE, RemainingTime.WarningType.HOUR_1);
            eRemainingTime.SetTimer(timeSpan, true);
        }

        // Visibility starts from whether an entry exists, and any positive id makes it true.
        bool current_area_disp = m_areaSelect.EntriedEventAreaId != null;
        if( 0 < area_id )
        {
            current_area_disp = true;
        }

        // 残り時間非表示
        if( string.IsNullOrEmpty( eSpecialAreaNameText.text ) == true )
        {
            // An empty special area name hides the time.
            current_area_disp = false;
        }

        if( timeSpan.TotalSeconds <= 0 )
        {
            // A non-positive time span replaces the earlier result with whether a timer was
            // obtained, overriding the empty-name check above.
            current_area_disp = timer_disp;
        }

        if( eRemainingTime.IsDisplay( timeSpan ) == false )
        {
            // The timer's own display rule for the span has the final say.
            current_area_disp = false;
        }

        // Both objects change only when the timer's active state differs from the computed value.
        if( eRemainingTime.CachedG.activeSelf != current_area_disp ) 
        {
            eRemainingTime.CachedG.SetActive( current_area_disp );
            eRemainingTimeUI.SetActive( current_area_disp );
        }
    }

    /// <summary>
    /// 選択特別区画の有無
    /// </summary>
    private bool isSpecialAreaSelected
    {
        // Selected means the special area name text is non-empty; setting true has no effect, and
        // selection happens only when a name is written to the text.
        get{ return ( string.IsNullOrEmpty( eSpecialAreaNameText.text ) == false ); }
        set{
            // 文字を空にして選択なしにする
            if( value == false )
            {
                eSpecialAreaNameText.text = string.Empty;
            }
        }
    }
}
