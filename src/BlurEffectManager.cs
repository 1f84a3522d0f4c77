/*
 * Counts blur requests so the BlurEffect stays enabled while any caller still holds one.
 */
using UnityEngine;

public partial class BlurEffectManager : MonoBehaviour
{
    void Start()
    {
        blurEffect = GetComponent<BlurEffect>();

        UpdateBlurEffect();
    }

    public int AddBlurEffect()
    {
        blurEffectValue++;

        UpdateBlurEffect();

        return blurEffectValue;
    }

    public int RemoveBlurEffect()
    {
        blurEffectValue--;

        UpdateBlurEffect();

        return blurEffectValue;
    }

    private void UpdateBlurEffect()
    {
        if(blurEffect != null)
        {
            // Two adds and one remove leave 1, so blur stays on; it turns off only at zero or
            // below.
            blurEffect.enabled = blurEffectValue > 0;
        }
    }
}
