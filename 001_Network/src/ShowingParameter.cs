/*
 * A parameter board that, on Start, moves itself and its line out of their group to the
 * grandparent, keeps the line's old spot in an anchor object, and destroys the old group. Each
 * frame it rises at eSpeed, and once eActiveTime has passed it destroys the board, the line and
 * the anchor. Unless eDontOverrideTimeAndSpeedInScript is set, Awake takes the time and speed from
 * CutScene constants. SetParamBoard registers the board with a CutScene, and OnDestroy removes it.
 */
using UnityEngine;

public class ShowingParameter : MonoBehaviour
{
    public bool eDontOverrideTimeAndSpeedInScript;
    public float eActiveTime;
    public float eSpeed;

    public UnityEngine.UI.Text ePlayerName;
    public UnityEngine.UI.Text[] eParamType;
    public UnityEngine.UI.Text[] eParam;
    public UnityEngine.UI.Text eParamEnergy;
    public UnityEngine.GameObject[] ePanelBase;
    public GameObject mPlayer;
    public GameObject mLine;
    public GameObject eSpecialityObj;

    public bool IsPlayerTeam { get; private set; }
    private float m_time;
    public float ElapsedTime { get { return m_time; } set { m_time = value; } }
    public Transform LineAnchor { get; private set; }
    private static readonly string LINE_ANCHOR_NAME = "LineAnchor";

    private static readonly string REPLACE_OBJECT_POSTFIX = " [Replace]";

    private void Awake()
    {
        // With the flag set, the inspector values stay, and the board is neither added to nor
        // removed from a cut scene.
        if (eDontOverrideTimeAndSpeedInScript == false)
        {
            eActiveTime = CutScene.PARAM_BOARD_ACTIVE_TIME;
            eSpeed = CutScene.PARAM_BOARD_MOVE_SPEED;
        }
    }

    private void Start()
    {
        // The anchor keeps the line's original local position, so it survives the line being
        // moved below.
        LineAnchor = new GameObject(LINE_ANCHOR_NAME).transform;
        LineAnchor.SetParent(mLine.transform.parent);
        LineAnchor.localPosition = mLine.transform.localPosition;

        // Unparented from the group to keep the replacement from being overriden.
        GameObject old_group = transform.parent.gameObject;
        Transform new_parent = transform.parent.parent;

        // Board, line and anchor move to the grandparent with worldPositionStays false, keeping
        // their local values in the new parent.
        transform.SetParent(new_parent, false);
        mLine.transform.SetParent(new_parent, false);
        LineAnchor.SetParent(new_parent, false);

        // The board goes last and the line goes first among the new siblings, so the UI draws the
        // line beneath the board.
        transform.SetAsLastSibling();
        mLine.transform.SetAsFirstSibling();

        name += REPLACE_OBJECT_POSTFIX;
        mLine.name += REPLACE_OBJECT_POSTFIX;

        // The group is destroyed only after the board and line have left it, so they survive its
        // destruction.
        Destroy(old_group);
    }

    public void DrawLine(GameObject target)
    {
        mPlayer = target;
    }

    void Update()
    {
        transform.Translate(Vector3.up * Time.deltaTime * eSpeed);

        m_time += Time.deltaTime;
        // ElapsedTime can reset or advance m_time from outside and so change when the board
        // expires.
        if (m_time >= eActiveTime)
        {
            DestroyAll();
        }
    }

    public void DestroyAll()
    {
        Destroy(mLine);

        // Before Start runs, LineAnchor is null and the board still sits in its group, so the
        // whole group is destroyed instead.
        GameObject go = LineAnchor != null ? gameObject : transform.parent.gameObject;
        if (LineAnchor != null) Destroy(LineAnchor.gameObject);
        Destroy(go);
    }

    public bool SetParamBoard(CutScene cut_scene, bool is_player_team)
    {
        // Stays true when the flag blocks registration or no cut scene is given; otherwise it is
        // the result of AddParamBoard.
        var ret = true;
        if (false == eDontOverrideTimeAndSpeedInScript)
        {
            IsPlayerTeam = is_player_team;

            if (cut_scene != null)
            {
                ret = cut_scene.AddParamBoard(this);
            }
        }
        return ret;
    }

    void OnDestroy()
    {
        if (eDontOverrideTimeAndSpeedInScript)
            return;

        // The board keeps no reference to the cut scene it joined, so it finds one again here to
        // unregister.
        var cs = FindObjectOfType<CutScene>();

        if (cs != null)
        {
            cs.RemoveParamBoard(this);
        }
    }
}
