/*
 * Draws a top-down minimap made of three parts: a textured quad for the map, an orthographic child
 * camera that follows a center target, and, for each registered target, an icon quad with a child
 * arrow quad for when the target is off the map. AddTarget builds a target's two quads and caches
 * them on the target, Update repositions, rotates and fades them every frame, and RemoveTarget
 * destroys them. The zoom value mapScale is saved under "Minimap Zoom" and feeds PixelsPerMeter.
 * PixelsPerMeter sets both the camera size and every icon's world size, so a change in camera size
 * triggers UpdateTargetSize. SetMap supplies the texture and world bounds that PixelsPerMeter
 * divides.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class Minimap : MonoBehaviour
{
    [System.Serializable]
    public partial class MinimapTarget
    {
        /// <summary>
        /// Layer 1 lifts the icon one unit above the map plane when Update sets its height.
        /// </summary>
        public MinimapTarget()
        {
            layer = 1;
            showOffMapIcon = true;
        }

        /// <summary>
        /// Setting the tint also recolours both cached quads, if AddTarget has already created
        /// them, and an equal value returns early. Unlike AddTarget, this copies the colour's alpha
        /// to the off-map icon as well.
        /// </summary>
        public Color IconColor
        {
            get
            {
                return textureTint;
            }
            set
            {
                if (textureTint == value)
                {
                    return;
                }

                // setup the new icon.
                textureTint = value;

                if (gameObject != null)
                {
                    gameObject.GetComponent<Renderer>().material.color = textureTint;
                }

                if (offMapIconGameObject != null)
                {
                    offMapIconGameObject.GetComponent<Renderer>().material.color = textureTint;
                }
            }
        }

        /// <summary>
        /// Swapping the texture only changes the icon quad's material and does not resize its mesh,
        /// so callers follow it with UpdateTargetSize, as MinimapObject does.
        /// </summary>
        public Texture2D Icon
        {
            get
            {
                return texture;
            }
            set
            {
                if (texture == value)
                {
                    return;
                }

                // setup the new icon.
                texture = value;

                if (gameObject != null)
                {
                    gameObject.GetComponent<Renderer>().material.mainTexture = texture;
                }
            }
        }
    }

    /// <summary>
    /// Hiding disables both the camera and this component together, which also stops Update from
    /// laying out icons.
    /// </summary>
    public bool IsVisible
    {
        get
        {
            return enabled;
        }
        set
        {
            minimapCamera.enabled = value;
            enabled = value;
        }
    }

    public MinimapTarget CenterTarget { get; set; }

    /// <summary>
    /// The map texture's width in pixels is divided by the map's world width from SetMap, then
    /// multiplied by the zoom. For example, a 1024 px texture over 512 m at mapScale 1.0 gives 2 px
    /// per meter, and at mapScale 2.0 gives 4.
    /// </summary>
    public float PixelsPerMeter
    {
        get
        {
            if (mapTextureGO == null)
            {
                return 1.0f;
            }

            return (mapTextureGO.GetComponent<Renderer>().material.mainTexture.width / mapBounds.width) * mapScale;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);

        mapScale = ClientPrefs.GetFloat("Minimap Zoom", defaultMinimapZoomScale);

        minimapCamera = GetComponentInChildren<Camera>();

        mapTextureGO = transform.Find("Map Texture").gameObject;

        MeshFilter meshPlane = mapTextureGO.GetComponent<MeshFilter>();

        Mesh planeMesh = new Mesh();
        // This is a placeholder quad spanning -1..1 in X and Z on the ground plane, and SetMap
        // later moves its vertices to the map's world bounds. Triangles 0,1,2 and 2,1,3 cover both
        // halves, and each uv maps a corner to the matching texture corner.
        planeMesh.vertices = new Vector3[] { new Vector3(1, 0, 1), new Vector3(1, 0, -1), new Vector3(-1, 0, 1), new Vector3(-1, 0, -1) };
        planeMesh.uv = new Vector2[] { new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 1), new Vector2(0, 0) };
        planeMesh.triangles = new int[] { 0, 1, 2, 2, 1, 3 };

        meshPlane.mesh = planeMesh;

        cameraY = minimapCamera.transform.position.y;
    }

    void Update()
    {
        if (InputManager.GetButtonDown(KeyId.ZoomMinimapOut))
        {
            // Each press moves the zoom by 0.1, clamped to 0.4125..2.0, and saves it immediately.
            mapScale = Mathf.Max(0.4125f, mapScale - 0.1f);
            ClientPrefs.SetFloat("Minimap Zoom", mapScale);
        }

        if (InputManager.GetButtonDown(KeyId.ZoomMinimapIn))
        {
            mapScale = Mathf.Min(2.0f, mapScale + 0.1f);
            ClientPrefs.SetFloat("Minimap Zoom", mapScale);
        }
        
        if (mapScale != 0.0f)
        {
           
            float oldMMCamSize =  minimapCamera.orthographicSize;

            // The camera's half-height is 128 pixels expressed in meters, so at 2 px/m the camera
            // shows 64 m above and below the center. Icons are rebuilt only when this size
            // actually changes.
            minimapCamera.orthographicSize = (128.0f / PixelsPerMeter); //in meters
            if (minimapCamera.orthographicSize != oldMMCamSize)
            {
                UpdateTargetSize();
            }
        }
        if (CenterTarget == null)
        {
            return;
        }

        // set the minimapCamera's height to the same as the target's.
        Vector3 tempPosition = CenterTarget.position;
        // The camera keeps its own height and takes the target's X and Z.
        tempPosition.y = minimapCamera.transform.localPosition.y;
        minimapCamera.transform.localPosition = tempPosition;

        foreach (MinimapTarget target in targets)
        {
            target.gameObject.GetComponent<Renderer>().enabled = target.visible;

            Vector3 offset = target.position - CenterTarget.position;
            offset.y = 0.0f;

            // The view radius and the icon's half-size are both converted to meters. With
            // mapRadiusInPixels 100 at 2 px/m the radius is 50 m, and a 32 px icon has a half-size
            // of 16 px, or 8 m. A target farther than 42 m from the center therefore counts as
            // outside. The pixel halving is integer division, so a 33 px icon also gives 16.
            float radiusInMeters = mapRadiusInPixels / PixelsPerMeter;
            float targetPixelRadius = target.Icon != null ? Mathf.Max(target.Icon.width, target.Icon.height) / 2 : 0.0f;

			bool isTwoLocalTargetOutSideCameraView = offset.magnitude > radiusInMeters - targetPixelRadius / PixelsPerMeter;

            Vector3 newPos = target.position;
            // An outside, edge-locked target is pulled along the same direction onto the rim so
            // its whole icon stays inside, while other targets keep their true position.
            if (isTwoLocalTargetOutSideCameraView && target.lockToMapEdge)
            {
                newPos = CenterTarget.position + offset.normalized * (radiusInMeters - targetPixelRadius / PixelsPerMeter);
            }
            // Height comes from the map plane plus the layer, so higher layers draw above lower
            // ones whatever their world height.
            newPos.y = mapTextureGO.transform.localPosition.y + target.layer;
            target.gameObject.transform.localPosition = newPos;

            Vector3 targetEuler = target.gameObject.transform.localRotation.eulerAngles;
            // A locked icon turns with the center target, or stays at 0 when fixedNorth is set,
            // and an unlocked icon counter-rotates by its own rotation.
            if (target.lockRotation)
            {
                targetEuler.y = fixedNorth ? 0 : CenterTarget.rotation;
            }
            else
            {
                targetEuler.y = -target.rotation;
            }      
            target.gameObject.transform.localRotation = Quaternion.Euler(targetEuler);

            // Update the minimap renderer's alpha.
            bool samePlane = Mathf.Abs(target.position.y - CenterTarget.position.y) <= sameFloorThreshold;
            Color currentColor = target.gameObject.GetComponent<Renderer>().material.color;

            // Targets whose height differs from the center by more than sameFloorThreshold fade to
            // sameFloorAlpha, and others are fully opaque.
            if (!samePlane)
            {
                currentColor.a = sameFloorAlpha;
            }
            else
            {
                currentColor.a = 1.0f;
            }

            target.gameObject.GetComponent<Renderer>().material.color = currentColor;

            // The arrow shows only for visible, edge-locked targets that lie outside the view.
            target.offMapIconGameObject.GetComponent<Renderer>().enabled = target.visible && isTwoLocalTargetOutSideCameraView && target.lockToMapEdge;

            if (target.offMapIconGameObject.GetComponent<Renderer>().enabled)
            {
                Vector3 euler = target.offMapIconGameObject.transform.rotation.eulerAngles;

                // Vector3.Angle gives an unsigned 0–180 angle from +Z, and the dot product with +X
                // flips its sign by side. An offset along +X gives 90, negated to -90, then
                // flipped to +90, while an offset along -X stays at -90.
                float rot = -Vector3.Angle(Vector3.forward, offset);
                float side = Vector3.Dot(Vector3.right, offset);
                if (side > 0.0f)
                {
                    rot *= -1;
                }

                euler.y = rot;

                target.offMapIconGameObject.transform.rotation = Quaternion.Euler(euler);
                // The arrow sits offMapIconOffset pixels, converted to meters, beyond the icon in
                // the same direction.
                target.offMapIconGameObject.transform.position = target.gameObject.transform.position + offset.normalized * (offMapIconOffset / PixelsPerMeter);
            }
        }
    }

    /// <summary>
    /// Sets the actual minimap graphic
    /// </summary>
    /// <param name="mapTexture"></param>
    /// <param name="mapBounds"></param>
    public void SetMap(Texture2D mapTexture, Rect mapBounds)
    {
        // The map quad is stretched so its corners match the world rectangle, with rect x mapped
        // to X and rect y to Z. The stored bounds then drive PixelsPerMeter, and RecalculateBounds
        // keeps culling in step with the moved vertices.
        MeshFilter meshPlane = mapTextureGO.GetComponent<MeshFilter>();

        meshPlane.mesh.vertices = new Vector3[] { new Vector3(mapBounds.xMax, 0, mapBounds.yMax), new Vector3(mapBounds.xMax, 0, mapBounds.yMin), new Vector3(mapBounds.xMin, 0, mapBounds.yMax), new Vector3(mapBounds.xMin, 0, mapBounds.yMin) };
        meshPlane.mesh.RecalculateBounds();

        mapTextureGO.GetComponent<Renderer>().material.mainTexture = mapTexture;

        this.mapBounds = mapBounds;
    }

    /// <summary>
    /// Adds the target to our minimap
    /// </summary>
    /// <param name="target"></param>
    public void AddTarget(MinimapTarget target)
    {
        // A target added twice appears twice in the list, and its cached objects point to the
        // second pair of quads.
        targets.Add(target);

        //Create the GameObject that will hold them icon graphic

        GameObject newIcon = Instantiate(iconPrefab);
        newIcon.transform.parent = transform;
        newIcon.transform.localPosition = Vector3.zero;
        newIcon.transform.localScale = Vector3.one;

        MeshFilter meshPlane = newIcon.GetComponent<MeshFilter>();

        Mesh planeMesh = new Mesh();

        // Vertices span plus and minus half the size, so pixels are converted to meters and
        // halved, falling back to 16 px without an icon. A 32 px icon at 2 px/m gives a half-width
        // of 8 m.
        float width = 16 / PixelsPerMeter / 2.0f;
        float height = 16 / PixelsPerMeter / 2.0f;

        if (target.Icon)
        {
            width = target.Icon.width / PixelsPerMeter / 2.0f;
            height = target.Icon.height / PixelsPerMeter / 2.0f;
        }

        planeMesh.vertices = new Vector3[] { new Vector3(width, 0, height), new Vector3(width, 0, -height), new Vector3(-width, 0, height), new Vector3(-width, 0, -height) };
        planeMesh.uv = new Vector2[] { new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 1), new Vector2(0, 0) };
        planeMesh.triangles = new int[] { 0, 1, 2, 2, 1, 3 };

        meshPlane.mesh = planeMesh;

        Texture2D texture = target.Icon;

        newIcon.GetComponent<Renderer>().material.mainTexture = texture;
        meshPlane.mesh.RecalculateBounds();

        newIcon.gameObject.GetComponent<Renderer>().material.color = target.IconColor;

        //Create the GameObject that will be the minimap off map icon

        GameObject offMapIcon = Instantiate(iconPrefab);
        // Parenting the arrow to the icon, 0.1 above it, lets it follow the icon and draw over it.
        offMapIcon.transform.parent = newIcon.transform;
        offMapIcon.transform.localPosition = new Vector3(0.0f, 0.1f, 0.0f);
        offMapIcon.transform.localScale = Vector3.one;

        meshPlane = offMapIcon.GetComponent<MeshFilter>();

        planeMesh = new Mesh();

        // The arrow is sized from the shared offMapIcon texture, not from the target's icon.
        width = this.offMapIcon.width / PixelsPerMeter / 2.0f;
        height = this.offMapIcon.height / PixelsPerMeter / 2.0f;

        planeMesh.vertices = new Vector3[] { new Vector3(width, 0, height), new Vector3(width, 0, -height), new Vector3(-width, 0, height), new Vector3(-width, 0, -height) };
        planeMesh.uv = new Vector2[] { new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 1), new Vector2(0, 0) };
        planeMesh.triangles = new int[] { 0, 1, 2, 2, 1, 3 };

        meshPlane.mesh = planeMesh;

        offMapIcon.GetComponent<Renderer>().material.mainTexture = this.offMapIcon;
        meshPlane.mesh.RecalculateBounds();

        Color color = target.IconColor;
        // The arrow takes the target's colour but stays fully opaque.
        color.a = 1.0f;
        offMapIcon.gameObject.GetComponent<Renderer>().material.color = color;


        //cache them off our minimap target element

        target.gameObject = newIcon;
        target.offMapIconGameObject = offMapIcon;
    }

    /// <summary>
    /// Destroys the target from our minimap
    /// </summary>
    /// <param name="target"></param>
    public void RemoveTarget(MinimapTarget target)
    {
        // A target that was never added is handled too: its objects are destroyed only if present,
        // and they are nulled so a second call does nothing.
        if (targets.Contains(target))
        {
            targets.Remove(target);
        }

        if (target.gameObject != null)
        {
            Destroy(target.gameObject);
            Destroy(target.offMapIconGameObject);

            target.gameObject = null;
            target.offMapIconGameObject = null;
        }
    }

    /// <summary>
    /// resets a single targets size based on the target's icon
    /// </summary>
    /// <param name="target"></param>
    public void UpdateTargetSize(MinimapTarget target)
    {
        // The same formulas as AddTarget are reapplied with the current PixelsPerMeter. The target
        // must already have been added, since both cached objects are read, and only vertices are
        // replaced, not bounds.
        float width = 16 / PixelsPerMeter / 2.0f;
        float height = 16 / PixelsPerMeter / 2.0f;

        if (target.Icon)
        {
            width = target.Icon.width / PixelsPerMeter / 2.0f;
            height = target.Icon.height / PixelsPerMeter / 2.0f;
        }

        // Update local target stuff. 
        Mesh mesh = target.gameObject.GetComponent<MeshFilter>().mesh;
        mesh.vertices = new Vector3[] { new Vector3(width, 0, height), new Vector3(width, 0, -height), new Vector3(-width, 0, height), new Vector3(-width, 0, -height) };

        // OFF screen target
        mesh = target.offMapIconGameObject.GetComponent<MeshFilter>().mesh;

        width = this.offMapIcon.width / PixelsPerMeter / 2.0f;
        height = this.offMapIcon.height / PixelsPerMeter / 2.0f;

        mesh.vertices = new Vector3[] { new Vector3(width, 0, height), new Vector3(width, 0, -height), new Vector3(-width, 0, height), new Vector3(-width, 0, -height) };
    }

    /// <summary>
    /// Resizes all icons given the current minimap's transform scale
    /// </summary>
    public void UpdateTargetSize()
    {
        foreach (MinimapTarget target in targets)
        {
            UpdateTargetSize(target);
        }
    }
}
