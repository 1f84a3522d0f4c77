/*
 * Drives the health and armor bars and their number labels, caching the last values so that
 * unchanged updates skip the redraw.
 */
using IxroNix;
using UnityEngine;

public partial class HealthDisplay : MonoBehaviour
{                   
    public void ResetToDefault()
    {
        // Setting the cached values to -1 makes the next SetHealth or SetArmor call redraw instead
        // of taking the unchanged-value early return.
        lastHealth = -1;
        lastMaxHealth = -1;
        healthFill.RangeMin = 0;
        healthFill.RangeMax = 100;
        healthFill.SetAmount(100, true);
        healthText.SetText(100.ToString());

        lastArmor = -1;
        lastMaxArmor = -1;
        armorFill.RangeMin = 0;
        armorFill.RangeMax = 100;
        armorFill.SetAmount(0, true);
        armorTextRoot.SetActive(false);
    }

    public void SetHealth(int current, int max, bool noTween = false)
    {
        // noTween forces a redraw even when nothing changed, and it snaps the bar instead of
        // tweening it.
        if (current == lastHealth && lastMaxHealth == max && !noTween)
            return;

        healthFill.RangeMin = 0;
        // The range is set on every call, so a changed max rescales the bar; for example, 50 of
        // 200 fills a quarter of it.
        healthFill.RangeMax = max;
        if (noTween)
            healthFill.SetAmount(current, true);
        else
            healthFill.TweenAmount(current);

        healthText.SetText(current.ToString());

        lastHealth = current;
        lastMaxHealth = max;
    }

    public void SetArmor(int current, int max, bool noTween = false)
    {
        if (current == lastArmor && lastMaxArmor == max && !noTween)
            return;

        armorFill.RangeMin = 0;
        armorFill.RangeMax = max;
        if (noTween)
            armorFill.SetAmount(current, true);
        else
            armorFill.TweenAmount(current);

        // The armor label is hidden at zero or below and is shown again only when armor is
        // positive.
        if (current <= 0)
        {
            armorTextRoot.SetActive(false);
        }
        else
        {
            armorText.SetText(current.ToString());
            if (!armorTextRoot.activeSelf)
                armorTextRoot.SetActive(true);
        }
            

        lastArmor = current;
        lastMaxArmor = max;
    }

}
