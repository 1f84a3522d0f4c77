using TMPro;

using UnityEngine;

/// <summary>
/// A UITextFieldPro is used in place of a NGUI UILabel since the NGUI FontTextures are memory and cpu intensive.
/// A UITextFieldPro requires a MeshRenderer and a TextMeshPro.
/// This class should be attached to the same GameObject that has the TextMeshPro component attached.
/// </summary>
[RequireComponent(typeof(TextMeshPro), typeof(MeshRenderer))]
[AddComponentMenu("NGUI/UI/Text Field Pro")]

public partial class UITextFieldPro : MonoBehaviour
{
    void Awake()
    {
        Init();
    }

    void Init()
    {
        // Every public setter calls Init, so property access from another object's Awake works
        // before this Awake runs, and the guard makes it run once.
        if (inited) return;
        inited = true;

        // cache our components
        mesh = GetComponent<TextMeshPro>();
        meshRenderer = GetComponent<MeshRenderer>();

        // The float font size is stored here and cast to int when used as the default shrink
        // ceiling.
        startingFontSize = mesh.fontSize;
        rawText = mesh.text;

        // Going through the text setter applies ShrinkToWidth and WrapToWidth; unlike UITextField,
        // the string is not trimmed.
        if (LocStringId != 0)
        {
            text = LocDataManager.GetString(LocStringId);
        }

        //Ensure we don't have multiple copies on the same object.

        var listOfTextFields = GetComponents<UITextFieldPro>();
        if (listOfTextFields.Length > 1)
        {
            Debug.LogWarning("THERE ARE " + listOfTextFields.Length + " UITEXTFIELDS ON  " + name + "!!!!");
        }
        
        // The collider lookup happens here, so turning UseColliderFit on after Init finds no
        // collider.
        if (UseColliderFit)
        {
            fitCollider = GameObjectUtilities.GetComponentInParents<BoxCollider>(gameObject);
        }
    }

    void Start() //We are using start, since we are looking for components outside this script.
                 //Obviously if they are outside this script, they have not been created yet, before we call start (after awake).

    {
        // apply our clipping to the material if we are inside of a UIPanel
        parentPanel = GameObjectUtilities.GetComponentInParents<UIPanel>(gameObject);
        // Storing the starting size means Update refits only after the collider's size changes.
        if (fitCollider != null)
        {
            colliderPrevSize = fitCollider.size;
        }

        if (parentPanel != null)
        {
            // listen for when the panel changes clipping
            parentPanel.UpdateChildTextClipping += SetClip;

            // update our clipping now
            SetClip(parentPanel.clipExtents);
        }
    }

    void OnDestroy()
    {
        if (parentPanel != null)
        {
            parentPanel.UpdateChildTextClipping -= SetClip;
        }
        // Reading meshRenderer.material creates a per-object copy, which is destroyed here along
        // with the object.
        DestroyImmediate(meshRenderer.material);
    }

    private void Update()
    {
        if (UseColliderFit && fitCollider != null)
        {
            if (fitCollider.size != colliderPrevSize)
            {
                // Only a change in size triggers a refit; scale or position changes do not.
                ShrinkFontToFitCollider();
            }
        }
    }

    public void ShrinkFontToFitCollider()
    {
        if (fitCollider == null)
        {
            return;
        }
        // The world width is divided by the lossy X scale to get local units; a 4-unit world box
        // at scale 2 gives 2.
        var fitColliderXLength = 2f * fitCollider.bounds.extents.x / fitCollider.transform.lossyScale.x;
        ShrinkFontToFit(fitColliderXLength);
        colliderPrevSize = fitCollider.size;
    }

    void OnEnable()
    {
        // Renderer visibility follows the component's enabled state.
        meshRenderer.enabled = true;

    }

    void OnDisable()
    {
        meshRenderer.enabled = false;
    }

