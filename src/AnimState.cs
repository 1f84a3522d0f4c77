/*
 * Holds the serializable settings for one animation state and tracks which of its clips is
 * selected, set either through a clamped index or picked at random.
 */
using UnityEngine;



[System.Serializable]
public class AnimState {
	public int layer;
	public string name = string.Empty;
	public AnimationClip[] clips;
	public AnimationBlendMode blendMode;
	public float crossFadeSpeed;
	public PlayMode playMode;
	public WrapMode wrapMode;
	public Transform mixingTransform;
	public SelfInterruptMode selfInterruptMode = SelfInterruptMode.Ignore;
    private int selectedClipIndex = 0;

    public AnimationClip SelectedClip
    {
        get { return this.clips[this.selectedClipIndex]; }
    }

    public int SelectedClipIndex
    {
        get { return this.selectedClipIndex; }
        set
        {
            // Out-of-range values are clamped, so with three clips 7 becomes 2 and -1 becomes 0.
            this.selectedClipIndex = Mathf.Clamp(value, 0, this.clips.Length-1);
        }
    }

    public void RandomizeSelectedClip()
    {
        // Unity's integer Random.Range excludes its upper bound, so the index falls in
        // 0..Length-1.
        this.selectedClipIndex = UnityEngine.Random.Range(0, this.clips.Length);
    }
}
