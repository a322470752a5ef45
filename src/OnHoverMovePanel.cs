/*
 * Sets the panel's depth to 1 while the pointer is over it and back to 0 otherwise.
 */
using UnityEngine;

public class OnHoverMovePanel : MonoBehaviour
{
  private void Start()
  {
  }

  private void Update()
  {
  }

  protected void OnHover(bool isOver)
  {
    if (isOver)
      this.transform.GetComponent<UIPanel>().depth = 1;
    else
      this.transform.GetComponent<UIPanel>().depth = 0;
  }
}
