/*
 * Tracks a single mouse or touch press across frames and turns it into four readings: movement per
 * frame, a swipe measured from the press position to the current position, a flick that latches
 * once the swipe reaches e_FlickRange, and a trail of points. Update reads Unity's Mouse0 state
 * once per frame and keeps raw screen-pixel values and canvas-fitted values side by side in Param
 * objects; the query methods only read what the last Update stored. Init(false) runs on each new
 * press and clears swipe and flick data but keeps the trail, while Init() also replaces the trail
 * list. Positions pass through FitCanvasSize, so SetCanvasSize has to run before the readings are
 * in the wanted canvas units.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


/// <summary>
/// PC、スマートフォンどちらにも対応した入力判定スクリプト。
/// スワイプとフリックをメインに判定する。
/// </summary>
public class Flick : MonoBehaviour
{

    /// <summary>
    /// One measurement between two points: start and end positions, their difference, the
    /// straight-line length, and that length divided by an elapsed time.
    /// </summary>
    public class Param
    {
        public Vector3	position_start;	//タッチ開始位置
        public Vector3	position_end;	//タッチ終了位置
        public Vector3	position_delta;	//タッチ移動量
        public float	distance_delta;	//タッチ移動距離
        public float	power_delta;	//タッチ移動速度
    };

    // カメラで映るUIオブジェクトなどを原点とした座標系を想定していない2次元空間で、タッチを補正するための変数
    [NonSerialized]
    public Vector3 e_CanvasBaseSize = new Vector3(CommonParam.GAME_SCREEN_WIDTH, CommonParam.GAME_SCREEN_HEIGHT, 0.0f);
    // タッチを有効になる移動距離
    public float e_FlickRange   = 150.0f;
    
    /// <summary>
    /// Set only on the frame the button goes down.
    /// </summary>
    private bool    m_push;
    /// <summary>
    /// True on every frame the button is held, including the press frame.
    /// </summary>
    private bool    m_press;
    /// <summary>
    /// Stays true from the press until the next Init or a paused frame, so IsTouched keeps
    /// reporting a release on later frames.
    /// </summary>
    private bool    m_pushed;

    // 生のタッチ描写用
    private Param   m_now_raw_param;
    /// <summary>
    /// Frame-to-frame movement in canvas units, read by IsDelta and the GetDelta methods; the raw
    /// twin above holds the same in screen pixels.
    /// </summary>
    private Param   m_now_fit_param;
    
    // スワイプ計算用
    private Param   m_raw_param;
    /// <summary>
    /// Swipe from the press position to the latest held position in canvas units; m_raw_param holds
    /// the same in screen pixels.
    /// </summary>
    private Param   m_fit_param;
    private float   m_time;
    /// <summary>
    /// Time.time at the press; m_time_end is Time.time on the latest held frame.
    /// </summary>
    private float   m_time_start;
    private float   m_time_end;
    /// <summary>
    /// Time.time of the previous pass that reached the end of Update, used as the elapsed-time
    /// fallback when a span comes out zero.
    /// </summary>
    private float   m_last_time;
    /// <summary>
    /// Seconds from the press to the latest held frame, with the fallback applied in Update.
    /// </summary>
    private float   m_time_delta;

    // フリック検知用変数
    private bool    m_flick;
    /// <summary>
    /// Copied from the swipe start positions when the flick latches, so flick deltas are measured
    /// from the press position rather than from where the threshold was crossed.
    /// </summary>
    private Vector3 m_raw_flick_position_start; 
    private Vector3 m_raw_flick_position_delta;	
    private Vector3 m_fit_flick_position_start; 
    private Vector3 m_fit_flick_position_delta;	
    private float   m_fit_flick_distance_delta;
    private float   m_fit_flick_power_delta;
    /// <summary>
    /// Time.time of the frame on which the flick latched.
    /// </summary>
    private float   m_time_start_flick;
    private float   m_time_delta_flick;
    /// <summary>
    /// Trail of canvas-fitted positions; GetLocus hands out this same list object, so later appends
    /// are visible to the caller.
    /// </summary>
    private List<Vector3> m_locus;
    /// <summary>
    /// When true, the next moving frame replaces the list with an empty one instead of appending to
    /// it.
    /// </summary>
    private bool    m_new_locus;
    /// <summary>
    /// While true, Update neither appends to nor replaces the trail; a paused frame or Init()
    /// clears it.
    /// </summary>
    private bool    m_locus_lock;
                    
                    
    /// <summary>
    /// Creates the four Param objects before Init so that the resets inside Init reach them; Start
    /// runs Init once more.
    /// </summary>
    void Awake()
    {
        m_now_raw_param = new Param();
        m_now_fit_param = new Param();
        m_raw_param     = new Param();
        m_fit_param     = new Param();

        Init();
    }


    void Start()
    {
        Init();
    }


    void Update()
    {
        // While the game is paused, drops the touch flags, starts a fresh unlocked trail and skips
        // all measuring, so a press held across the pause is not reported.
        if (Time.timeScale == 0) {
            m_push          = false;
            m_press         = false;
            m_pushed        = false;
            m_new_locus     = true;
            m_locus_lock    = false;
            m_locus         = new List<Vector3>();
            return;
        }
        
        // Press frame: clears swipe and flick data from the previous press but keeps the trail,
        // since Init(false) leaves it alone.
        if (Input.GetKeyDown(KeyCode.Mouse0)) {
            Init(false);
            m_push      = true;
            m_press     = true;
            m_pushed    = true;
        }else if (Input.GetKey(KeyCode.Mouse0)) {
            m_push      = false;
            m_press     = true;
        }else if (Input.GetKeyUp(KeyCode.Mouse0)) {
            m_push      = false;
            m_press     = false;
            // A release with no recorded press, for example one whose press happened while paused,
            // still clears leftover swipe data.
            if (!m_pushed)  Init(false);
        }else {
            // No button event this frame: most frames return here; only when push and press are
            // both still set are they cleared and one more measuring pass runs.
            if (!m_push || !m_press) return;
            m_push      = false;
            m_press     = false;
        }
        
        // Every time below comes from this one value, so all measurements in a pass share the
        // frame's timestamp.
        m_time  = Time.time;

        // On the press frame the end is set to the current position first, so the next line copies
        // it into start and the movement comes out zero instead of a jump from the last release
        // point.
        if (m_push) m_now_raw_param.position_end = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z);
        m_now_raw_param.position_start  = m_now_raw_param.position_end;                                                    
        m_now_raw_param.position_end    = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z);       
        m_now_raw_param.position_delta  = m_now_raw_param.position_end - m_now_raw_param.position_start;               
        m_now_raw_param.distance_delta  = Vector3.Distance(m_now_raw_param.position_start, m_now_raw_param.position_end);       
        // This divides by the frame time.
        m_now_raw_param.power_delta     = (m_now_raw_param.distance_delta != 0)? m_now_raw_param.distance_delta / Time.deltaTime : 0;
        // Same seeding for the fitted values on the press frame.
        if (m_push) m_now_fit_param.position_end = FitCanvasSize(m_now_raw_param.position_end);

        m_now_fit_param.position_start  = m_now_fit_param.position_end; 
        // The fitted end is built from the raw start, which by this point holds the raw position
        // kept from the previous pass, or the current one on a press frame.
        m_now_fit_param.position_end    = FitCanvasSize(m_now_raw_param.position_start);       
        m_now_fit_param.position_delta  = m_now_fit_param.position_end - m_now_fit_param.position_start;               
        m_now_fit_param.distance_delta  = Vector3.Distance(m_now_fit_param.position_start, m_now_fit_param.position_end);       
        m_now_fit_param.power_delta     = (m_now_fit_param.distance_delta != 0)? m_now_fit_param.distance_delta / Time.deltaTime : 0;

        // 軌跡座標のセット
        if (m_now_fit_param.position_start != m_now_fit_param.position_end) {
            // The first moving frame after a reset only creates an empty list and adds no point;
            // points are appended from the next moving frame on.
            if (m_new_locus && !m_locus_lock) {
                m_locus     = new List<Vector3>();
                m_new_locus = false;
            }else if (m_locus != null && !m_locus_lock){
                m_locus.Add(m_now_fit_param.position_end);
            }
        }

        // タッチを押したときと離したときの大まかな判定
        if (m_press) {
            // On the press frame the start time and start positions are taken once; they stay
            // fixed until the next press.
            if (m_push) {
                m_time_start = m_time;
                if (m_raw_param != null) {
                    m_raw_param.position_start = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z);                   
                    if (m_fit_param != null) m_fit_param.position_start = FitCanvasSize(m_raw_param.position_start);
                }
                // && binds tighter than ||, so a new list is made when there is none, or when a
                // fresh trail is due and no lock is held.
                if (m_locus == null || m_new_locus && !m_locus_lock) {
                    m_locus     = new List<Vector3>();
                    m_new_locus = false;
                }
            }

            // Runs on every held frame including the press frame, so on the press frame start and
            // end are equal.
            m_time_end = m_time;
            if (m_raw_param != null) {
                m_raw_param.position_end    = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z);                       
                if (m_fit_param != null) m_fit_param.position_end   = FitCanvasSize(m_raw_param.position_end);
            }
        }

        // タッチ操作所要時間と調節
        m_time_delta = m_time_end - m_time_start;
        // On the press frame start and end times are equal, so the span becomes the time since the
        // previous pass; e.g. a press at 10.00 s after a pass at 9.98 s gives 0.02 s.
        if (m_time_delta <= 0) m_time_delta = m_time_end - m_last_time;

        // 細かい判定計算
        if (m_raw_param != null) {
            m_raw_param.position_delta      = m_raw_param.position_end - m_raw_param.position_start;             
            m_raw_param.distance_delta      = Vector3.Distance(m_raw_param.position_start, m_raw_param.position_end);     
            // Average speed over the whole swipe, e.g. 300 pixels in 0.5 s gives 600.
            m_raw_param.power_delta         = m_raw_param.distance_delta / m_time_delta;
        }
        if (m_fit_param != null) {
            m_fit_param.position_delta      = m_fit_param.position_end - m_fit_param.position_start;             
            m_fit_param.distance_delta      = Vector3.Distance(m_fit_param.position_start, m_fit_param.position_end);     
            m_fit_param.power_delta         = m_fit_param.distance_delta / m_time_delta;

            // フリック判定
            if (m_fit_param.distance_delta >= e_FlickRange && !m_flick && m_pushed) {
                m_flick             = true;
                // Flick time is counted from the latching frame, while flick positions are counted
                // from the press position.
                m_time_start_flick  = m_time_end;
                if (m_raw_param != null) m_raw_flick_position_start  = m_raw_param.position_start;
                m_fit_flick_position_start  = m_fit_param.position_start;
            }
        }

        // フリック操作のみ判定を細かくする
        if (m_flick) {
            // Zero on the latching frame, so like the swipe span it falls back to the time since
            // the previous pass.
            m_time_delta_flick              = m_time_end - m_time_start_flick;
            if (m_time_delta_flick <= 0) m_time_delta_flick = m_time_end - m_last_time;
            if (m_raw_param != null) m_raw_flick_position_delta    = m_raw_param.position_end - m_raw_flick_position_start;             
            if (m_fit_param != null) {
                // The flick start equals the swipe start, so while the latch holds this equals the
                // swipe delta of the same frame.
                m_fit_flick_position_delta      = m_fit_param.position_end - m_fit_flick_position_start;             
                m_fit_flick_distance_delta      = Vector3.Distance(m_fit_flick_position_start, m_fit_param.position_end);     
                m_fit_flick_power_delta         = m_fit_flick_distance_delta / m_time_delta_flick;
            }
        }

        // Stored only when a pass reaches this point, not on frames that returned early.
        m_last_time = m_time_end;
    }


    /// <summary>
    /// Clears the press flags, swipe values, times, flick latch and flick start positions. The
    /// per-frame Params, flick deltas, flick duration and m_last_time are left alone, so
    /// GetFlickPosition, GetFlickDistance, GetFlickPower and GetFlickTime keep the previous flick's
    /// values until a new one latches. locus_reset true also drops the trail and its lock.
    /// </summary>
    public void Init(bool locus_reset = true)
    {
        m_push      = false;
        m_press     = false;
        m_pushed    = false;

        if (m_raw_param != null) {
            m_raw_param.position_start  = Vector3.zero;
            m_raw_param.position_end    = Vector3.zero;
            m_raw_param.position_delta  = Vector3.zero;
            m_raw_param.distance_delta  = 0;
            m_raw_param.power_delta     = 0;
        }
        if (m_fit_param != null) {
            m_fit_param.position_start  = Vector3.zero;
            m_fit_param.position_end    = Vector3.zero;
            m_fit_param.position_delta  = Vector3.zero;
            m_fit_param.distance_delta  = 0;
            m_fit_param.power_delta     = 0;
        }

        m_time_start    = 0;
        m_time_end      = 0;
        m_time_delta    = 0;

        m_flick                 = false;
        m_raw_flick_position_start   = Vector3.zero;
        m_fit_flick_position_start   = Vector3.zero;
        m_time_start_flick      = 0;

        if (locus_reset) {
            m_new_locus     = true;
            m_locus_lock    = false;
            m_locus         = new List<Vector3>();
        }
    }


    /// <summary>
    /// タッチしているか判定する。
    /// </summary>
    public bool IsTouching()
    {
        // True from the press frame through the last held frame.
        return (m_press && m_pushed == true)? true : false;
    }


    /// <summary>
    /// タッチを離したか判定する。
    /// </summary>
    public bool IsTouched()
    {
        // True from the release frame onward, until the next press or a paused frame clears
        // m_pushed.
        return (!m_press && m_pushed == true)? true : false;
    }


    /// <summary>
    /// タッチしている現在位置を返す。
    /// </summary>
    public Vector3 GetTouchPosition()
    {
        // While held this is the current position; after release it stays at the last held
        // position.
        return (m_fit_param != null)? m_fit_param.position_end : Vector3.zero;
    }


    /// <summary>
    /// タッチに移動がされたか判定する。何かしらのタッチでしか反応しないので注意。
    /// </summary>
    public bool IsDelta()
    {
        // Vector3.zero counts as no reading, so this is false before any position has been stored
        // and whenever either point lies exactly at the origin.
        return (m_now_fit_param.position_start != Vector3.zero && m_now_fit_param.position_end != Vector3.zero)? true : false;
    }
    

    /// <summary>
    /// タッチの移動量を返す。タッチ情報が無い場合はVector3.zeroを返す。
    /// </summary>
    public Vector3 GetDeltaPosition()
    {
        return m_now_fit_param.position_delta;
    }


    /// <summary>
    /// タッチの移動距離を返す。
    /// </summary>
    public float GetDeltaDistance()
    {
        return m_now_fit_param.distance_delta;
    }


    /// <summary>
    /// タッチ移動速度を返す。
    /// </summary>
    public float GetDeltaPower()
    {
        // Frame distance divided by Time.deltaTime, and zero when the pointer did not move.
        return m_now_fit_param.power_delta;
    }


    /// <summary>
    /// スワイプ判定。
    /// </summary>
    public bool IsSwiping()
    {
        // Also needs the press-to-current distance to reach the flick threshold, so during a held
        // press IsSwiping and IsFlicking turn true on the same frame; unlike m_flick, this drops
        // back to false if the pointer returns closer than e_FlickRange.
        return (IsTouching() && m_time_delta > 0 && m_fit_param != null && m_fit_param.distance_delta >= e_FlickRange)? true : false;
    }
    

    /// <summary>
    /// スワイプを止めたか判定する。
    /// </summary>
    public bool IsSwiped()
    {
        // Uses the values frozen at release, so it keeps answering true on later frames until the
        // next press.
        return (IsTouched() && m_time_delta > 0 && m_fit_param != null && m_fit_param.distance_delta >= e_FlickRange)? true : false;
    }


    /// <summary>
    /// フリック判定する。
    /// </summary>
    public bool IsFlicking()
    {
        return m_flick;
    }
    

    /// <summary>
    /// フリックを止めたか判定する。
    /// </summary>
    public bool IsFlicked()
    {
        // True after the release of a press that latched a flick, and stays true until the next
        // press resets the latch.
        return (IsTouched() && m_time_delta_flick > 0 && m_flick)? true : false;
    }


    /// <summary>
    /// 円の範囲内を選択したかどうかの判定
    /// </summary>
    /// <param name="vec">ポジション</param>
    /// <param name="range">範囲(直径)</param>
	public bool IsPickupCircle(Vector3 vec, float range)
    {
        // Tests the press position, not the current one; vec is given in screen pixels and fitted
        // the same way.
        if (IsTouching() || IsTouched()) {
            if (m_fit_param != null) {
                Vector3 pickup_vec = FitCanvasSize(vec);
                float dis   = Vector3.Distance(pickup_vec, m_fit_param.position_start);
                // range is a diameter, e.g. range 100 accepts press positions up to 50 canvas
                // units from the fitted centre.
                float dis_h = range / 2.0f; 
                if (dis <= dis_h) return true;
            }
        }
        return false;
    }


    /// <summary>
    /// 四角の範囲内を選択したかどうかの判定
    /// </summary>
    /// <param name="rect">範囲(Rect型)</param>
	public bool IsPickupBox(Rect rect)
    {
        if (IsTouching() || IsTouched()) {
            // rect is in canvas units and is checked against the press position.
            if (m_fit_param != null && rect.Contains(m_fit_param.position_start)) return true;
        }

        return false;
    }


    /// <summary>
    /// 四角の範囲内を選択したかどうかの判定
    /// </summary>
    /// <param name="vec">ポジション</param>
    /// <param name="rect">範囲(Rect型)</param>
	public bool IsPickupBox(Vector3 vec, Rect rect)
    {
        if (IsTouching() || IsTouched()) {
            if (m_fit_param != null) {
                Vector3 pickup_vec = FitCanvasSize(vec);
                // rect.x and rect.y are offsets from the fitted vec, e.g. vec fitting to (200,300)
                // with rect (-50,-50,100,100) accepts presses inside the 100-by-100 box whose
                // lower corner is (150,250).
                if (new Rect(pickup_vec.x + rect.x, pickup_vec.y + rect.y, rect.width, rect.height).Contains(m_fit_param.position_start)) {
                    return true;
                }
            }
        }

        return false;
    }


    /// <summary>
    /// スワイプの開始座標を返す。
    /// </summary>
    public Vector3 GetSwipeStartPosition()
    {
        return (m_fit_param != null)? m_fit_param.position_start : Vector3.zero;
    }


    /// <summary>
    /// スワイプの終了座標を返す。
    /// </summary>
    public Vector3 GetSwipeEndPosition()
    {
        return (m_fit_param != null)? m_fit_param.position_end : Vector3.zero;
    }


    /// <summary>
    /// スワイプの移動量を返す。
    /// </summary>
    public Vector3 GetSwipePosition()
    {
        return (m_fit_param != null)? m_fit_param.position_delta : Vector3.zero;
    }


    /// <summary>
    /// スワイプの移動距離を返す。
    /// </summary>
    public float GetSwipeDistance()
    {
        return (m_fit_param != null)? m_fit_param.distance_delta : 0.0f;
    }


    /// <summary>
    /// スワイプの角度を返す。上向きが0度。
    /// </summary>
    public float GetSwipeAngle()
    {
        // Vector3.Angle is unsigned, 0 to 180, so a swipe straight right and one straight left
        // both give 90.
        return (m_fit_param != null)? Vector3.Angle(Vector3.up, m_fit_param.position_delta) : 0.0f; 
    }


    /// <summary>
    /// 補正をしない場合のスワイプの角度を返す。上向きが0度。
    /// </summary>
    public float GetSwipeAngleRaw()
    {
        return (m_raw_param != null)? Vector3.Angle(Vector3.up, m_raw_param.position_delta) : 0.0f; 
    }


    /// <summary>
    /// 基準座標に対するスワイプの角度を返す。上向きが0度。
    /// </summary>
    public float GetSwipeAngle(Vector3 vec)
    {
        // vec is the reference direction; a zero-length delta gives 0 whatever vec is.
        return (m_fit_param != null)? Vector3.Angle(vec, m_fit_param.position_delta) : 0.0f; 
    }


    /// <summary>
    /// 補正をしない場合の基準座標に対するスワイプの角度を返す。上向きが0度。
    /// </summary>
    public float GetSwipeAngleRaw(Vector3 vec)
    {
        return (m_raw_param != null)? Vector3.Angle(vec, m_raw_param.position_delta) : 0.0f; 
    }


    /// <summary>
    /// スワイプの移動速度を返す。
    /// </summary>
    public float GetSwipePower()
    {
        return (m_fit_param != null)? m_fit_param.power_delta : 0.0f;
    }
    

    /// <summary>
    /// スワイプの所要時間を返す。
    /// </summary>
    public float GetSwipeTime()
    {
        // Not reset by a release; holds the last computed span, including the press-frame
        // fallback.
        return m_time_delta;
    }


    /// <summary>
    /// Maps a screen-pixel position to canvas units through the camera viewport (0 to 1 across the
    /// screen), then scales each axis by e_CanvasBaseSize; e.g. with a base width of 1000, a point
    /// at the horizontal middle of the screen maps to x 500. The base size has z 0, so the result's
    /// z is 0. Without a main camera the input comes back unchanged, in pixels.
    /// </summary>
    public Vector3 FitCanvasSize(Vector3 vec)
    {
        if (Camera.main == null) return vec;
        return Vector3.Scale(e_CanvasBaseSize, Camera.main.ScreenToViewportPoint(vec));
    }


    /// <summary>
    /// FlickLocus calls this with its canvas RectTransform size once that size is known.
    /// </summary>
    public void SetCanvasSize(Vector3 vec)
    {
        e_CanvasBaseSize = vec;
    }


    public Vector3 GetCanvasSize()
    {
        return e_CanvasBaseSize;
    }


    /// <summary>
    /// One threshold for both the flick latch and the swipe checks, in canvas units.
    /// </summary>
    public void SetDeltaRange(float range)
    {
        e_FlickRange = range;
    }


    /// <summary>
    /// フリック開始座標を返す。
    /// </summary>
    public Vector3 GetFlickStartPosition()
    {
        // Zero after Init until a flick latches, then the press position in canvas units.
        return m_fit_flick_position_start;
    }


    /// <summary>
    /// フリック終了座標を返す。
    /// </summary>
    public Vector3 GetFlickEndPosition()
    {
        // Same value as GetSwipeEndPosition.
        return (m_fit_param != null)? m_fit_param.position_end : Vector3.zero;
    }


    /// <summary>
    /// フリックの移動量を返す。
    /// </summary>
    public Vector3 GetFlickPosition()
    {
        return m_fit_flick_position_delta;
    }


    /// <summary>
    /// フリックの移動距離を返す。
    /// </summary>
    public float GetFlickDistance()
    {
        return m_fit_flick_distance_delta;
    }


    /// <summary>
    /// フリックの角度を返す。上向きが0度。
    /// </summary>
    public float GetFlickAngle()
    {
        return Vector3.Angle(Vector3.up, m_fit_flick_position_delta);
    }


    /// <summary>
    /// 補正をしない場合のフリックの角度を返す。上向きが0度。
    /// </summary>
    public float GetFlickAngleRaw()
    {
        return Vector3.Angle(Vector3.up, m_raw_flick_position_delta);
    }


    /// <summary>
    /// 基準座標に対するフリックの角度を返す。上向きが0度。
    /// </summary>
    public float GetFlickAngle(Vector3 vec)
    {
        return Vector3.Angle(vec, m_fit_flick_position_delta);
    }


    /// <summary>
    /// 補正をしない場合の基準座標に対するフリックの角度を返す。上向きが0度。
    /// </summary>
    public float GetFlickAngleRaw(Vector3 vec)
    {
        return Vector3.Angle(vec, m_raw_flick_position_delta);
    }


    /// <summary>
    /// フリックの移動速度を返す。
    /// </summary>
    public float GetFlickPower()
    {
        // Flick distance divided by the time since the latching frame, so right after latching it
        // reads high: e.g. 160 units over a 0.016 s fallback gives 10000.
        return m_fit_flick_power_delta;
    }


    /// <summary>
    /// フリックの所要時間を返す。
    /// </summary>
    public float GetFlickTime()
    {
        return m_time_delta_flick;
    }


    /// <summary>
    /// Returns the live list, not a copy; resets replace it with a new object, so callers fetch it
    /// again each frame as FlickLocus does.
    /// </summary>
    public List<Vector3> GetLocus()
    {
        return m_locus;
    }


    /// <summary>
    /// Freezes the trail; the lock does not survive a paused frame or Init(), both of which clear
    /// it.
    /// </summary>
    public void LocusLock()
    {
        m_locus_lock = true;
    }


    public void LocusLockFree()
    {
        m_locus_lock = false;
    }


    public bool IsLocusLock()
    {
        return m_locus_lock;
    }

}
