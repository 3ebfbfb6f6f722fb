/*
 * Fills a progress gauge from a point value and a maximum, and sets the percent text to the
 * experience label.
 */
using UnityEngine;
using UnityEngine.UI;
using MiniGame;

public class ExGauge : MonoBehaviour {
    public Text eParcent;
    public Gauge eGauge;

    public void SetPoint(int _point, int _max)
    {
        // The ratio is clamped, so 30 of 120 gives 0.25 and 150 of 100 gives 1.
        float parcent = Mathf.Clamp((float)_point / (float)_max, 0, 1);        
        if (eParcent != null)
        {
            eParcent.text = PlayerParameter.textData[(int)PlayerParameter.StatusParameter.Exp];
        }
        if (eGauge != null)
        {
            eGauge.SetVal(parcent);
        }
    }
}
