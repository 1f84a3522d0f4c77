/*
 * Helpers for legacy TextMesh text. TextMeshField finds a TextMesh and MeshRenderer on one
 * transform and exposes text, font size, color, alpha and visibility. Its layout methods set text
 * or font size, read the renderer's bounds and repeat until the text fits a width.
 * TextMeshColorLerp drives a field's color between two colors, AnimationCurves holds a shared ease
 * curve, and UI_ElementPair fetches a UI_Element and another component from one transform.
 */
using System;
using UnityEngine;

namespace UI
{
    public class AnimationCurves
    {
        /// <summary>
        /// One shared static instance, so changing its keys changes it for every user.
        /// </summary>
        public static AnimationCurve EaseInOut = AnimationCurve.EaseInOut(0, 0, 1, 1);
    }

    public class TextMeshColorLerp
    {
        private TextMeshField textField;
        private float lerp;
        public Color StartColor;
        public Color EndColor = Color.clear;

        public TextMeshColorLerp(TextMeshField textMeshField)
        {
            textField = textMeshField;
            // The start color is the field's color at construction, and the end defaults to fully
            // transparent.
            StartColor = textField.Color;
        }

        public float Lerp
        {
            get { return lerp; }
            set
            {
                // Clamped to 0..1 and applied at once, so 0.5 sets the color halfway between
                // StartColor and EndColor.
                lerp = Mathf.Clamp(value, 0, 1);
                textField.Color = Color.Lerp(StartColor, EndColor, lerp);
            }
        }
    }

    public class TextMeshField
    {
        private TextMesh textMesh;

        public GameObject Go { get; private set; }

        public MeshRenderer TextRenderer { get; private set; }

        public TextMeshField(MonoBehaviour monoBehaviour, string path)
            : this(monoBehaviour.transform.Find(path))
        {
        }

        public TextMeshField(Transform transform)
        {
            Go = transform.gameObject;
            textMesh = transform.GetComponent<TextMesh>();
            TextRenderer = transform.GetComponent<MeshRenderer>();
        }

        public int FontSize
        {
            set { textMesh.fontSize = value; }
        }

        public string Text
        {
            get { return textMesh.text; }
            set { textMesh.text = value; }
        }

        public float GetTextWidth()
        {
            // Uses the half-extent of the renderer's world-space bounds, scaled by the smaller
            // screen side, so the result depends on the current text and screen size.
            // GetTextHeight does the same on y.
            return TextRenderer.bounds.extents.x*Math.Min(Screen.width, Screen.height);
        }

        public float GetTextHeight()
        {
            return TextRenderer.bounds.extents.y*Math.Min(Screen.width, Screen.height);
        }

        public Vector2 GetTextSize()
        {
            return new Vector2(GetTextWidth(), GetTextHeight());
        }

        public bool IsVisible
        {
            get { return TextRenderer.enabled == true; }
            set { TextRenderer.enabled = value; }
        }

        public Color Color
        {
            get { return TextRenderer.material.color; }
            // Renderer.material gives this renderer its own material instance, so the color does
            // not reach other renderers sharing the original material.
            set { TextRenderer.material.color = value; }
        }

        public float Alpha
        {
            get { return TextRenderer.material.color.a; }
            set { MaterialUtilities.SetAlpha(TextRenderer.material, value); }
        }

        public Transform transform
        {
            get { return Go.transform; }
        }

        public bool enabled
        {
            get { return TextRenderer.enabled; }
            set { TextRenderer.enabled = value; }
        }

        public Material material
        {
            get { return TextRenderer.material; }
            set { TextRenderer.material = value; }
        }

