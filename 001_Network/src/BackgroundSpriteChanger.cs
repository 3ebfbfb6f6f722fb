/*
 * Sets a UI Image's sprite from the sprites loaded under the resource path given by the type's
 * label.
 */
using UnityEngine;
using UnityEngine.UI;

static public class BackgroundSpriteChanger
{
    static public void SetBackgroundSprite(BackgroundSpriteType type, Image backgroundImage, string spriteName = null)
    {
        Sprite[] backgrounds = Resources.LoadAll<Sprite>(type.GetLabel());

        // A given name takes the first match and leaves the image unchanged if none matches; with
        // no name, the first loaded sprite is used.
        if (string.IsNullOrEmpty(spriteName) == false)
        {
            for (int i = 0; i < backgrounds.Length; i++)
            {
                if (backgrounds[i].name == spriteName)
                {
                    backgroundImage.sprite = backgrounds[i];
                    break;
                }
            }
        }
        else
        {
            backgroundImage.sprite = backgrounds[0];
        }
    }
}
