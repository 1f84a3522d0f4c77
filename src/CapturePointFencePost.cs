/*
 * In edit mode only, watches this post's local position and asks the parent fence to rebuild when
 * it changes, so dragging a post reshapes the fence. Awake seeds the cache so the first editor
 * frame does not trigger a rebuild.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Valvafen/Utility/Capture Point Fence Post")]
public partial class CapturePointFencePost : MonoBehaviour
{
    public void Awake()
    {
        lastKnownPosition = transform.localPosition;
    }

    public void Update()
    {
        if (Application.isEditor && !Application.isPlaying)
        {
            if (lastKnownPosition != transform.localPosition)
            {
                if (transform.parent != null)
                {
                    CapturePointFence fence = transform.parent.GetComponent<CapturePointFence>();
                    if (fence != null)
                    {
                        fence.RebuildFence();
                    }
                }
                // The cache updates even when there is no parent fence, so the same move is not
                // re-checked every frame.
                lastKnownPosition = transform.localPosition;
            }
        }
    }
}