        /// <summary>
        /// Wrap text to be no wider than wordWrapWidth, not taking into account spaces at beginning of each line
        /// </summary>
        /// <param name="wordWrapWidth">maximum width of text</param>
        public void WrapText(float wordWrapWidth)
        {
            if (wordWrapWidth <= 0)
            {
                return;
            }

            // Bounds are read while the object is active. The saved active state is restored on
            // both exits, so hidden objects can be wrapped.
            bool wasInactive = textMesh.gameObject.activeSelf;
            textMesh.gameObject.SetActive(true);

            float width = GetTextWidth();

            if (width <= wordWrapWidth)
            {
                textMesh.gameObject.SetActive(wasInactive);
                return;
            }

            string line = string.Empty;
            string wrappedText = string.Empty;

            string remaining = textMesh.text;

            // Each pass builds one line from the front of remaining. First, words are dropped at
            // the last space until the line fits. If no cut fits, single characters are dropped
            // instead, keeping at least one so every pass advances. Example: "aa bb cc" becomes
            // "aa bb", then "aa"; "aa" is appended, and remaining becomes "bb cc" once the space
            // is skipped.
            while (remaining.Length > 0)
            {
                line = remaining;
                int end = remaining.Length;

                bool needToCutWord = false;
                textMesh.text = line;
                width = GetTextWidth();

                while (width > wordWrapWidth)
                {
                    end = line.LastIndexOf(' ');

                    // Didn't find any spaces, so just break. 
                    if (end == -1)
                    {
                        break;
                    }

                    needToCutWord = true;
                    line = remaining.Substring(0, end);
                    textMesh.text = line;
                    width = GetTextWidth();
                }

                // If there are no spaces to break, 
                // traverse from the right to the left until 
                // we find a substring that fits the container.
                if (!needToCutWord || end == -1)
                {
                    needToCutWord = false;
                    end = remaining.Length;
                    textMesh.text = remaining;
                    width = GetTextWidth();

                    while (width > wordWrapWidth)
                    {
                        if (end <= 1)
                        {
                            break;
                        }
                        end -= 1;

                        line = remaining.Substring(0, end);
                        textMesh.text = line;
                        width = GetTextWidth();
                    }
                }

                line = remaining.Substring(0, end);

                wrappedText += (wrappedText.Length == 0 ? string.Empty : "\n") + line;

                if (needToCutWord)
                {
                    //chop off the space, it's useless
                    end += 1;
                }

                remaining = remaining.Substring(Mathf.Min(remaining.Length, end));
            }

            textMesh.text = wrappedText;

            textMesh.gameObject.SetActive(wasInactive);
        }

        /// <summary>
        /// Reduces the font size down from startingFontSize to minFontSize until the text fits in maxWidth
        /// </summary>
        /// <param name="maxWidth">size to shoot for</param>
        /// <param name="startingFontSize">font size to test first</param>
        /// <param name="minFontSize">font size we quit at</param>
		public void FindBestFontSize(float maxWidth, int startingFontSize, int minFontSize)
		{
            FindBestFontSize(maxWidth, startingFontSize, minFontSize, false);
        }

        public void FindBestFontSize(float maxWidth, int startingFontSize, int minFontSize, bool truncateOverflow)
        {
            // Sizes are tried from largest down, and the first that fits is kept. If none fits,
            // the font stays at minFontSize, and with truncateOverflow characters are removed from
            // the end until the text fits or is empty.
            for (int fontSize = startingFontSize; fontSize >= minFontSize; --fontSize)
            {
                textMesh.fontSize = fontSize;

                var width = GetTextWidth();

                if (width <= maxWidth)
                {
                    return;
                }
            }

            if (truncateOverflow)
            {
                float width = 0f;
                do
                {
                    string newText = textMesh.text;
                    textMesh.text = newText.Substring(0, newText.Length - 1);
                    width = GetTextWidth();
                } while (width > maxWidth && textMesh.text.Length > 0);
            }
        }

        public void FindBestFontSizeAndWrap(float maxWidth, int startingFontSize, int minFontSize)
        {
            for (int fontSize = startingFontSize; fontSize >= minFontSize; --fontSize)
            {
                textMesh.fontSize = fontSize;

                var width = GetTextWidth();

                if (width <= maxWidth)
                {
                    return;
                }
            }

            // When no size fits, every space becomes a line break, one word per line. A single
            // word is left unchanged at minFontSize.
            string[] splitText = textMesh.text.Split(' ');

            if (splitText.Length > 1)
            {
                textMesh.text = textMesh.text.Replace(" ", "\n");
            }
        }
    }

    public static class UI_ElementPair
    {
        /// <summary>
        /// Either member can be null when the transform lacks that component.
        /// </summary>
        public static UI_ElementPair<A> FromTransform<A>(Transform transform) where A : Component
        {
            return new UI_ElementPair<A>
            {
                UIElement = transform.GetComponent<UI_Element>(),
                Target = transform.GetComponent<A>()
            };
        }
    }
}
