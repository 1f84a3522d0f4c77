using Twitch;
using UnityEngine;
using strange.extensions.signal.impl;
using System;

/// <summary>
/// The loading overlay that appears overtop the menus and/or map scene.
/// </summary>
public partial class LoadingOverlay : Navigable
{
    public LoadingOverlay()
    {
        loadingBarWidth = 250f;
        loadingBarHeight = 10f;
        buttonWidth = 120f;
        headerText = string.Empty;
        largeText = string.Empty;
        smallText = string.Empty;
        loadingHint = string.Empty;
        debugText = string.Empty;
        // -1 means no loading bar; OnGUI draws the bar only above -1.
        percentage = -1f;
        // -1 means no header; SetHeader starts it at 0 and Update fades it toward 1.
        headerAlpha = -1f;
        alpha = 1f;
        fadingIn = true;
        ButtonText = string.Empty;
        OverlayFadeInCompleteSignal = new Signal();
        shouldDraw = true;
        // Starts below any real alpha so the first frame reaching 1 counts as a change and
        // dispatches fade-in complete.
        prevAlpha = -1f;
    }

    /// <summary>
    /// Sets up the class.
    /// </summary>
    protected override void Awake()
    {
        if (Instance != null)
        {
            // Only one overlay may exist; a second copy destroys itself before touching the static
            // Instance or defaults.
            DestroyImmediate(gameObject);
            return;
        }

        Instance = this;
        base.Awake();

        // use default font
        if (LoadingOverlay.Font == null)
        {
            LoadingOverlay.Font = LoadingOverlay.DefaultFont;
        }
        // Style is always reset to the default, unlike Font, which keeps any font assigned
        // earlier.
        LoadingOverlay.Style = LoadingOverlay.DefaultStyle;

        // use default loading bar style
        if (LoadingBarTexture == null)
        {
            LoadingBarTexture = LoadingOverlay.DefaultLoadingBarTexture;
        }
    }

    /// <summary>
    /// Sets the high text with a faded look.
    /// </summary>
    /// <param name="text">The text to show (pass null or String.Empty to hide).</param>
    public void SetHeader(string text)
    {
        headerText = text;
        headerAlpha = 0.0f;
    }

    /// <summary>
    /// Sets the labels of the overlay.
    /// </summary>
    /// <param name="largeLabel">The large font text to display.</param>
    /// <param name="smallLabel">The small font text to display.</param>
    public void SetLabels(string largeLabel, string smallLabel, string debugLabel = null)
    {
        FadeIn();
        largeText = largeLabel.Trim();
        smallText = smallLabel.Trim();
        // Falls back to the small label when no debug label is given, so holding slash still shows
        // text; null large or small labels throw on Trim.
        debugText = string.IsNullOrEmpty(debugLabel) ? smallLabel.Trim() : debugLabel.Trim();

        // Menu input stays blocked while labels are up, until Reset turns it back on.
        UICamera.InputEnabled = false;
    }

    public void SetPercentage(float percent)
    {
        percentage = percent;
    }

    /// <summary>
    /// Sets the loading test
    /// </summary>
    /// <param name="tex">The web texture that stores the image and localization data.</param>
    public void SetLoadingTest(WebTexture tex)
    {
        webTexture = tex;

        // then set the image to the desired one
        if (tex != null)
        {
            image = null;
            logo = null;
            image = tex.Image;
            // Logo and image must reference the same texture, since OnGUI picks the logo layout by
            // comparing the two.
            logo = image;
        }
    }

    public void ShowMapLogo()
    {
        image = logo;
        FadeIn();
    }

    /// <summary>
    /// Sets the background texture (which isn't tied to localization).  Pass in null to clear the image.
    /// </summary>
    /// <param name="tex">The image that should be in the background.</param>
    public void SetBackground(WebTexture tex)
    {
        // clear everything out
        image = null;
        webTexture = tex;

        // then set the image to the desired one
        if (tex != null)
        {
            image = tex.Image;
        }
        // Null clears both image and bgImage.
        bgImage = image;
    }

