/*
 * Keeps a beta banner overlay alive across scene loads. Awake caches a LoadingOverlay and this
 * object's Canvas, then hides the watermark image. Update lets F5 show or hide the whole canvas
 * and borrows the loading overlay's logo as the background.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class BetaScreenOverlay : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        loadingOverlay = FindObjectOfType<LoadingOverlay>();
        canvas = GetComponent<Canvas>();

        ToggleWatermarkImage(false);
    }

    public void MoveDisclaimerToTop()
    {
        // Set anchor_min and anchor_max to (0.5, 1) to anchor to top center
        disclaimerTransform.anchorMax = disclaimerTransform.anchorMin = new Vector2(0.5f, 1);
        disclaimerTransform.pivot = new Vector2(0.5f, 1f);
        // With the pivot on the top edge, a y of -15 places the disclaimer 15 units below the top
        // of its parent.
        disclaimerTransform.anchoredPosition = new Vector2(0, -15);
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.F5) && canvas != null)
        {
            canvas.enabled = !canvas.enabled;
        }

        // Once a texture is assigned, the null check stops further logo lookups.
        if (loadingOverlay != null && betaBackground.texture == null)
        {
            betaBackground.texture = loadingOverlay.GetLogoImage();
        }
    }

    private void ToggleWatermarkImage(bool value)
    {
        if (value && betaImage.enabled == false)
            betaImage.enabled = true;
        else if (!value && betaImage.enabled == true)
            betaImage.enabled = false;
    }

    public void SetText(string text)
    {
        betaText.text = "OFFENSIVE COMBAT REDUX <color=white> BETA</color> " + text;
    }

    public void ShowPopup()
    {
        betaPanel.enabled = true;
    }

    public void HidePopup()
    {
        betaPanel.gameObject.SetActive(false);
        betaBackground.gameObject.SetActive(false);
    }
}
