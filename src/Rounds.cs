/*
 * Shows each nonzero outcome on the child die at the same index and hides the dice for zeros.
 */
using UnityEngine;

public class Rounds : MonoBehaviour {

  private Dice2D[] dices;

  void Start() {
  }

  public void UpdateValues(int[] outcomes) {
    if (dices == null) {
      // The dice are cached once because later lookups would miss the dice that are already
      // hidden.
      dices = GetComponentsInChildren<Dice2D>();
    }
    for (int i = 0; i < outcomes.Length; ++i) {
      if (outcomes[i] != 0) {
        dices[i].gameObject.SetActive(true);
        dices[i].SetValue(outcomes[i]);
      }
      else {
        dices[i].gameObject.SetActive(false);
      }
    }
  }
}
