/*
 * Draws a horizontal bar whose fill width follows a fraction from 0 to 1, with an optional second
 * delta segment that marks a change. Awake finds the background and wraps the "Fill" and
 * "FillDelta" children in Fill objects. The public SetFillFraction clamps the value, sets or
 * tweens the main fill, and then sizes and places the delta segment. In edit mode, OnRenderObject
 * resizes the background and shows a half fill as a preview.
 */
using UnityEngine;

using System;

[AddComponentMenu("Valvafen/UI/Components/FillBar")]
[ExecuteInEditMode]
public partial class FillBar : MonoBehaviour
{
    public bool IsVisible
    {
        get { return uiElement.IsVisible; }
        set
        {
            uiElement.IsVisible = value;
        }
    }

    /// <summary>
    /// Called before or at the same time as Start.  set up control values.
    /// </summary>
    private void Awake()
    {
        uiElement = GetComponent<UI_Element>();
        background = transform.Find("Background").gameObject.GetComponent<GUITexture>();
        fill = new Fill(transform.Find("Fill"), this);
        delta = new Fill(transform.Find("FillDelta"), this);
    }

    /// <summary>
    /// Called before the first frame update.  set up data on control here.
    /// </summary>
    private void Start()
    {
        delta.IsVisibile = false;
    }

    /// <summary>
    /// Called before rendering the object.  Used for live updates within the editor.
    /// </summary>
    private void OnRenderObject()
    {
        // Runs only outside play mode and only after Awake has found the background.
        if (!Application.isPlaying && background != null)
        {
            rect.Set(0f, 0f, Size.x, Size.y);
            background.pixelInset = rect;

            SetFillFraction(fill, .5f, false);
        }
    }

    public string Text
    {
        set
        {
            if (transform.Find("Text") != null && transform.Find("Text").GetComponent<GUIText>() != null)
            {
                var text = transform.Find("Text").GetComponent<GUIText>();
                text.text = value;
            }
        }
    }

    public void SetFillFraction(float fraction, bool animate, float delta)
    {
        fraction = Math.Min(fraction, 1f);
        fraction = Math.Max(fraction, 0f);

        // Math.Min and Math.Max pass NaN through unchanged, so NaN is caught here and treated as
        // empty.
        if (float.IsNaN(fraction))
        {
            fraction = 0f;
        }

        SetFillFraction(fill, fraction, animate);

        if (delta == 0f)
        {
            this.delta.IsVisibile = false;
            return;
        }

        this.delta.IsVisibile = true;

        // The delta spans from fraction to fraction + delta, clamped to 0..1. For example,
        // fraction 0.6 and delta -0.2 give min 0.4 and max 0.6, which is a width of 0.2 drawn with
        // DeltaGoodTexture.
        float min = Mathf.Min(fraction, fraction + delta);
        float max = Mathf.Max(fraction, fraction + delta);

        min = Mathf.Max(min, 0);
        max = Mathf.Min(max, 1f);

        var tex = delta < 0 ? DeltaGoodTexture : DeltaBadTexture;
        this.delta.SetTexture(tex);

        // Zeroing first makes an animated width grow from nothing.
        this.delta.Fraction = 0;
        float width = Mathf.Min(1, max - min);
        SetFillFraction(this.delta, width, animate);

        // This is the inner width that fractions scale to. For example, Size.x 200 with
        // FillInset.x 5 gives 190, so min 0.4 places the segment at X 76.
        var barRange = Size.x - FillInset.x * 2;

        var deltaMin = barRange * min;

        if (!(animate && UI_Manager.AnimationManager != null))
        {
            if (UI_Manager.AnimationManager != null)
                UI_Manager.AnimationManager.KillTween(this.delta.UIElement, "X");
            this.delta.UIElement.X = deltaMin;
        }
        else
        {
            var oldMin = barRange * fraction;
            var oldMax = oldMin + barRange * delta;
            this.delta.UIElement.X = oldMax;
            UI_Manager.AnimationManager.Tween(
                this.delta.UIElement,
                "X",
                deltaMin,
                BarTweenSeconds,
                BarTweenCurve);
        }
    }

    public void SetFillFraction(float fraction, bool animate)
    {
        SetFillFraction(fraction, animate, 0);
    }

    public void SetFillFraction(float fraction)
    {
        SetFillFraction(fraction, false, 0);
    }

    private void SetFillFraction(Fill fill, float fraction, bool animate)
    {
        if (fill == null) return;

        // When the fill is set directly, any running tween on Fraction is killed, so it cannot
        // overwrite the new value on later frames.
        if (!(animate && UI_Manager.AnimationManager != null))
        {
            if (UI_Manager.AnimationManager != null)
                UI_Manager.AnimationManager.KillTween(fill, "Fraction");

            fill.Fraction = fraction;
        }
        else
        {
            // The tween drives the Fraction property by name, so each step goes through the
            // clamping setter below.
            UI_Manager.AnimationManager.Tween(
                fill,
                "Fraction",
                fraction,
                BarTweenSeconds,
                BarTweenCurve);
        }
    }

    private partial class Fill
    {
        public Fill(Transform transform, FillBar parentFillBar)
        {
            // The fraction stays at -1 until Fraction is first assigned.
            fraction = -1;
            fillBar = parentFillBar;
            UIElement = transform.GetComponent<UI_Element>();
            fill = transform.GetComponent<GUITexture>();
        }

        public UI_Element UIElement { get; private set; }

        public bool IsVisibile
        {
            get { return UIElement.IsVisible; }
            set { UIElement.IsVisible = value; }
        }

        public void SetColor(Color color)
        {
            float alpha = fill.color.a;
            color.a = alpha;
            fill.color = color;
        }

        public void SetTexture(Texture texture)
        {
            fill.texture = texture;
        }

        public float Fraction
        {
            get { return fraction; }
            set
            {
                fraction = value;
                // The value is clamped to 0..1. The inset rectangle then starts at FillInset and
                // is the inner width times the fraction wide.
                fraction = Math.Min(fraction, 1);
                fraction = Math.Max(fraction, 0);

                cacheRect.Set(fillBar.FillInset.x, fillBar.FillInset.y, (fillBar.Size.x - fillBar.FillInset.x * 2) * fraction, fillBar.Size.y - fillBar.FillInset.y * 2);
                fill.pixelInset = cacheRect;
            }
        }
    }
}
