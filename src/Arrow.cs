using UnityEngine;

/// <summary>
/// Points at the seat whose turn it is.
/// </summary>
public class Arrow : MonoBehaviour {

  public void StartAnimation() {
    gameObject.SetActive(true);
  }

  public void StopAnimation() {
    gameObject.SetActive(false);
  }
}
