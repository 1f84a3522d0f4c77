using strange.extensions.mediation.impl;
using UnityEngine;

public partial class BaseView
{
	public bool isVisible;
}
