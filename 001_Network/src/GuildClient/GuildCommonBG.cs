/*
 * Holds a background Image reference and destroys the component when the application quits.
 */
using DataBase;
using UnityEngine;
using UnityEngine.UI;

namespace GuildClient
{
    public class GuildCommonBG : MonoBehaviour
    {
        public Image                eImage;

        void OnApplicationQuit()
        {
            Destroy(this);
        }
    }
}
