/// <summary>
/// Shared constants for the minigame: the asset bundle name, course and timing enums, and weight
/// and value tables.
/// </summary>
public class JustMeetDefine {

    public static readonly string ASSET_BUNDLE_PATH = "animator_justmeet";

    /// <summary>
    /// HIGH, MIDDLE and LOW are 0 to 2 and index per-course arrays such as Ball.eMotion; ALL equals
    /// the course count.
    /// </summary>
    public enum COURSE {
        HIGH,
        MIDDLE,
        LOW,
        ALL,
    };

    /// <summary>
    /// The four values before ALL match the four entries of TIME_TBL, GRADE_TBL and SCORE_TBL.
    /// </summary>
    public enum TIMING {
        MISS,
        GOOD_GR,
        GOOD_YE,
        GREAT,
        ALL,
    };
    public static int STAGE;
    public static int DIFFICULT;

    // 方向表
    public static float[,] COURSE_TBL = new float[,]{
        {0.33333334f, 0.33333334f, 0.33333334f},
        {0.33333334f, 0.33333334f, 0.33333334f},
        {0.33333334f, 0.33333334f, 0.33333334f},
        {0.33333334f, 0.33333334f, 0.33333334f},
        {0.33333334f, 0.33333334f, 0.33333334f},
    };

    // 難易度表
    public static float[,,] DIFFICULT_TBL = new float[,,]{
        // スピード
        {{0.1f , 0.2f, 0.3f,0.2f, 0.1f,0.05f, 0.05f},	// ハイ
         {0.05f, 0.1f, 0.2f, 0.3f,0.2f,0.1f, 0.05f},		// ミドル
         {0.05f , 0.05f, 0.1f, 0.2f,0.3f,0.2f, 0.1f}},	// ロー

        // タイム
        {{0.1f , 0.2f, 0.3f,0.2f, 0.1f,0.05f, 0.05f},	// ハイ
         {0.05f, 0.1f, 0.2f, 0.3f,0.2f,0.1f, 0.05f},		// ミドル
         {0.05f , 0.05f, 0.1f, 0.2f,0.3f,0.2f, 0.1f}},	// ロー

        // グレード
        {{0.1f , 0.2f, 0.3f,0.2f, 0.1f,0.05f, 0.05f},	// ハイ
         {0.05f, 0.1f, 0.2f, 0.3f,0.2f,0.1f, 0.05f},		// ミドル
         {0.05f , 0.05f, 0.1f, 0.2f,0.3f,0.2f, 0.1f}},	// ロー

        // クロスボールになる確率
        {{0.1f , 0.2f, 0.3f,0.2f, 0.1f,0.05f, 0.05f},	// ハイ
         {0.05f, 0.1f, 0.2f, 0.3f,0.2f,0.1f, 0.05f},		// ミドル
         {0.05f , 0.05f, 0.1f, 0.2f,0.3f,0.2f, 0.1f}},	// ロー

        // プレッシャー
        {{0.1f , 0.2f, 0.3f,0.2f, 0.1f,0.05f, 0.05f},	// ハイ
         {0.05f, 0.1f, 0.2f, 0.3f,0.2f,0.1f, 0.05f},		// ミドル
         {0.05f , 0.05f, 0.1f, 0.2f,0.3f,0.2f, 0.1f}},	// ロー
    };

    /// <summary>
    /// Falls from 2.0 to 0.5 in steps of 0.25.
    /// </summary>
    public static readonly float[] SPEED_TBL = new float[]{
        2.0f, 1.75f, 1.5f, 1.25f, 1.0f, 0.75f, 0.5f
    };

    public static readonly float[] TIME_TBL = new float[]{
        1.0f, 1.3f, 1.6f, 2.0f
    };

    public static readonly TrainingCommon.TrainingDefine.Grade[] GRADE_TBL = new TrainingCommon.TrainingDefine.Grade[]{
        TrainingCommon.TrainingDefine.Grade.Miss, TrainingCommon.TrainingDefine.Grade.Good, TrainingCommon.TrainingDefine.Grade.Good, TrainingCommon.TrainingDefine.Grade.Excellent
    };

    public static int[] SCORE_TBL = new int[]{
        0,5,10,10
    };
    /// <summary>
    /// Two weights summing to 100, the same length as ChanceBallRate.
    /// </summary>
    public static int[] ChanceBallLottery = new int[]{
        90,10
    };
    public static int[] ChanceBallRate = new int[]{
        1,2
    };
}
