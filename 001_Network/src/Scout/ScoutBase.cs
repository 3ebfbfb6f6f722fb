/*
 * Scout UI base whose overridable SetActive shows or hides the whole attached GameObject.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Scout;

namespace Scout
{
   public class ScoutBase : MonoBehaviour
   {
      public virtual void SetActive(bool active)
      {
         this.gameObject.SetActive(active);
      }
   }
}
