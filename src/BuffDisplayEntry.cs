/*
 * Draws one buff's remaining time as a draining fill, recomputed each frame from server time
 * against the buff's start and expiry in milliseconds.
 */
using IxroNix;
using UnityEngine;

public partial class BuffDisplayEntry : MonoBehaviour
{
    public short Id
    {
        get { return id; }
    }

    public void SetBuff(short id, Texture2D icon, Color color, Color color2, int startedAt, int expireAt)
    {
        this.id = id;
        this.icon.texture = icon;

        this.startedAt = startedAt;
        this.expireAt = expireAt;
        duration = expireAt - startedAt;

        for (int i = 0; i < toColor.Length; i++)
        {
            toColor[i].ToColor = ColorTG.SetRGB(toColor[i].ToColor, color);
            toColor[i].FromColor = ColorTG.SetRGB(toColor[i].FromColor, color2);
        }
    }

    public void Update()
    {
        int serverTimeMS = GameSession.Instance.ServerTimeInMS;
        // Example: startedAt 1000, expireAt 6000 and server time 3500 give 2500/5000 = 0.5
        // elapsed, so the fill is 0.5.
        fill.fillAmount = 1f - Mathf.Clamp01((serverTimeMS - startedAt) / (float) duration);
    }              
}
