using UnityEngine;
using UnityEngine.Rendering;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public partial class BlurPost : MonoBehaviour
{
    public float Blend
    {
        get { return blend; }
        // Clamped to 0..1 because it is passed straight to the composite shader as a blend weight.
        set { blend = Mathf.Clamp01(value); }
    }

    private void Awake()
    {
        CheckResources();
    }

    private void Start()
    {
    }

    private void OnDestroy()
    {
        if (blurMaterial)
        {
            DestroyImmediate(blurMaterial);
        }

        if (compositeMaterial)
        {
            DestroyImmediate(compositeMaterial);
        }

        if (mainCamRT != null)
        {
            mainCamRT.Release();
            mainCamRT = null;
        }
    }

    private bool CheckSupport()
    {
        bool bSupported = true;

        //Is simple image effects supported
        if (!SystemInfo.supportsImageEffects)
        {
            bSupported = false;
        }

        //Check the blurShader
        if (!blurShader || !blurShader.isSupported)
        {
            bSupported = false;
        }

        //Check the compositeShader
        if (!compositeShader || !compositeShader.isSupported)
        {
            bSupported = false;
        }

        return bSupported;
    }

    /// <summary>
    /// Redirects the camera into its own texture, so the camera stops drawing to the screen
    /// directly; the composite material reads it as _BackTex.
    /// </summary>
    private void CreateRenderTexture(Camera cameraMain, Material compMaterial)
    {
        //If the current render texture exists release and reset back to null
        if (mainCamRT != null)
        {
            mainCamRT.Release();
            mainCamRT = null;
        }

        //If we dont have a render texture or we just reset it
        if (mainCamRT == null)
        {
            //Create a render texture matching the camera and render the camera into it
            mainCamRT = new RenderTexture(cameraMain.pixelWidth, cameraMain.pixelHeight, 16, RenderTextureFormat.Default);
            Debug.Log("Creating new render texture");

            cameraMain.targetTexture = mainCamRT;
        }

        //If we have a valid render texture, set our composite shaders _BackTex to mainCamRT
        if (mainCamRT != null)
        {
            compMaterial.SetTexture("_BackTex", mainCamRT);
        }
    }

    private void CreateMaterials()
    {
        if (blurMaterial == null)
        {
            blurMaterial = new Material(blurShader);
            blurMaterial.hideFlags = HideFlags.HideAndDontSave;
        }

        if (compositeMaterial == null)
        {
            compositeMaterial = new Material(compositeShader);
            compositeMaterial.hideFlags = HideFlags.HideAndDontSave;
        }


    }

    /// <summary>
    /// Any missing shader, unsupported shader or absent camera disables the component, so
    /// OnRenderImage is then never called.
    /// </summary>
    private void CheckResources()
    {
        if (CheckSupport())
        {
            CreateMaterials();

            if (mainCam != null)
            {
                CreateRenderTexture(mainCam, compositeMaterial);
                isSupported = true;
            }
            else //disable if we have no camera to render
            {
                isSupported = false;
                this.enabled = false;
            }
        }
        else //disable if we don't support our shaders
        {
            isSupported = false;
            this.enabled = false;
        }
    }

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        //if its not *supported* just blit the source to the destination
        if (!isSupported)
        {
            Graphics.Blit(source, destination);
            return;
        }

        //offset is the 'scale' or texel offset we sample, so larger numbers cover more area
        float offset = 1.0f / (1.0f * (1 << downsample));

        blurMaterial.SetVector("_Parameter", new Vector4(blurSize * offset, -blurSize * offset, 0.0f, 0.0f));

        //edge filtering so the texture doesnt bilinear filter too much

        source.filterMode = textureFilterMode;

        //dividing our width and height by the downsample value,
        int rtW = source.width >> downsample;
        int rtH = source.height >> downsample;

        //allocate a render texture, set the edge filtering on it
        RenderTexture rt = RenderTexture.GetTemporary(rtW, rtH, 0, source.format);

        rt.filterMode = textureFilterMode;

        RenderTexture renderTextureOutput = RenderTexture.GetTemporary(source.width, source.height, 0, source.format);

        // Composite pass 1 prepares a full-size copy, which is both the blur input and the sharp
        // _MainTex used later.
        Graphics.Blit(source, renderTextureOutput, compositeMaterial, 1); //blit to renderTextureOutput

        Graphics.Blit(renderTextureOutput, rt, blurMaterial, 0); //blur and blit the fb to rt

        // Passes 1/2 and 3/4 are the two blur variants; the offset of 2 selects the second pair.
        int pass = (blurType == BlurType.StandardGauss) ? 0 : 2;

        // Each iteration runs two passes and widens the sample spread by i; with zero iterations
        // rt holds only the downsampled image.
        for (int i = 0; i < blurIterations; ++i)
        {
            //get an offset value that starts at 0 and increases per iteration
            float offsetLoop = (i * 1.0f);

            //using the _Parameter property, lets apply a blur offset and blit it to temp RenderTexture
            blurMaterial.SetVector("_Parameter", new Vector4(blurSize * offset + offsetLoop, -blurSize * offset - offsetLoop, 0.0f, 0.0f));
            RenderTexture rtTemp = RenderTexture.GetTemporary(rtW, rtH, 0, source.format);
            rtTemp.filterMode = textureFilterMode;
            // Each temporary is released right after its contents are copied, so only one small
            // buffer plus the output is held between passes.
            Graphics.Blit(rt, rtTemp, blurMaterial, 1 + pass);

            //release allocated render temporaries as we dont need them anymore
            RenderTexture.ReleaseTemporary(rt);

            //cache rtTemp into rt (which we have released anyways at this point)
            rt = rtTemp;

            //allocate a new rtTemp and perform a final blit
            rtTemp = RenderTexture.GetTemporary(rtW, rtH, 0, source.format);
            rtTemp.filterMode = textureFilterMode;
            Graphics.Blit(rt, rtTemp, blurMaterial, 2 + pass);

            //release, set, rinse, repeat
            RenderTexture.ReleaseTemporary(rt);
            rt = rtTemp;
        }

        //set the shader property values to their respective textures/floats
        compositeMaterial.SetTexture("_MainTex", renderTextureOutput);
        compositeMaterial.SetTexture("_BlurTex", rt);
        compositeMaterial.SetFloat("_Blend", blend);

        //using the composite shader, blit to destination rt
        Graphics.Blit(renderTextureOutput, destination, compositeMaterial, 0);

        //release all render texture temporaries!
        RenderTexture.ReleaseTemporary(renderTextureOutput);
        RenderTexture.ReleaseTemporary(rt);
    }
}
