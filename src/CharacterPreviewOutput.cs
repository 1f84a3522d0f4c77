/*
 * Connects a UI texture's pointer events to a CharacterPreview found by name in the scene. Start
 * registers click, hover and press handlers, and Update looks up the preview whenever Initialize
 * or a level load sets shouldInitialize. The flag stays set, so the search repeats each frame
 * until the object exists. Presses are timed and forwarded to the preview so it can start
 * rotating.
 */
using UnityEngine;

[AddComponentMenu("Valvafen/MainMenu/CharacterPreview/CharacterPreviewOutput")]
public partial class CharacterPreviewOutput : MonoBehaviour
{
    private const float SINGLE_CLICK_THRESHOLD = 0.4f;

    private void Awake()
    {
        uiTexture = GetComponent<UITexture>();
    }

    private void Start()
    {
        UIEventListener listener = UIEventListener.Get(gameObject);
        listener.onClick = HandleClick;
        listener.onHover = HandleHover;
        listener.onPress = HandlePress;
    }

    private void OnLevelWasLoaded()
    {
        shouldInitialize = true;
    }

    public void Initialize()
    {
        shouldInitialize = true;
    }

    private void Update()
    {
        if (shouldInitialize)
        {
            // Cleared first so the handlers ignore input while the search is still failing.
            characterPreview = null;

            var goOfIntrest = GameObject.Find(GO_NAME);
            if (goOfIntrest == null)
            {
                return;
            }
            characterPreview = goOfIntrest.GetComponent<CharacterPreview>();
            shouldInitialize = false;
        }
    }

    public void HandleClick(GameObject go)
    {
        // We don't have a preview to interact with
        if (characterPreview == null)
        {
            return;
        }

        // A click more than 0.4 s after the last press, e.g. 0.5 s, counts as a drag.
        float timeSinceMouseDown = Time.time - lastMousePressTime;
        if (timeSinceMouseDown > SINGLE_CLICK_THRESHOLD)
        {
            // This was a drag instead of a click
            return;
        }
    }

    public void HandlePress(GameObject go, bool isMousePressed)
    {
        // We don't have a preview to interact with
        if (characterPreview == null)
        {
            return;
        }

        // We don't want to track release
        if (!isMousePressed)
        {
            return;
        }

        lastMousePressTime = Time.time;
        characterPreview.MousePress(go, isMousePressed);
    }

    public void HandleHover(GameObject go, bool hovering)
    {
        isHovering = hovering;
    }
}
