/*
 * Empty MonoBehaviour component that declares no fields or behavior.
 */
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace GuildClient
{
    public class GuildTutorial : MonoBehaviour
    {
    }
}