    public void SetButtonAction(string buttonText, Action buttonAction)
    {
        ButtonText = buttonText;
        ButtonAction = buttonAction;
    }

    /// <summary>
    /// Fades in.
    /// </summary>
    public void FadeIn()
    {
        // A hidden overlay (negative alpha) restarts the fade and one fading out turns back; one
        // already fading in signals fade-in complete at once so waiting callers are not stuck.
        if (alpha < 0.0f)
        {
            alpha = 0.0f;
            fadingIn = true;
        }
        else if (!fadingIn)
        {
            fadingIn = true;
            // Still at full alpha, Update sees no change and would not signal.
            if (alpha >= 1f && alpha == prevAlpha)
            {
                OverlayFadeInCompleteSignal.Dispatch();
            }
        }
        else
        {
            OverlayFadeInCompleteSignal.Dispatch();
        }
    }

    /// <summary>
    /// For instances where we need the logo not the overlay that is the default.
    /// </summary>
    public void ShowLogo()
    {
        logo = logoBackup;
        image = logo;

        FadeIn();
    }

    /// <summary>
    /// Hides.
    /// </summary>
    public void Hide()
    {
        fadingIn = false;
        ButtonAction = null;
        // -1 stops the hint timer in Update.
        changeLoadingHintAt = -1f;
    }

    /// <summary>
    /// Resets this instance.
    /// </summary>
    public void Reset()
    {
        // -0.1 is the hidden marker Reset itself sets, so repeated calls return early.
        if (alpha == -0.1f)
        {
            return;
        }

        largeText = string.Empty;
        smallText = string.Empty;
        debugText = string.Empty;
        headerText = string.Empty;
        percentage = -1;
        // Negative alpha stops both the Update and OnGUI branches, so the overlay is neither faded
        // nor drawn.
        alpha = -0.1f;
        headerAlpha = -1f;
        ButtonAction = null;

        loadingHint = string.Empty;

        UICamera.InputEnabled = true;
        // Hiding also drops the background image and web texture.
        SetBackground(null);
    }

