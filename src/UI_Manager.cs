/*
 * Central manager for a custom UI tree: it holds the persistent root element, plays named UI
 * sounds, routes drag-and-drop between draggables and registered drop targets, detects quick
 * right-clicks, and ticks the shared animation manager on each physics step. The first instance
 * becomes the persistent singleton; later instances hand their scene-specific children over to it
 * and destroy themselves, and HandleChangeState destroys those children again. Drag notifications
 * go only to enabled targets whose CheckCanReceiveDrop callback accepts the draggable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[UnityEngine.AddComponentMenu("Valvafen/UI/Components/UI_Manager")]
public partial class UI_Manager : UnityEngine.MonoBehaviour
{
    public static UI_Manager Instance { get; private set; }

    /// <summary>
    /// The animation manager is static, created once for the type and shared by every instance.
    /// </summary>
    static UI_Manager()
    {
        AnimationManager = new UI_AnimationManager();
    }

    public void PlaySound(Sounds sound)
    {
        var clip = GetSoundToPlay(sound);

        if (clip != null)
        {
            // Plays at the world origin; a sound with no clip assigned is skipped without error.
            UnityEngine.AudioSource.PlayClipAtPoint(clip, UnityEngine.Vector3.zero);
        }
    }

    AudioClip GetSoundToPlay(Sounds sound)
    {
        switch (sound)
        {
            case Sounds.CLICK:
                return this.Sound_Click;
            case Sounds.SOFT_CLICK:
                return this.Sound_SoftClick;
            case Sounds.SELECT:
                return this.Sound_Select;
            case Sounds.CANCEL:
                return this.Sound_Cancel;
            case Sounds.CHARACTERS_SWIPE:
                return this.Sound_CharacterSwipe;
            case Sounds.FRIEND_MESSAGE_NOTIFY:
                return this.Sound_FriendMessageNotify;
            case Sounds.OPEN_OPTIONS:
                return this.Sound_OpenOptions;
            case Sounds.PURCHASE:
                return this.Sound_Purchase;
            case Sounds.MENU_SOUND_1:
                return this.Sound_MenuSound1;
            case Sounds.MENU_SOUND_2:
                return this.Sound_MenuSound2;
            case Sounds.MENU_SOUND_3:
                return this.Sound_MenuSound3;
            case Sounds.MENU_SOUND_4:
                return this.Sound_MenuSound4;
            case Sounds.CRATE_OPEN:
                return this.Sound_CrateOpen;
            case Sounds.END_OF_ROUND_SPINNER:
                return this.Sound_EndOfRoundSpinner;
            // Unmapped values return null, which PlaySound treats as no sound.
            default:
                return null;


        }
    }

    public UI_Element Root { get; private set; }
    public float GreatestZ { get; private set; }

    public void DropDraggable(UI_Draggable draggable)
    {
        foreach (var target in dragDropTargets)
        {
            // Every accepting target is told the drag ended, even those not under the pointer;
            // only the one found below also receives the drop.
            if (!target.enabled || target.CheckCanReceiveDrop == null || !target.CheckCanReceiveDrop(target, draggable))
            {
                continue;
            }

            target.DispatchDragEnded(draggable);
        }

        // Hit testing uses the mouse position at the time of the call.
        var foundTarget = this.FindIntersectingDragDropTarget(Input.mousePosition, draggable);

        if (foundTarget != null)
        {
            foundTarget.ReceiveDrop(draggable);
        }
    }

    UI_DragDropTarget FindIntersectingDragDropTarget(Vector2 point, UI_Draggable draggable)
    {
        UI_DragDropTarget target = null;

        foreach (var dropTarget in dragDropTargets)
        {
            if (!dropTarget.enabled)
            {
                continue;
            }
            if (dropTarget.CheckCanReceiveDrop == null || !dropTarget.CheckCanReceiveDrop(dropTarget, draggable))
            {
                continue;
            }

            // Treats the target's world position as a viewport coordinate and converts it to
            // pixels; DropTargetSize is an offset rect around that point. Position (0.5, 0.5) on a
            // 1920x1080 screen gives (960, 540), and a size of (-50, -20, 100, 40) covers x 910 to
            // 1010 and y 520 to 560.
            var pixelPos = Camera.main.ViewportToScreenPoint(dropTarget.transform.position);

            var ds = dropTarget.DropTargetSize;

            var rect = new Rect(ds.x + pixelPos.x, ds.y + pixelPos.y, ds.width, ds.height);

            if (rect.Contains(point))
            {
                // Among overlapping targets the one with the largest z wins; on equal z the
                // earlier registered one stays.
                if (target == null || target.transform.position.z < dropTarget.transform.position.z)
                {
                    target = dropTarget;
                }
            }
        }

        return target;
    }

    public void StartDraggable(UI_Draggable draggable)
    {
        foreach (var target in dragDropTargets)
        {
            if (!target.enabled || target.CheckCanReceiveDrop == null || !target.CheckCanReceiveDrop(target, draggable))
            {
                continue;
            }

            target.DispatchDragStarted(draggable);
        }
    }

    public void RegisterDropTarget(UI_DragDropTarget dragDropTarget)
    {
        // There is no duplicate check, so a target registered twice gets each notification twice.
        dragDropTargets.Add(dragDropTarget);
    }

    public void UnregisterDropTarget(UI_DragDropTarget dragDropTarget)
    {
        dragDropTargets.Remove(dragDropTarget);
    }

    void Awake()
    {
        if (Instance != null)
        {
            // The duplicate's scene-specific children are moved under the surviving root and
            // recorded there, so HandleChangeState can remove them later.
            foreach (var go in SceneSpecificChildren)
            {
                Instance.Root.AddChild(go.GetComponent<UI_Element>());
                Instance.SceneSpecificChildren.Add(go);
            }
            UnityEngine.Object.DestroyImmediate(this.gameObject);
        }
        else
        {
            Instance = this;
            Root = this.GetComponent<UI_Element>();
            UnityEngine.Object.DontDestroyOnLoad(this.gameObject);
        }
    }

    void Start()
    {
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(1))
        {
            // Only the first press is recorded until release, together with the element under the
            // pointer at press time.
            if (lastRightClickTime == null)
            {
                var elem = this.Root.FindTopMostChildAtPoint(Input.mousePosition);

                this.rightClickElement = elem;
                this.lastRightClickTime = DateTime.Now;
            }
        }
        if (Input.GetMouseButtonUp(1))
        {
            if (lastRightClickTime != null)
            {

                // Counts as a right click only when released within 0.25 seconds over the same
                // element it was pressed on; a release after 0.3 s is ignored.
                if ((DateTime.Now - (lastRightClickTime.Value)).TotalSeconds <= 0.25)
                {
                    var elem = this.Root.FindTopMostChildAtPoint(Input.mousePosition);

                    if (elem != null && elem == this.rightClickElement)
                    {
                        elem.DispatchRightClick(null);
                    }

                }

                // Cleared on every release, whether or not a click fired.
                this.lastRightClickTime = null;
                this.rightClickElement = null;
            }
        }
    }


    void FixedUpdate()
    {
        // Animations advance on the fixed timestep, not once per rendered frame.
        UI_Manager.AnimationManager.FixedUpdate();
    }

    public void HandleChangeState()
    {
        foreach (var go in SceneSpecificChildren)
        {
            // Destroys the scene-specific objects gathered from this manager and from any
            // duplicates, then empties the list.
            UnityEngine.Object.DestroyImmediate(go);
        }

        SceneSpecificChildren.Clear();
    }
}
