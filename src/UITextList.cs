using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System;
using System.Text;

[AddComponentMenu("NGUI/UI/Text List")]
public partial class UITextList : MonoBehaviour
{
    /// <summary>
    /// Auxiliary class used to keep track of previously added entries.
    /// </summary>

    protected partial class Paragraph
    {
    }

    /// <summary>
    /// Clear the previously added entries.
    /// </summary>

    public void Clear()
    {
        mParagraphs.Clear();
        UpdateVisibleText();
    }

    /// <summary>
    /// Add a new paragraph to the list.
    /// </summary>

    public void Add(string text)
    {
        Add(text, true);
    }

    /// <summary>
    /// Add a new paragraph to the list.
    /// </summary>

    protected void Add(string text, bool updateVisible)
    {
        Paragraph p = null;

        // At maxEntries the oldest paragraph object is reused, so the list never holds more than
        // maxEntries paragraphs.
        if (mParagraphs.Count < maxEntries)
        {
            p = new Paragraph();
        }
        else
        {
            p = mParagraphs[0];
            mParagraphs.RemoveAt(0);
        }

        p.text = text;
        mParagraphs.Add(p);

        if (textLabel != null && textLabel.font != null)
        {
            // Width is divided by the label's y scale, the same scale used for the line count in
            // UpdateVisibleText.
            p.lines = textLabel.font.WrapText(p.text, maxWidth / textLabel.transform.localScale.y, textLabel.maxLineCount, textLabel.supportEncoding, textLabel.symbolStyle).
                Split(mSeparator);

            // Recounted over all paragraphs because the reused one may have taken its lines with
            // it.
            mTotalLines = 0;

            for (int i = 0, imax = mParagraphs.Count; i < imax; ++i)
                mTotalLines += mParagraphs[i].lines.Length;
        }

        if (updateVisible) UpdateVisibleText();
    }

    /// <summary>
    /// Register an event listener.
    /// </summary>

    void Awake()
    {
        if (textLabel == null) textLabel = GetComponentInChildren<UILabel>();

        if (textLabel != null)
        {
            // Make sure that the label's multiline property is set properly
            textLabel.lineWidth = 0;
        }

        Collider col = GetComponent<Collider>();

        if (col != null)
        {
            // Limits left at 0 or below come from the collider, divided by this object's scale.
            if (maxHeight <= 0f) maxHeight = col.bounds.size.y / transform.lossyScale.y;
            if (maxWidth <= 0f) maxWidth = col.bounds.size.x / transform.lossyScale.x;
        }
    }

    void OnSelect(bool selected)
    {
        mSelected = selected;
    }

    /// <summary>
    /// Update the contents of the label.
    /// </summary>

    protected void UpdateVisibleText()
    {
        if (textLabel != null)
        {
            UIFont fnt = textLabel.font;

            if (fnt != null)
            {
                int lineCount = 0;
                // Visible line count: maxHeight 200 with a label scale of 20 gives 10, and no
                // maxHeight means effectively unlimited.
                int height = maxHeight > 0f ? Mathf.FloorToInt(maxHeight / textLabel.cachedTransform.localScale.y) : 100000;
                int offset = Mathf.RoundToInt(mScroll);

                // If we're viewing 20 lines out of 20, prevent scrolling
                if (height + offset > mTotalLines)
                {
                    offset = Mathf.Max(0, mTotalLines - height);
                    mScroll = offset;
                }

                // If we're viewing chat, we want it anchored to the bottom. As such we must reverse the lines.
                if (style == Style.Chat)
                {
                    // Chat counts scroll from the bottom: with 30 lines, 10 visible and scroll 0,
                    // the first 20 are skipped.
                    offset = Mathf.Max(0, mTotalLines - height - offset);
                }

                // Run through all the paragraphs
                StringBuilder final = new StringBuilder();

                for (int i = 0, imax = mParagraphs.Count; i < imax; ++i)
                {
                    Paragraph para = mParagraphs[i];

                    for (int j = 0, jmax = para.lines.Length; j < jmax; ++j)
                    {
                        string intermediate = para.lines[j];

                        if (offset > 0)
                        {
                            --offset;
                            continue;
                        }

                        if (final.Length > 0) final.Append("\n");
                        final.Append(intermediate);
                        ++lineCount;

                        if (lineCount >= height) break;
                    }
                    if (lineCount >= height) break;
                }
                textLabel.text = final.ToString();
            }
        }
    }

    /// <summary>
    /// Allow the mouse scroll wheel to scroll through the list.
    /// </summary>

    void OnScroll(float val)
    {
        if (mSelected && supportScrollWheel)
        {
            // Chat scrolls opposite to the other style; the upper limit is applied in
            // UpdateVisibleText.
            val *= (style == Style.Chat ? 10f : -10f);
            mScroll = Mathf.Max(0f, mScroll + val);
            UpdateVisibleText();
        }
    }
}
