/*
 * Keeps a fill image and the ChargeFull flag in step with a float saved in PlayerPrefs under
 * ChargeProgress.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChargeBar : MonoBehaviour
{
    public Image ChargeFill;
    public bool ChargeFull;

    void Start()
    {
        if (PlayerPrefs.HasKey("ChargeProgress"))
        {
            ChargeFill.fillAmount = PlayerPrefs.GetFloat("ChargeProgress");
            ChargeFull = ChargeFill.fillAmount == 1;
        }
        else
        {
            PlayerPrefs.SetFloat("ChargeProgress", 0);
        }
    }

    public void Charging(float value)
    {
        ChargeFill.fillAmount += value;
        // Image clamps fillAmount to the 0..1 range, so a charge that overshoots lands on exactly
        // 1 and this equality check still holds.
        if (ChargeFill.fillAmount == 1)
        {
            ChargeFull = true;
        }
        PlayerPrefs.SetFloat("ChargeProgress", ChargeFill.fillAmount);
    }

    public void ResetChargeBar()
    {
        ChargeFill.fillAmount = 0;
        ChargeFull = false;
        PlayerPrefs.SetFloat("ChargeProgress", ChargeFill.fillAmount);
    }
}
