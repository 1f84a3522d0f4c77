using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Very simple sprite animation. Attach to a sprite and specify a common prefix, such as "idle".
/// All sprites with names starting with that prefix will be used.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Sprite Animation")]
public partial class UISpriteAnimation : MonoBehaviour
{
    /// <summary>
    /// Total number of frames in the animation
    /// </summary>

    public int frames { get { return mSpriteNames.Count; } }

    /// <summary>
    /// Animation framerate
    /// </summary>

    public int framesPerSecond { get { return mFPS; } set { mFPS = value; } }

    /// <summary>
    /// Set the name prefix used to filter sprites from the atlas.
    /// </summary>

    public string namePrefix { get { return mPrefix; } set { if (mPrefix != value) { mPrefix = value; RebuildSpriteList(); } } }

    /// <summary>
    /// Set to 'true' to make the animation loop
    /// </summary>

    public bool loop { get { return mLoop; } set { mLoop = value; } }

    /// <summary>
    /// Returns whether the animation is still playing
    /// </summary>

    public bool isPlaying { get { return mActive; } }

    /// <summary>
    /// Builds the frame list once on start; later changes go through namePrefix, which rebuilds
    /// only when the prefix actually changes.
    /// </summary>
    void Start () { RebuildSpriteList(); }

    void Update ()
    {
        // Single-frame lists never advance, and animation runs only in play mode even though the
        // component executes in the editor.
        if (mActive && mSpriteNames.Count > 1 && Application.isPlaying && mFPS > 0f)
        {
            mDelta += Time.deltaTime;
            float rate = 1f / mFPS;

            if (rate < mDelta)
            {
                // Subtracting one frame period keeps the leftover time, so frame timing does not
                // drift; at 10 fps a 0.13 s delta leaves 0.03 s. Only one frame advances per
                // Update even after a long stall.
                mDelta = (rate > 0f) ? mDelta - rate : 0f;

                if (++mIndex >= mSpriteNames.Count)
                {
                    mIndex = 0;
                    // Wrapping past the last frame stops a non-looping animation; the last frame
                    // shown stays on screen instead of resetting to frame 0.
                    mActive = loop;
                }

                if (mActive)
                {
                    mSprite.spriteName = mSpriteNames[mIndex];
                    mSprite.MakePixelPerfect();
                }
            }
        }
    }

    /// <summary>
    /// Rebuild the sprite list first thing.
    /// </summary>

    void RebuildSpriteList ()
    {
        // mSprite is looked up here because Start can run before any other code has cached it.
        if (mSprite == null) mSprite = GetComponent<UISprite>();
        mSpriteNames.Clear();

        if (mSprite != null && mSprite.atlas != null)
        {
            List<UIAtlas.Sprite> sprites = mSprite.atlas.spriteList;

            for (int i = 0, imax = sprites.Count; i < imax; ++i)
            {
                UIAtlas.Sprite sprite = sprites[i];
                // An empty or null prefix takes every sprite in the atlas.
                if (string.IsNullOrEmpty(mPrefix) || sprite.name.StartsWith(mPrefix)) mSpriteNames.Add(sprite.name);
            }
            // Frames play in ordinal name order, so "idle10" sorts before "idle2"; zero-padded
            // names keep the intended order.
            mSpriteNames.Sort();
        }
    }

    /// <summary>
    /// Reset the animation to the beginning.
    /// </summary>

    public void Reset ()
    {
        mActive = true;
        mIndex = 0;

        // Reset restarts playback even when the list is empty, but only shows a frame when one
        // exists.
        if (mSprite != null && mSpriteNames.Count > 0)
        {
            mSprite.spriteName = mSpriteNames[mIndex];
            mSprite.MakePixelPerfect();
        }
    }
}