    /// <summary>
    /// Draws the overlay.
    /// </summary>
    public void OnGUI()
    {
        if (!shouldDraw)
        {
            return;
        }
        if (alpha > 0)
        {
            SetupStyles();
            GUI.color = MaterialUtilities.GetAlphadVersion(Color.white, alpha);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), blackoutTexture);
            if (image == logo && image != null)
            {
                // Logo is scaled to full screen width with its aspect kept, e.g. a 1000x250 logo
                // on a 1920 wide screen is 480 tall.
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.width * logo.height / logo.width), logo);
            }
            else if (image != null)
            {
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), image, ScaleMode.ScaleAndCrop);
            }

            if (headerAlpha > -1f)
            {
                // Shadow drawn one pixel left and down of the header text; the 1000-wide box is
                // centered by subtracting 500.
                GUI.Label(new Rect(0.5f * Screen.width - 501, 0.5f * Screen.height - 50 + 1 + HeaderYOffset, 1000, 200), headerText, headerShadowStyle);
                GUI.Label(new Rect(0.5f * Screen.width - 500, 0.5f * Screen.height - 50 + HeaderYOffset, 1000, 200), headerText, headerTextStyle);
            }
            bool debugKey = Input.GetKey(KeyCode.Slash);
            // Holding the slash key swaps the small label for the debug label.
            string textToDisplay = debugKey ? debugText : smallText;
            if (!string.IsNullOrEmpty(largeText))
            {
                GUI.Label(new Rect(0.5f * Screen.width - 1001, Screen.height - 20 + 1 - TextYOffset, 2000, 200), largeText, largeShadowStyle);
                GUI.Label(new Rect(0.5f * Screen.width - 1000, Screen.height - 20 - TextYOffset, 2000, 200), largeText, largeTextStyle);
            }
            if (!string.IsNullOrEmpty(textToDisplay))
            {
                GUI.Label(new Rect(0.5f * Screen.width - 1001, Screen.height + 60 - TextYOffset, 2000, 100), textToDisplay, smallShadowStyle);
                GUI.Label(new Rect(0.5f * Screen.width - 1000, Screen.height + 60 - 1 - TextYOffset, 2000, 100), textToDisplay, smallTextStyle);
            }

            if (ButtonAction != null)
            {
                // Button sits above the text area and takes the loading bar's height.
                Rect buttonRect = new Rect(0.5f * (Screen.width - buttonWidth), Screen.height - 105 - TextYOffset - loadingBarHeight, buttonWidth, loadingBarHeight);
                if (GUI.Button(buttonRect, ButtonText, buttonStyle))
                {
                    ButtonAction.Invoke();
                }
            }

            if (percentage > -1.0f)
            {
                // Track is the full bar at 20% of the overlay alpha; the fill on top is percentage
                // times width, so percentage is expected in 0..1.
                GUI.color = MaterialUtilities.GetAlphadVersion(Color.white, 0.2f * alpha);
                GUI.DrawTexture(new Rect(0.5f * (Screen.width - loadingBarWidth), Screen.height + 85 - TextYOffset, loadingBarWidth, loadingBarHeight), LoadingBarTexture);
                GUI.color = MaterialUtilities.GetAlphadVersion(Color.white, alpha);
                GUI.DrawTexture(new Rect(0.5f * (Screen.width - loadingBarWidth), Screen.height + 85 - TextYOffset, (percentage * loadingBarWidth), loadingBarHeight), LoadingBarTexture);
            }
        }
    }

    /// <summary>
    /// Fades the image.
    /// </summary>
    public void Update()
    {
        // first we check to see if we should be fetching a different image (first checked if we've fetched one yet)
        if (!fetchedImage && (GlobalGameData.Data) != null)
        {
            // Image fetch waits until game data is loaded and runs only once.
            FetchImage();
        }

        // if we are drawing the loading overlay we update things
        if (alpha >= 0f)
        {
            if (headerAlpha > -1f)
            {
                // Fades in at 2 per second and out at 3 per second, so fade-in takes half a second
                // and fade-out about a third.
                headerAlpha = Mathf.Clamp01(headerAlpha + (Time.deltaTime * (fadingIn ? 2f : -3f)));
            }
            // Hints wait for key binds because ReplaceKeyNames substitutes key names into the
            // hint.
            if (changeLoadingHintAt > -1f && Time.time > changeLoadingHintAt && InputManager.KeyBindsById != null)
            {
                ShowHint();
            }
            if (overlayStyle != null)
            {
                // Header and hint colors carry the header alpha; overlayStyle being set means
                // SetupStyles has already run.
                headerTextStyle.normal.textColor = MaterialUtilities.GetAlphadVersion(headerTextStyle.normal.textColor, headerAlpha);
                loadingHintStyle.normal.textColor = MaterialUtilities.GetAlphadVersion(loadingHintStyle.normal.textColor, headerAlpha);
            }
            // Only capped at 1; falling to zero or below triggers Reset, which pins it at -0.1.
            alpha = Mathf.Min(alpha + (Time.deltaTime * (fadingIn ? 2f : -3f)), 1f);

            if (alpha <= 0)
            {
                Reset();
            }

            // Fires once per arrival at full alpha, not every frame it stays there.
            if (alpha >= 1f && alpha != prevAlpha)
            {
                OverlayFadeInCompleteSignal.Dispatch();
            }

            prevAlpha = alpha;
        }
    }

    /// <summary>
    /// Fetches a random loading overlay image.
    /// </summary>
    private void FetchImage()
    {
        if (test != null)
        {
            Instantiate(test);
        }

        // Set before the download so a failed or slow request is not retried every frame.
        fetchedImage = true;

        if (GlobalGameData.Data.GameSettings.LoadingOverlayImages.Count > 0)
        {
            int imageIndex = MathUtilities.Random(GlobalGameData.Data.GameSettings.LoadingOverlayImages.Count);
            string imageId = GlobalGameData.Data.GameSettings.LoadingOverlayImages[imageIndex];

            WebTextureManager.GetLocaleSpecificWebTexture(imageId, TextureFormat.ARGB32, null, HandleImageDownloaded);
        }
    }

    /// <summary>
    /// Callback that handles the loading overlay image being downloaded.
    /// </summary>
    /// <param name="webTexture">The texture that was downloaded.</param>
    private void HandleImageDownloaded(WebTexture webTexture)
    {
        if (webTexture == null)
        {
            return;
        }

        // logo is what appears by default
        // but when there's a map image, we use logoBackup to show the old icon
        logo = webTexture.Image;
        // Kept so ShowLogo can restore this image after a map image has replaced logo.
        logoBackup = logo;
        image = logo;
    }

    /// <summary>
    /// Sets up all the different text styles based on assigned settings. I know generally you want to do this in
    /// OnGUI, but this guarantees it was only generated once and you still get a perf boost.
    /// </summary>
    private void SetupStyles()
    {
        // Styles are built once; Update also uses overlayStyle being non-null to know the text
        // styles exist.
        if (overlayStyle != null)
        {
            return;
        }

        overlayStyle = new GUIStyle();
        overlayStyle.normal.background = overlayTexture;
        overlayStyle.hover.background = overlayTexture;

        // One-pixel black texture stretched over the whole screen for the blackout.
        blackoutTexture = new Texture2D(1, 1);
        blackoutTexture.SetPixel(0, 0, Color.black);
        blackoutTexture.Apply();

        headerTextStyle = new GUIStyle();
        headerTextStyle.font = LoadingOverlay.Font;
        headerTextStyle.fontStyle = LoadingOverlay.Style;
        headerTextStyle.fontSize = 50;
        headerTextStyle.alignment = TextAnchor.LowerCenter;
        headerTextStyle.normal.textColor = Color.white;

        headerShadowStyle = new GUIStyle(headerTextStyle);
        headerShadowStyle.normal.textColor = Color.black;

        largeTextStyle = new GUIStyle();
        largeTextStyle.font = LoadingOverlay.Font;
        largeTextStyle.fontStyle = LoadingOverlay.Style;
        largeTextStyle.fontSize = 64;
        largeTextStyle.alignment = TextAnchor.UpperCenter;
        largeTextStyle.normal.textColor = Color.white;

        largeShadowStyle = new GUIStyle(largeTextStyle);
        largeShadowStyle.normal.textColor = Color.black;

        smallTextStyle = new GUIStyle(largeTextStyle);
        smallTextStyle.fontSize = 18;

        smallShadowStyle = new GUIStyle(smallTextStyle);
        smallShadowStyle.normal.textColor = Color.black;

        loadingHintStyle = new GUIStyle(largeTextStyle);
        loadingHintStyle.fontSize = 24;
        loadingHintStyle.wordWrap = true;
        loadingHintStyle.alignment = TextAnchor.MiddleCenter;

        buttonStyle = new GUIStyle(GUI.skin.button);
        buttonStyle.font = LoadingOverlay.Font;
        buttonStyle.fontStyle = LoadingOverlay.Style;
        buttonStyle.fontSize = 16;
        buttonStyle.alignment = TextAnchor.LowerCenter;
        buttonStyle.normal.textColor = Color.white;
    }

    private Texture2D MakeTex(int width, int height, Color col)
    {
        Color[] pix = new Color[width * height];

        for (int i = 0; i < pix.Length; i++)
        {
            pix[i] = col;
        }

        Texture2D result = new Texture2D(width, height);
        result.SetPixels(pix);
        result.Apply();

        return result;
    }

    /// <summary>
    /// Shows the hint.
    /// </summary>
    public void ShowHint()
    {
        if ((GlobalGameData.Data == null) || (GlobalGameData.Data.LoadingHints == null) || (GlobalGameData.Data.LoadingHints.Count == 0))
        {
            return;
        }

        loadingHint = GlobalGameData.Data.GetLoadingHint().ReplaceKeyNames("{", "}");
        // Hints rotate every ten seconds while the overlay is shown.
        changeLoadingHintAt = Time.time + 10f;
    }

    public Texture2D GetLogoImage()
    {
        return logo;
    }
}
