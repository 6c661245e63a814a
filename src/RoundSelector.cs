/*
 * Shows two dice beside a token and turns a click into a choice: the clicked die's Value goes up
 * the hierarchy as OnRoundSelected, and the selector then destroys itself.
 */
using UnityEngine;
public class RoundSelector : MonoBehaviour {
  private Dice2D[] dices;
  private bool isDestroyed;

  void Awake() {
    isDestroyed = false;
    dices = GetComponentsInChildren<Dice2D>();
  }

  void Update() {
    // Select if clicked
    if (Input.GetKeyDown(KeyCode.Mouse0)) {
      // Try hit round selector panel
      var hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
      if (hit) {
        // Destroy takes effect only at the end of the frame, so isDestroyed stops a second send in
        // the same frame.
        if (!isDestroyed && hit.collider.gameObject.tag == "RoundSelectorPanel") {
          var diceValue = hit.collider.gameObject.GetComponent<Dice2D>().Value;
          SendMessageUpwards("OnRoundSelected", diceValue);
          Destroy(gameObject);
          isDestroyed = true;
        }
      }
    }
  }

  // Initialize the dices using outcomes
  // should be called from the outside
  public void Init(int[] outcomes) {
    dices = GetComponentsInChildren<Dice2D>();
    // For [6,4,0] the dice show 6 and 4, and for [6,6,3] they show 6 and 3.
    if (outcomes[outcomes.Length - 1] == 0) {
      dices[0].SetValue(outcomes[0]);
      dices[1].SetValue(outcomes[1]);
    }
    else {
      dices[0].SetValue(outcomes[1]);
      dices[1].SetValue(outcomes[2]);
    }
  }
}
