/*
 * Groups the scene references for one friend entry in a chat window (labels, emblem, nationality,
 * badges, aura, leader mark and button) plus a few per-entry values; it holds data only and
 * defines no methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChatWindowFriendObject : MonoBehaviour
{
	public GameObject e_Object;

	public RectTransform e_RectTransform;

	public GameObject e_Emblem;

	public GameObject e_Nationality;

	public Text e_TextLv;

	public Text e_TextChatName;

	public Text e_TextClubName;

	public GameObject e_TextLastLoginBase;

	public Text e_TextLastLogin;

	public Text e_TextComment;

	public Text e_TextDiv;

	public GameObject e_DivBase;

	public GameObject e_NewAraival;

	public Text e_TextNewArrival;

	public GameObject e_Aura;

	public int m_no;

	public GameObject e_Leader;

	public Button e_Button;

	public int m_EmblemId = -1;

	public int m_NationalityId = -1;
}
