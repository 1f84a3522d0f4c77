// Stand-in for NGUI 2.x UIWidget: keeps color, alpha, pivot, depth and panel; size is the transform's local scale.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int depth;
	protected Material mMat;
	protected Texture mTex;
	UIPanel mPanel;

	public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
	public Transform cachedTransform { get { return transform; } }
	public GameObject cachedGameObject { get { return gameObject; } }
	public virtual Material material { get { return mMat; } set { mMat = value; } }
	public virtual Texture mainTexture { get { return mTex != null ? mTex : (mMat != null ? mMat.mainTexture : null); } set { mTex = value; } }

	public UIPanel panel
	{
		get { if (mPanel == null) mPanel = UIPanel.Find(cachedTransform); return mPanel; }
		set { mPanel = value; }
	}

	public void ParentHasChanged() { mPanel = UIPanel.Find(cachedTransform); }
	/// <summary>
	/// Does nothing here; in NGUI it flags the widget for its panel's rebuild.
	/// </summary>
	public void MarkAsChanged() { }
	public virtual void MakePixelPerfect()
	{
		Vector3 p = cachedTransform.localPosition;
		cachedTransform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), p.z);
	}

	public Vector2 pivotOffset
	{
		get
		{
			int i = (int)pivot;
			return new Vector2((i % 3) * 0.5f, -(i / 3) * 0.5f);
		}
	}
}
