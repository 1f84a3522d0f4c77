// Stand-in for NGUI 2.x UITexture: a widget showing one texture; keeps texture and material.
using UnityEngine;

public class UITexture : UIWidget
{
}
