/*
 * Shows or hides one referenced object; with no reference assigned, activation does nothing and
 * the state reads as false.
 */
using UnityEngine;

public class OnActivateItemGameObjectReference : MonoBehaviour
{
  public Transform ActivateGameObjectTransform;

  public void ActivateItem(bool _activate)
  {
    if (this.ActivateGameObjectTransform == null)
      return;
    this.ActivateGameObjectTransform.gameObject.SetActive(_activate);
  }

  public bool IsActivated()
  {
    if (this.ActivateGameObjectTransform != null)
      return this.ActivateGameObjectTransform.gameObject.activeSelf;
    return false;
  }
}
