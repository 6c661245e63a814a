using UnityEngine;

public class Token : MonoBehaviour {

  /// <summary>
  /// Path indices run 0 to 56, with 56 the final square. currentIndex is -1 while the token is
  /// nested.
  /// </summary>
  [SerializeField] private Transform[] path;
  [SerializeField] private Animator anim;
  [SerializeField] GameObject SpiralEffect;
  private GameObject spiralEffect;

  private float speed;
  private int targetIndex;
  private int currentIndex;
  private bool startMoving;
  private bool isKilled;
  private bool isHighlighted;

  // Vectors
  private bool inNest;
  private Vector3 nestPosition;
  private AudioSource[] tokenSFX;

  private void Start() {
    inNest = true;
    nestPosition = transform.position;
    speed = 20f;
    currentIndex = -1;
    targetIndex = currentIndex;
    Dehighlight();
    tokenSFX = GetComponents<AudioSource>();
  }

  private void Update() {
    MoveOnClick();

    // Move token forward
    if (startMoving) {
      Vector3 target = path[currentIndex].position;
      transform.position = Vector3.Lerp(transform.position, target, Time.deltaTime * speed);
      // z is pinned at -5, the same depth Stop.AddToken uses for the base of a stack.
      transform.position = new Vector3(transform.position.x, transform.position.y, -5);

      if (Vector2.Distance(transform.position, target) < .01f) {
        // Advancing one index at a time makes the token visit every square in between, with a step
        // sound on each.
        if (currentIndex < targetIndex) {
          currentIndex++;
          if (tokenSFX[0] != null) {
            tokenSFX[0].Play();
          }
        }
          
        else {
          // Squares tagged Stop stack tokens and never capture. On any other square one opponent
          // token is sent home.
          if (path[currentIndex].tag == "Stop") {
            OnStop();
          }
          else {
            // Send any opponent on this position back to its nest
            var opponent = GameController.instance.GetTokenOnPosition(path[currentIndex].position, transform.parent.name);
            if (opponent) {
              tokenSFX[1].Play();
              opponent.GotoNest();
            }
          }
          startMoving = false;
          // Player.OnTokenStopped decides whether the turn goes on.
          SendMessageUpwards("OnTokenStopped");
        }
      }
    }

    // Move token back to nest
    if (isKilled) {
      transform.position = Vector3.Lerp(transform.position, nestPosition, Time.deltaTime * speed);
      transform.position = new Vector3(transform.position.x, transform.position.y, -5);

      if(Vector2.Distance(transform.position, nestPosition) < .01f) {
        isKilled = false;
      }
    }
  }

  // Move the token on click
  private void MoveOnClick() {
    if (Input.GetKeyDown(KeyCode.Mouse0)) {
      // Try hit token
      var hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
      if (hit) {
        // Tokens are matched by name, so each needs a unique one, and only highlighted tokens
        // react.
        if (hit.collider.name == gameObject.name && isHighlighted) {
          SendMessageUpwards("OnPerformMove", this);
        }
      }
    }
  }

  // Gets called each time a token stops on a stop
  // If all four tokens reach the final stop, the player wins
  private void OnStop() {
    var stop = path[currentIndex].GetComponent<Stop>();

    stop.AddToken(gameObject.GetComponent<Token>());

    // Four tokens on the last square win. The turn passes before the winner's seat is switched
    // off; a computer's seat handed it on already when its move began.
    if (currentIndex == 56 && stop.GetTokensCount() == 4) {
      // The token's own seat, a Player or a ComputerPlayer.
      var player = transform.parent;
      if (!player.GetComponent<ComputerPlayer>())
        GameController.instance.TurnActivePlayer();
      player.gameObject.SetActive(false);
      UIController.instance.SetGameWinUI(player.name);
    }
  }

  public void LeaveStop() {
    if (currentIndex != -1) {
      var stop = path[currentIndex].GetComponent<Stop>();
      if (stop) {
        // Removal goes by tag, so it takes a token of this colour off the stack.
        stop.RemoveToken(gameObject.tag);
      }
    }
  }

  // This functions should be called from the outside to move the token
  // This function set the target, then set the start moving to true so that the update method would call the move function.
  // by convention, steps start with index zero.
  public void Move(int steps) {
    if (targetIndex + steps <= 56) {
      targetIndex += steps;
      // For extra step
      if (currentIndex == -1) {
        currentIndex = 0;
        targetIndex += 1;
      }
      startMoving = true;
    }
  }

  public void GotoNest() {
    inNest = true;
    // isKilled makes Update glide the token back to the position it had at Start.
    isKilled = true;
    currentIndex = -1;
    targetIndex = currentIndex;
  }

  public void ComeOutOfNest() {
    inNest = false;
    Move(0);
  }

  public bool IsNested() {
    return inNest;
  }

  // This function is called from the HighlightMoveableTokens function in the Player class
  public void Highlight() {

    spiralEffect = Instantiate(SpiralEffect);
    spiralEffect.transform.position = transform.position;
    isHighlighted = true;
  }

  // This function disable the highlighted animation of the token
  public void Dehighlight() {
    Destroy(spiralEffect);
    isHighlighted = false;
  }

  public bool IsHighlighted() {
    return isHighlighted;
  }

  // Check if the token will ever get outside the path array, uses next coming index to detect it.
  public bool CanMove(int steps) {
    // Finishing needs an exact roll: from 53 a 3 reaches 56, but a 4 is refused.
    if (targetIndex + steps > 56 || targetIndex == 56)
      return false;
    return true;
  }

  // Check if the token meets an opponent on the provided step
  public bool CanKillOtherToken(int steps) {
    Vector3 nextStop = path[currentIndex + steps].position;
    if (GameController.instance.GetTokenOnPosition(nextStop, transform.parent.name) != null) {
      return true;
    }
    return false;
  }

  public bool CanStop(int steps) {
    Vector3 nextStop = path[currentIndex + steps].localPosition;
    return true;
  }
}
