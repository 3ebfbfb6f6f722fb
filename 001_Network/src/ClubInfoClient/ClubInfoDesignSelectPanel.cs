/*
 * A selectable entry in a club design picker. Init looks up an item by id and shows it: assistant
 * items show their picture in the secretary image, and other items show their icon. It also sets a
 * formatted name text and stores the window and index that a click reports back. Select then
 * toggles the highlight and the telop separately, and OnDestroy clears the secretary texture.
 */
using DataBase;
using UnityEngine;
using UnityEngine.UI;

namespace ClubInfoClient
{
    public class ClubInfoDesignSelectPanel : MonoBehaviour
    {
        public Text eText;
        public Image eSelect;
        public RawImage eItemImage;
        public RawImage eSecretaryImage; //秘書用
        public Image eTelop;

        /// <summary>
        /// Stays null until Init runs, so a click before Init does nothing.
        /// </summary>
        private ClubInfoDesignSelectWindow m_window = null;
        /// <summary>
        /// Index reported to the window's Select on click; it is -1 until Init.
        /// </summary>
        private int m_index = -1;
  
        protected virtual void OnDestroy()
        {
          // Drops the texture reference that Init assigned, once the panel is destroyed.
          if( eSecretaryImage != null ){
            eSecretaryImage.texture = null;
          }
        }
        
        public void OnClick_Panel()
        {
            if (m_window != null)
            {
                Sound.PlayDecideSE();
                m_window.Select(m_index);
            }
        }

        /// <summary>
        /// id is only stored and reported back on click, and item_id is what gets looked up. If the
        /// lookup returns null, the text and images keep their previous content and only the select
        /// and telop visibility is applied.
        /// </summary>
        public void Init(ClubInfoDesignSelectWindow window, int id, int item_id, bool selected = false)
        {
            m_window = window;
            m_index = id;
            ItemData item = ItemDataManager.Get(item_id);
            if (item != null)
            {
                string text = string.Empty;
                // Assistant items hide the icon image and show the secretary image; other items do
                // the reverse, so at most one of the two is visible.
                if (item.category == ItemCategoryId.ASSISTANT)
                {
                  if (eItemImage != null)
                  {
                    eItemImage.gameObject.SetActive(false);
                  }
                  if (eSecretaryImage != null)
                  {
                    eSecretaryImage.gameObject.SetActive(true);

                    AssistantData data = AssistantDataManager.GetFromItemId(item.id);
                    if(data != null){
                      // A nonzero assetbundle_no takes the texture from AssistantDataManager by
                      // item id, while zero loads it from Resources at AssistantImage.RES_FOLDER
                      // plus data.image. If no assistant data is found, the texture is left as it
                      // was.
                      if(data.assetbundle_no != 0){
                        eSecretaryImage.texture = AssistantDataManager.GetTextureFromItemId(item.id);
                      }else{
                        eSecretaryImage.texture = Resources.Load<Texture>(AssistantImage.RES_FOLDER + data.image);
                      }
                    }
                    
                  }
                    text = TextFormatter.Format(TextDataManager.Change("MSG_CLUBINFO_T_SECRETARYNAME"), item.name);
                }
                else
                {
                    if(eSecretaryImage != null)
                    {
                        eSecretaryImage.gameObject.SetActive(false);
                    }
                    if (eItemImage != null)
                    {
                        eItemImage.gameObject.SetActive(true);
                        eItemImage.texture = item.LoadIcon();
                        // Disabled when LoadIcon yields no texture, so a missing icon does not
                        // draw as a blank RawImage.
                        eItemImage.enabled = eItemImage.texture != null;
                    }
                    // Any non-assistant item that is not an emblem gets the uniform name format.
                    if (item.category == ItemCategoryId.EMBLEM)
                    {
                        text = TextFormatter.Format(TextDataManager.Change("MSG_CLUBINFO_T_EMBLEMNAME"),item.name);
                    }
                    else
                    {
                        text = TextFormatter.Format(TextDataManager.Change("MSG_CLUBINFO_T_UNIFORMNAME"), item.name);
                    }
                }
                eText.text = text;
            }
            // On Init one flag drives both the highlight and the telop.
            eSelect.gameObject.SetActive(selected);
            eTelop.gameObject.SetActive(selected);
        }

        /// <summary>
        /// Here the highlight follows selecting and the telop follows selected; both default to
        /// false, so Select() hides both.
        /// </summary>
        public void Select(bool selecting = false, bool selected = false)
        {
            eSelect.gameObject.SetActive(selecting);
            eTelop.gameObject.SetActive(selected);
        }
    }
}
