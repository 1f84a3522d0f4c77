/*
 * Keeps a debug overlay alive across scene loads and shows build and connection info on demand.
 * Start destroys the object if any reference is missing, then hides the disclaimer and the debug
 * panel. F5 toggles the whole canvas and F1 toggles the debug panel. While the panel is active,
 * Update rebuilds its text every frame from the static version strings, the current profile and
 * the host and server addresses.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// A temp overlay used to display global info for devs during a run.
// It also provides a plot for tooling to expose access to useful debug information.
public class DevOverlay : MonoBehaviour
{
    private Canvas canvas;
    [SerializeField]
    private GameObject debugDataUI; 

    public Text debugText;

    public static string localVersionString = TwitchClient.ApplicationState.Version.ToShortString();
    /// <summary>
    /// Not assigned here; string.Format shows a null value as empty text.
    /// </summary>
    public static string serverVersionString;
    private static string changesetVersionString;
    private static object userAccountId;
    private static string gameServerIP;
    /// <summary>
    /// Tracks the F1 toggle, so the panel state flips from this value rather than from the object.
    /// </summary>
    private bool lastActive;

    public GameObject disclaimer;

    // Use this for initialization
    private void Start()
    {
        DontDestroyOnLoad(gameObject);

        canvas = GetComponent<Canvas>();
        if (canvas == null || debugText == null || debugDataUI == null || disclaimer == null)
        {
            Destroy (gameObject);
            Debug.LogWarning("Invalid DevOverlay components; destroying self");
            return;
        }

        // start hidden
        disclaimer.SetActive(false);
        debugDataUI.SetActive(false);

        // load changeset, and if not there identify as editor, or unknown.
        var changesetVersion = Resources.Load<TextAsset>("ChangesetVersion");
        // Uses "<editor>" inside the editor and "unknown" elsewhere when the changeset asset is
        // missing.
        changesetVersionString = changesetVersion != null ? changesetVersion.text : Application.isEditor ? "<editor>" : "unknown";
    }
    
    public void EnableDevDisclaimer()
    {
        Debug.Log("Enabling dev disclaimer and debug controls");
        disclaimer.SetActive(true);
    }

    public void DestroyForLackOfUse()
    {
        Debug.Log("Destroying self for lack of use");
        Destroy(gameObject);
    }

    // Update is called once per frame
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.F5))
        {
            // Disabling the canvas leaves the debug panel active, so its text keeps updating while
            // hidden.
            canvas.enabled = !canvas.enabled;
        }
        if (Input.GetKeyDown(KeyCode.F1))
        {
            lastActive = !lastActive;
            debugDataUI.SetActive(lastActive);
        }

        if (debugDataUI.activeInHierarchy)
        {
            // Shows the account id in upper case, or "-" before a profile exists.
            userAccountId = ProfileManager.Profile != null ? ProfileManager.Profile.AccountId.ToString().ToUpperInvariant() : "-";
            gameServerIP = TwitchClient.ActiveIP ?? "-";

            // Labels are grey rich-text tags, and the arguments follow the labels in order.
            debugText.text = string.Format("<color=#6A6A6AFF>client:</color> {0} <color=#6A6A6AFF>server:</color> {1} <color=#6A6A6AFF>User:</color> {2} <color=#6A6A6AFF>R:</color> {3} <color=#6A6A6AFF>H:</color> {4} <color=#6A6A6AFF>G:</color> {5} <color=#6A6A6AFF>Build:</color> {6}",
                                           localVersionString,
                                           serverVersionString,
                                           userAccountId,
                                           WebProxy.MainRESTUri,
                                           HomeServerManager.HomeServerIP,
                                           gameServerIP, 
                                           changesetVersionString);
        }
    }
}
