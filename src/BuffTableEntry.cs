/*
 * Drives one row of a buff table, made of a name label and a value label. The write-only
 * properties set the label text, and SetClip passes the same clip bounds to both labels.
 * SetTextColor recolors every UITextField it finds under the row, not only these two. The static
 * constructor sets the prefab path.
 */
using Mathf = UnityEngine.Mathf;
using RangeAttribute = UnityEngine.RangeAttribute;
using MonoBehaviour = UnityEngine.MonoBehaviour;
using AnimationCurve = UnityEngine.AnimationCurve;
using UnityEngine;

using Twitch;

public partial class BuffTableEntry : MonoBehaviour
{

    public void SetClip(float UpperClip, float LowerClip)
    {
        BuffNameLabel.SetClip(UpperClip, LowerClip);
        BuffValueLabel.SetClip(UpperClip, LowerClip);
    }

    public void SetTextColor(Color color)
    {
        // Called without the includeInactive argument, GetComponentsInChildren returns only
        // components on active objects, including the row itself, so inactive children keep their
        // old color.
        foreach (UITextField i in GetComponentsInChildren<UITextField>())
        {
            i.color = color;
        }
    }

    public string BuffText { set { BuffNameLabel.text = value; } }

    public string BuffValue { set { BuffValueLabel.text = value; } }

    static BuffTableEntry()
    {
        PREFAB_PATH = "Prefabs/UI/DetailsPanel/BuffTableEntry";
    }

}
