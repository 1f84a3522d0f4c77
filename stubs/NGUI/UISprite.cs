// Stand-in for NGUI 2.x UISprite (and UISlicedSprite, UIFilledSprite): keeps atlas and sprite name.
using UnityEngine;

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled }

	public UIAtlas atlas;
	public string spriteName;

	public virtual Type type { get { return Type.Simple; } }

	public override Material material { get { return atlas != null ? atlas.spriteMaterial : base.material; } set { base.material = value; } }

	public override void MakePixelPerfect()
	{
		UIAtlas.Sprite sp = atlas != null ? atlas.GetSprite(spriteName) : null;
		if (sp != null && type == Type.Simple)
			cachedTransform.localScale = new Vector3(Mathf.Abs(sp.outer.width), Mathf.Abs(sp.outer.height), 1f);
		base.MakePixelPerfect();
	}
}

public class UISlicedSprite : UISprite
{
	public override Type type { get { return Type.Sliced; } }
}

public class UIFilledSprite : UISprite
{
	public float fillAmount = 1f;
	public override Type type { get { return Type.Filled; } }
}