    public string text
    {
        get { return mesh.text; }
        set
        {
            // Init must run first because this setter can be called before Awake.
            Init();
            mesh.text = value;
            // rawText stores the unwrapped source that WrapText and Truncate start from.
            rawText = value;

            // Shrinking comes before wrapping, so the wrap is measured at the reduced size.
            if (ShrinkToWidth > 0f)
                ShrinkFontToFit(ShrinkToWidth);

            if (WrapToWidth > 0f)
                WrapText(WrapToWidth);
        }
    }

    public TMP_FontAsset font
    {
        get { return mesh.font; }
        set
        {
            Init();
            mesh.font = value;
        }
    }

    public float fontSize
    {
        get { return mesh.fontSize; }
        set
        {
            Init();
            mesh.fontSize = value;
        }
    }

    public FontStyles fontStyle
    {
        get { return mesh.fontStyle; }
        set
        {
            Init();
            mesh.fontStyle = value;
        }
    }

    public float alpha
    {
        get { return meshRenderer.material.color.a; }
        set
        {
            Init();
            // Assigning through material changes only this object's copy, not the shared material.
            meshRenderer.material.color = meshRenderer.material.color.GetAlphadVersion(value);
        }
    }

    /// <summary>
    /// Color used by the label, applied via the material.
    /// </summary>
    public Color color
    {
        get { return meshRenderer.material.color; }
        set
        {
            Init();
            meshRenderer.material.color = value;
        }
    }

    public Material material
    {
        get { return meshRenderer.material; }
        set
        {
            Init();
            meshRenderer.material = value;
        }
    }

    public Material[] materials
    {
        get { return meshRenderer.materials; }
        set
        {
            Init();
            meshRenderer.materials = value;
        }
    }

    public Material[] sharedMaterials
    {
        get { return meshRenderer.sharedMaterials; }
        set
        {
            Init();
            meshRenderer.sharedMaterials = value;
        }
    }

    public float width { get { return NGUITools.GetTextWidth(meshRenderer); } }
    public float height { get { return NGUITools.GetTextHeight(meshRenderer); } }

    /// <summary>
    /// Disable clipping on this field.
    /// </summary>
    public void NoClip()
    {
        // Upper 1 and lower 0 are passed as the no-clip bounds.
        SetClip(1, 0);
    }

    /// <summary>
    /// Sets the clipping region of the material to Y-UpperClip and Y-LowerClip (world-space).
    /// </summary>
    public void SetClip(float upperClipY, float lowerClipY)
    {
        meshRenderer.material.SetFloat("_UpperClipY", upperClipY);
        meshRenderer.material.SetFloat("_LowerClipY", lowerClipY);
    }

    /// <summary>
    /// Sets the clip rect on this UITextFieldPro.
    /// </summary>
    void SetClip(UIPanel.ClipExtents clipExtents)
    {
        SetClip(clipExtents.UpperClipY, clipExtents.LowerClipY);
    }

    public void ShrinkFontToFit(float maxWidth, int maxFontSize = -1, int minFontSize = -1)
    {
        // A given minFontSize is stored in MinimumFontSize and stays in effect for later calls.
        if (minFontSize > -1)
            MinimumFontSize = minFontSize;
        // The cast drops any fraction, so a starting size of 12.5 is tried first as 12.
        int maxFontSizeLocal = maxFontSize == -1 ? (int)startingFontSize : maxFontSize;

        // Tries whole sizes from largest to smallest and stops at the first that fits; if none
        // fits, the minimum size is left applied.
        for (int fontSize = maxFontSizeLocal; fontSize >= MinimumFontSize; --fontSize)
        {
            mesh.fontSize = fontSize;

            if (width <= maxWidth)
                break;
        }
    }

