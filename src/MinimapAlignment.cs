/*
 * Each frame places the minimap's map quad and player overlay in a chosen screen corner of this
 * object's orthographic camera, and rotates them to match the minimap's north mode. The camera
 * size is set so the map texture shows at componentPxScale screen pixels per texel, and offsets
 * are given in screen pixels. Nothing moves until both meshes, the map texture and the minimap's
 * center target exist.
 */
using UnityEngine;

/// <summary>
/// This class is for positioning the minimap on the screen.
/// </summary>
public partial class MinimapAlignment : MonoBehaviour
{
    public bool IsVisible
    {
        get
        {
            return isVisible;
        }

        set
        {
            if (isVisible == value)
            {
                return;
            }

            isVisible = value;

            // Both renderers are shown or hidden together, and setting the same value again
            // returns early.
            mapMesh.GetComponent<Renderer>().enabled = isVisible;
            playerOverlayMesh.GetComponent<Renderer>().enabled = isVisible;
        }
    }

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Update()
    {
        if (mapMesh == null || playerOverlayMesh == null || mapMesh.GetComponent<Renderer>().material.mainTexture == null || minimap.CenterTarget == null)
        {
            return;
        }

        Mesh mapMeshPlane = mapMesh.GetComponent<MeshFilter>().mesh;

        float width = mapMeshPlane.bounds.size.x;
        float height = mapMeshPlane.bounds.size.y;

        // With a screen 1080 high, a texture 256 high, mesh height 2 and scale 1, the size is
        // about 4.22. The view is then 8.44 units tall across 1080 px, so the 2-unit mesh fills
        // 256 px.
        GetComponent<Camera>().orthographicSize =
            (float)Screen.height / (float)mapMesh.GetComponent<Renderer>().material.mainTexture.height
            * height / 2.0f
            * componentPxScale;

        float ratio = (float)Screen.width / (float)Screen.height;
        float fwidth = GetComponent<Camera>().orthographicSize * ratio * 2;

        // This is the camera's visible rectangle in world units, centred on the camera.
        Rect area = new Rect(GetComponent<Camera>().transform.position.x - fwidth / 2.0f,
                             GetComponent<Camera>().transform.position.y - GetComponent<Camera>().orthographicSize,
                             fwidth,
                             GetComponent<Camera>().orthographicSize * 2.0f);

        Vector3 pos = mapMesh.transform.position;
        if (cornerAlignment == Corner.TopLeft)
        {
            pos.x = area.x + width / 2.0f;
            pos.y = area.yMax - height / 2.0f;
        }
        else if (cornerAlignment == Corner.TopRight)
        {
            pos.x = area.xMax - width / 2.0f;
            pos.y = area.yMax - height / 2.0f;
        }
        else if (cornerAlignment == Corner.BottomRight)
        {
            pos.x = area.xMax - width / 2.0f;
            pos.y = area.y + height / 2.0f;
        }
        else if (cornerAlignment == Corner.BottomLeft)
        {
            pos.x = area.x + width / 2.0f;
            pos.y = area.y + height / 2.0f;
        }

        // The pixel offsets are scaled to world units in proportion to the screen.
        pos.x += xOffset / Screen.width * area.width;
        pos.y += yOffset / Screen.height * area.height;

        mapMesh.transform.position = pos;
        // The overlay is placed 0.1 nearer than the map so it draws on top.
        pos.z -= 0.1f;
        playerOverlayMesh.transform.position = pos;
        pos.z -= 0.1f;

        Vector3 targetEuler = mapMesh.transform.rotation.eulerAngles;
        // With fixedNorth the map stays still and the overlay turns with the target; otherwise the
        // map counter-rotates and the overlay stays fixed.
        targetEuler.z = minimap.fixedNorth ? 0.0f : -minimap.CenterTarget.rotation;

        mapMesh.transform.rotation = Quaternion.Euler(targetEuler);

        targetEuler = playerOverlayMesh.transform.rotation.eulerAngles;
        targetEuler.z = minimap.fixedNorth ? minimap.CenterTarget.rotation : 0.0f;

        playerOverlayMesh.transform.rotation = Quaternion.Euler(targetEuler);
    }
}
