using strange.extensions.mediation.impl;
using UnityEngine;

public partial class BaseView : View
{
  public BaseView()
  {
    // Starts visible, so the first set to true does nothing.
    isVisible = true;
  }

  public virtual bool IsVisible
  {
    get => isVisible;
    set
    {
      if (isVisible == value) return;

      // I hate this: but Unity's garbage object handling means I can't just use object reference checking.
      if (this)
      {
        isVisible = value;
        enabled = isVisible;
        NGUITools.SetActive(gameObject, isVisible);
        OnVisible(value);
      }
    }
  }

  protected virtual void OnVisible(bool value) { }
}
