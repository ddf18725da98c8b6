/*
 * Drives a gauge by setting a mask image's fillAmount. The integer update divides by the maximum
 * from Initialize. The float update takes an already normalized value.
 */
using UnityEngine;
using UnityEngine.UI;

public class GaugeController : MonoBehaviour
{
    //--------------------------------
    // serialize members
    //--------------------------------
    [SerializeField]
    Image m_GageMaskImage = null;

    //--------------------------------
    // members
    //--------------------------------
    int m_MaxValue = 1;

    public void Initialize(int maxValue = 1)
    {
        m_MaxValue = maxValue;
    }

    /// <summary>
    /// For example, 30 with a maximum of 120 gives a fill of 0.25. Both values are cast to float,
    /// so the division is not truncated.
    /// </summary>
    public void DispDataUpdate(int nowValue)
    {
        if (m_GageMaskImage == null || m_MaxValue == 0)
        {
            return;
        }

        float dispValue = (float)nowValue / (float)m_MaxValue;

        SettingGageDisplay(dispValue);
    }

    /// <summary>
    /// The value is used as given; the maximum only guards against zero.
    /// </summary>
    public void DispDataUpdate(float nowValue)
    {
        if (m_GageMaskImage == null || m_MaxValue == 0)
        {
            return;
        }

        SettingGageDisplay(nowValue);
    }

    /// <summary>
    /// Only the upper end is clamped here, so 150 of 100 fills to 1.
    /// </summary>
    void SettingGageDisplay(float value)
    {
        if (value >= 1)
            value = 1;

        m_GageMaskImage.fillAmount = value;

    }
}
