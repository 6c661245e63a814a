/*
 * Keeps the tokens resting on one board square as a stack. A click on the square picks the active
 * player's colour from its name and passes the first token with that colour's tag to
 * OnPerformMove, or passes null when there is none.
 */
using System.Collections.Generic;
using UnityEngine;
public class Stop : MonoBehaviour {

  [SerializeField] private Vector3 StackDirection; 
  private IList<Token> tokens = new List<Token>();

  void Start() {
  }

  void Update() {
    if (Input.GetKeyDown(KeyCode.Mouse0)) {
      // Try hit stop
      var hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
      if (hit) {
        if (hit.collider.gameObject.name == gameObject.name) {
          var activePlayer = GameController.instance.GetActivePlayer();

          if (activePlayer.name.Contains("Red")) {
            var token = RemoveToken("RedToken");
            activePlayer.OnPerformMove(token);
          }

          else if (activePlayer.name.Contains("Blue")) {
            var token = RemoveToken("BlueToken");
            activePlayer.OnPerformMove(token);
          }

          else if (activePlayer.name.Contains("Yellow")) {
            var token = RemoveToken("YellowToken");
            activePlayer.OnPerformMove(token);
          }

          else if (activePlayer.name.Contains("Green")) {
            var token = RemoveToken("GreenToken");
            activePlayer.OnPerformMove(token);
          }
        }
      }
    }
  }

  public Token RemoveToken(string tokenTag) {
    for (var i = 0; i < tokens.Count; ++i) {
      if (tokens[i].tag == tokenTag) {
        var targetToken = tokens[i];
        // Tokens after the removed one slide back one step along StackDirection to close the gap.
        tokens.Remove(tokens[i]);

        for (var j = i; j < tokens.Count; j++) {
          tokens[j].transform.position -= 0.1f * StackDirection;
        }

        targetToken.GetComponent<CircleCollider2D>().enabled = true;

        return targetToken;
      }
    }
		return null;
  }

  // Stack each token on the stop along the stack direction
  public void AddToken(Token token) {
    // The first token sits on the square at depth -5. Each later token goes 0.1 along
    // StackDirection and 0.1 nearer the camera from the last, so the third lands 0.2 along at
    // depth -5.2.
    if (tokens.Count == 0) {
      token.transform.position = new Vector3(transform.position.x, transform.position.y, -5);
      tokens.Add(token);
    }
    else {
      token.transform.position = tokens[tokens.Count - 1].transform.position + 0.1f * StackDirection - 0.1f * Vector3.forward;
      tokens.Add(token);
    }

    // Stacked tokens take no clicks themselves, so taking one out goes through this square's click
    // handler.
    token.GetComponent<CircleCollider2D>().enabled = false;
  }

  public int GetTokensCount() {
    return tokens.Count;
  }
}
