/*
 * Resizes a GUITexture's pixelInset relative to the inset captured at construction. Scale and
 * Pixels rebuild all four values from that original rect, while Height and Width change one
 * dimension of the last applied rect.
 */
using UnityEngine;

public class UI_TextureScaler
{
    private Rect originalRect;
    private float scale;
    private Rect scaleRect;
    private float pixels;
    private float height;
    private float width;
    private GUITexture guiTexture;

    public UI_TextureScaler(GUITexture targetGuiTexture)
    {
        guiTexture = targetGuiTexture;
        originalRect = guiTexture.pixelInset;
        scale = 1;
        pixels = 0;
        height = originalRect.height;
        scaleRect = originalRect;
    }

    public float Scale
    {
        get { return scale; }
        set
        {
            scale = value;

            // Position scales too: an original (10, 10, 100, 50) at scale 2 becomes (20, 20, 200,
            // 100).
            scaleRect.x = originalRect.x*scale;
            scaleRect.y = originalRect.y*scale;
            scaleRect.width = originalRect.width*scale;
            scaleRect.height = originalRect.height*scale;
            guiTexture.pixelInset = scaleRect;
        }
    }

    public float Pixels
    {
        get { return pixels; }
        set
        {
            pixels = value;
            // Grows the rect by value on every side, so Pixels 5 turns (10, 10, 100, 50) into (5,
            // 5, 110, 60).
            scaleRect.x = originalRect.x - value;
            scaleRect.y = originalRect.y - value;
            scaleRect.width = originalRect.width + (value*2);
            scaleRect.height = originalRect.height + (value*2);
            guiTexture.pixelInset = scaleRect;
        }
    }

    public float Height
    {
        get { return height; }
        set
        {
            height = value;
            scaleRect.height = height;
            guiTexture.pixelInset = scaleRect;
        }
    }

    public float Width
    {
        get { return width; }
        set
        {
            width = value;
            scaleRect.width = width;
            guiTexture.pixelInset = scaleRect;
        }
    }
}
