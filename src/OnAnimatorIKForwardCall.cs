/*
 * Forwards the animator's IK pass and layer index to the assigned callback, if one is set.
 */
using UnityEngine;

public class OnAnimatorIKForwardCall : MonoBehaviour
{
  public IOnAnimatorIKCallback Callback;

  public void OnAnimatorIK(int layerIndex)
  {
    if (this.Callback == null)
      return;
    this.Callback.OnAnimatorIK(layerIndex);
  }
}
