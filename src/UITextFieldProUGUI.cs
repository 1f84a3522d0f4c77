using UnityEngine;
using TMPro;

#pragma warning disable 618

[RequireComponent(typeof(TextMeshProUGUI))]
[RequireComponent(typeof(MeshRenderer))]
[AddComponentMenu("NGUI/UI/Text Field Pro UGUI")]
public partial class UITextFieldProUGUI : MonoBehaviour {

    void Awake()
    {
        Init();
    }

    /// <summary>
    /// Property setters call this too, so a value set before Awake still finds mesh and
    /// meshRenderer; the flag makes repeat calls no-ops.
    /// </summary>
    void Init()
    {
        if (inited)
            return;

        inited = true;

        mesh = GetComponent<TMPro.TextMeshProUGUI>();
        meshRenderer = GetComponent<MeshRenderer>();
        startingFontSize = mesh.fontSize;
        rawText = mesh.text;

        if (LocStringId != Twitch.LocStrings.NEMPTY)
        {
            // Goes through the text setter, so localized text is also shrunk and wrapped; the
            // nested Init call returns at once.
            text = LocDataManager.GetString(LocStringId);
        }

        UITextField[] fields = GetComponents<UITextField>();

        if (fields.Length > 1)
            Debug.LogWarning("THERE ARE " + fields.Length + " UITEXTFIELDS ON  " + name + "!!!!");

        if (UseColliderFit)
        {

            fitCollider = GameObjectUtilities.GetComponentInParents<BoxCollider>(gameObject);
        }
        
    }

    void Start()
    {
        parentPanel = GameObjectUtilities.GetComponentInParents<UIPanel>(gameObject);


        if (fitCollider != null)
        {
            colliderPrevSize = fitCollider.size;
        }

        if (parentPanel != null)
        {
            parentPanel.UpdateChildTextClipping += new System.Action<UIPanel.ClipExtents>(SetClip);
            // Apply the panel's current clip now; later changes arrive through the event.
            SetClip(parentPanel.clipExtents);
        }
    }

    void OnDestroy()
    {
        if (parentPanel != null)
            parentPanel.UpdateChildTextClipping -= new System.Action<UIPanel.ClipExtents>(SetClip);



        // Reading material gives this renderer its own instance, which is destroyed along with the
        // component.
        Object.DestroyImmediate(meshRenderer.material);
    }

    public string text
    {
        get
        {
            return mesh.text;
        }
        set
        {
            Init();
            mesh.text = value;
            rawText = value;

            // Shrink runs before wrap, so WrapText measures lines at the reduced font size.
            if (ShrinkToWidth > 0)
            {
                ShrinkFontToFit(ShrinkToWidth);
            }

            if (WrapToWidth > 0)
            {
                WrapText(WrapToWidth);
            }
        }
    }

    public TMPro.TMP_FontAsset font
    {
        get
        {
            return mesh.font;
        }
        set
        {
            Init();
            mesh.font = value;
        }
    }

    public float fontSize
    {
        get
        {
            return mesh.fontSize;
        }
        set
        {
            Init();
            mesh.fontSize = value;
        }
    }
    public FontStyles fontStyle
    {
        get
        {
            return mesh.fontStyle;
        }
        set
        {
            Init();
            mesh.fontStyle = value;
        }
    }

    public float alpha
    {
        get
        {
            return meshRenderer.material.color.a;
        }
        set
        {
            Init();
            meshRenderer.material.color = MaterialUtilities.GetAlphadVersion(meshRenderer.material.color, value);
        }
    }

    public Color color
    {
        get
        {
            return meshRenderer.material.color;
        }
        set
        {
            Init();
            meshRenderer.material.color = value;
        }
    }

    public Material material
    {
        get
        {
            return meshRenderer.material;
        }
        set
        {
            Init();
            meshRenderer.material = value;
        }
    }

    public Material[] materials
    {
        get
        {
            return meshRenderer.materials;
        }
        set
        {
            Init();
            meshRenderer.materials = value;
        }
    }

    public Material[] sharedMaterials
    {
        get
        {
            return meshRenderer.sharedMaterials;
        }
        set
        {
            Init();
            meshRenderer.sharedMaterials = value;
        }
    }

    public float width
    {
        get
        {
            return NGUITools.GetTextWidth(meshRenderer);
        }
    }

    public float height
    {
        get
        {
            return NGUITools.GetTextHeight(meshRenderer);
        }
    }