    public void WrapAndShrinkFontToFit(float maxWidth, int maxHeight, int maxFontSize = -1, int minFontSize = -1)
    {
        if (minFontSize > -1)
            MinimumFontSize = minFontSize;

        int maxFontSizeLocal = maxFontSize == -1 ? (int)startingFontSize : maxFontSize;

        for (int fontSize = maxFontSizeLocal; fontSize >= MinimumFontSize; --fontSize)
        {
            mesh.fontSize = fontSize;

            // Restoring rawText on the mesh, not through the setter, keeps any automatic shrink
            // from overwriting the fontSize set just above.
            mesh.text = rawText;
            WrapText(maxWidth);

            // The height is compared after wrapping; if no size fits, the text stays wrapped at
            // the minimum size.
            if (height <= maxHeight)
                break;
        }


    }

    public void Truncate(float maxWidth, string suffix = "..")
    {
        // Text that already fits is left as is, and that check uses the current mesh text, not
        // rawText.
        if (width <= maxWidth)
            return;

        string raw = rawText;
        // At least two characters of rawText are always kept; if even that is too wide, the
        // shortest attempt stays.
        for (int i = 1; i < raw.Length - 1; i++)
        {
            mesh.text = raw.Substring(0, raw.Length - i) + suffix;

            if (width <= maxWidth)
                break;
        }

    }

    public void WrapText(float maxWidth)
    {
        bool wasActive = gameObject.activeSelf;
        // The object is activated temporarily because the width reads the renderer, which would
        // otherwise be inactive; the previous state is restored afterwards.
        gameObject.SetActive(true);

        mesh.text = rawText;
        float tWidth = width;
        if (tWidth > maxWidth)
        {
            string returnString = string.Empty;
            string remainingText = rawText;
            while (remainingText.Length > 0)
            {
                string curText = remainingText;
                int lastSpaceIndex = remainingText.Length;
                bool foundSomeWrap = false;

                mesh.text = remainingText; tWidth = width;
                while (tWidth > maxWidth)
                {
                    // continue to reduce text until we reach the expected width
                    lastSpaceIndex = curText.LastIndexOf(' ');
                    if (lastSpaceIndex == -1)
                        break;

                    /* Found some text so lets record it */
                    foundSomeWrap = true;
                    curText = remainingText.Substring(0, lastSpaceIndex);
                    mesh.text = curText;
                    tWidth = width;
                }
                // With no usable space the line is cut by characters, but never shorter than one
                // character.
                if ((!foundSomeWrap) || lastSpaceIndex == -1)
                {

                    foundSomeWrap = false;

                    /* Could not find a space in text going to try  */
                    /* our best to cut out some width in the text   */
                    lastSpaceIndex = remainingText.Length;

                    mesh.text = remainingText; tWidth = width;
                    while (tWidth > maxWidth)
                    {
                        // continue to reduce text until we reach the expected width
                        if (lastSpaceIndex <= 1)
                            break;
                        lastSpaceIndex -= 1;

                        curText = remainingText.Substring(0, lastSpaceIndex);
                        mesh.text = curText;
                        tWidth = width;

                    }

                }

                curText = remainingText.Substring(0, lastSpaceIndex);
                returnString += (returnString.Length == 0 ? string.Empty : "\n") + curText;
                // The space at the break is skipped so the next line does not start with it.
                if (foundSomeWrap)
                    lastSpaceIndex = lastSpaceIndex + 1;

                // Min guards the skip past a trailing space so Substring cannot run out of range.
                remainingText = remainingText.Substring(Mathf.Min(remainingText.Length, lastSpaceIndex));
            }
            mesh.text = returnString;
        }

        gameObject.SetActive(wasActive);
    }

    /// <summary>
    /// Returns and adds a UITextField, not a UITextFieldPro, on the first MeshRenderer found among
    /// the children, including inactive ones; returns null if there is none.
    /// </summary>
    public static UITextField FindOrCreate(Transform trans)
    {
        var meshRen = trans.GetComponentInChildren<MeshRenderer>(true);
        if (meshRen != null)
        {
            var textField = meshRen.GetComponent<UITextField>();
            if (textField == null)
                textField = meshRen.gameObject.AddComponent<UITextField>();

            return textField;
        }
        return null;
    }
}