    void Update()
    {
        if (UseColliderFit && fitCollider != null)
        {
            if (fitCollider.size != colliderPrevSize)
            {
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

        // Full width of the collider bounds divided by its scale, e.g. extents.x 3 and
        // lossyScale.x 2 give 2*3/2 = 3.
        float worldSize = 2f * fitCollider.bounds.extents.x / fitCollider.transform.lossyScale.x;
        this.ShrinkFontToFit(worldSize);
        // Update refits only when the collider size differs from this value.
        colliderPrevSize = fitCollider.size;
    }
    void OnEnable()
    {
        meshRenderer.enabled = true;
    }

    void OnDisable()
    {
        meshRenderer.enabled = false;
    }

    public void NoClip()
    {
        SetClip(1, 0);
    }

    public void SetClip(float upperClipY, float lowerClipY)
    {
        meshRenderer.material.SetFloat("_UpperClipY", upperClipY);
        meshRenderer.material.SetFloat("_LowerClipY", lowerClipY);
    }

    private void SetClip(UIPanel.ClipExtents clipExtents)
    {
        SetClip(clipExtents.UpperClipY, clipExtents.LowerClipY);

    }

    /// <summary>
    /// Steps down one point per measurement and stops at the first size that fits. If none fits,
    /// the font ends at MinimumFontSize; if the start is already below it, nothing changes. A given
    /// minFontSize stays in MinimumFontSize for later calls.
    /// </summary>
    public void ShrinkFontToFit(float maxWidth, int maxFontSize = -1, int minFontSize = -1)
    {
        if (minFontSize > -1)
            MinimumFontSize = minFontSize;

        // The cast drops any fraction, so a starting size of 24.6 tries 24 first.
        int startFontSize = maxFontSize == -1 ? (int)startingFontSize : maxFontSize;
        

        for (int fontSize = startFontSize; fontSize >= MinimumFontSize; --fontSize)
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

        int startFontSize = maxFontSize == -1 ? (int)startingFontSize : maxFontSize;

        for (int fontSize = startFontSize; fontSize >= MinimumFontSize; --fontSize)
        {
            mesh.fontSize = fontSize;
            // Restoring the unwrapped string means every size is wrapped from scratch.
            mesh.text = rawText;
            WrapText(maxWidth);

            if (height <= maxHeight)
                break;
        }
    }

    /// <summary>
    /// Works from rawText, which is left unchanged, so repeated calls start from the full text.
    /// "Hello" tries "Hell..", "Hel..", "He.."; at least two raw characters remain, and if nothing
    /// fits the last attempt stays.
    /// </summary>
    public void Truncate(float maxWidth, string suffix = "..")
    {
        if (width <= maxWidth)
            return;

        string raw = rawText;

        for (int i = 1; i < raw.Length - 1; ++i)
        {
            mesh.text = raw.Substring(0, raw.Length - i) + suffix;

            if (width <= maxWidth)
                break;
        }
    }

    /// <summary>
    /// Greedy wrap from rawText: each line is the longest prefix ending before a space that fits,
    /// otherwise it is cut character by character, and lines are joined with "\n". Text that
    /// already fits stays as rawText.
    /// </summary>
    public void WrapText(float maxWidth)
    {
        // we need the GO active so we can use the text's TextMesh
        bool originalActiveness = gameObject.activeSelf;
        gameObject.SetActive(true);

        // start with the complete rawText
        mesh.text = rawText;

        float meshWidth = width;

        // run as long as we're too wide
        if (meshWidth > maxWidth)
        {
            string result = string.Empty;
            string current = rawText;

            // keep generating lines until we're out of text to show
            while (current.Length > 0)
            {
                string line = current;      // start the line with the current full string
                int breakIndex = current.Length;   // start off ready to chop to whole length
                bool breakOnSpace = false;  // if we're able to break on a space, let's show that we did

                // set the text to our string configuration so we can start measuring it
                mesh.text = current;

                // is the line too wide?
                meshWidth = width;
                // Each pass searches the shortened line, so the break moves one word earlier until
                // the prefix fits or no space remains.
                while (meshWidth > maxWidth)
                {
                    // start breaking at the Nth word, trim the trailing space
                    breakIndex = line.LastIndexOf(' ');

                    // did we not find a place to break?
                    if (breakIndex == -1)
                    {
                        break;
                    }

                    // mark that we've found a place to break
                    breakOnSpace = true;

                    // chop off the end bit
                    line = current.Substring(0, breakIndex);

                    // set the tester new width, stopping once < maxWidth
                    mesh.text = line;
                    meshWidth = width;
                }

                // if the line has been chopped to fit the box, but doesn't have a space on its end,
                // go back to the old catchall clause
                if (!breakOnSpace || breakIndex == -1)
                {
                    // begin cutting the text down
                    breakOnSpace = false;
                    // When no space break fits, restart from the whole string and drop one
                    // trailing character per measurement.
                    breakIndex = current.Length;

                    // set the width to the whole string
                    mesh.text = current;
                    meshWidth = width;

                    // chop off low order elements until we're small enough
                    while (meshWidth > maxWidth && breakIndex > 1)
                    {
                        // chop off one more character
                        --breakIndex;
                        // Stopping at index 1 keeps at least one character per line, so a glyph
                        // wider than maxWidth still advances current and the outer loop ends.
                        if (breakIndex == 1)
                            break;

                        // cut off a bit more than we did last time
                        line = current.Substring(0, breakIndex);

                        // set the new width, loop back up to see if we're small enough yet
                        mesh.text = line;
                        meshWidth = width;
                    }
                }

                line = current.Substring(0, breakIndex);

                result += (result.Length == 0 ? string.Empty : "\n") + line;

                // if the next character is a space, throw it out do we don't wind up with a leading space on our 
                // next line
                if (breakOnSpace)
                    ++breakIndex;

                // A space break resumes after the space, e.g. "ab cd" broken at index 2 continues
                // with "cd".
                current = current.Substring(Mathf.Min(current.Length, breakIndex));
            }

            mesh.text = result;
        }

        gameObject.SetActive(originalActiveness);
    }

    /// <summary>
    /// Attatches a UITextField component if the given MeshRenderer is present and does not already have one
    /// </summary>
    public static UITextField FindOrCreate(Transform trans)
    {
        // Searches trans itself and its children, inactive ones included; returns null when no
        // MeshRenderer is found.
        var mesh = trans.GetComponentInChildren<MeshRenderer>(true);
        if (mesh != null)
        {
            var field = mesh.GetComponent<UITextField>();
            if (field == null)
            {
                field = mesh.gameObject.AddComponent<UITextField>();
            }
            return field;
        }
        return null;
    }
}
