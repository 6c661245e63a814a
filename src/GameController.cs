/*
 * Holds the seats and the turn order. TurnActivePlayer ends the current seat's turn, moves the
 * index round the Players array past inactive seats, and starts the next seat's turn through its
 * Player or, where it has none, its ComputerPlayer. InitializePlayers switches seats on or off for
 * a play mode and resets the chosen ones. The two position queries let tokens find opponents and
 * stops by closeness on the board plane. The first instance to start becomes the static instance
 * that other scripts call.
 */
using UnityEngine;
public class GameController : MonoBehaviour {

  [SerializeField] GameObject[] Players;
  [SerializeField] Transform[] Stops;

  private int activePlayerIndex;
  private Player activePlayer;
  private ComputerPlayer computerPlayer;
  public static GameController instance;
  public enum PlayMode { TwoPlayers, ThreePlayers, FourPlayers }

  void Start() {
    if (instance == null) {
      instance = this;
    }

    // Starting at -1 makes the first turn go to seat 0, or to the next active seat after it.
    activePlayerIndex = -1;
    TurnActivePlayer();
  }

  void Update() {
    if (Input.GetKeyDown(KeyCode.Escape)) {
      UIController.instance.SetHomeUI();
    }
  }

  public void TurnActivePlayer() {
    if (activePlayer)
      activePlayer.OnTurnFinished();
    else if (computerPlayer)
      computerPlayer.OnTurnFinished();

    // Wraps to 0 past the last seat: with four seats and seats 1 and 3 off, seat 0 passes to 1,
    // which is skipped, and then to 2. At least one seat must be active, or the loop below never
    // ends.
    activePlayerIndex = (activePlayerIndex == Players.Length - 1) ? 0 : activePlayerIndex + 1;
    // Every inactive seat is skipped.
    while (!Players[activePlayerIndex].activeSelf)
      activePlayerIndex = (activePlayerIndex == Players.Length - 1) ? 0 : activePlayerIndex + 1;

    activePlayer = Players[activePlayerIndex].GetComponent<Player>();
    if (activePlayer != null)
      activePlayer.OnTurnStarted();
    else{
      computerPlayer = Players[activePlayerIndex].GetComponent<ComputerPlayer>();
      computerPlayer.OnTurnStarted();
    }
  }

  // Returns the token on the corresponding position
  public Token GetTokenOnPosition(Vector3 position, string playerName) {
    foreach (var player in Players) {
      if (player.name != playerName) {
        Token[] tokens = null;
        var p = player.GetComponent<Player>();
        if (p != null) {
          tokens = p.GetTokens();
        }
        else {
          tokens = player.GetComponent<ComputerPlayer>().GetTokens();
        }
        foreach (var token in tokens) {
          // Vector2.Distance ignores z, so stacked tokens at different depths still match, and the
          // first match in seat order is returned.
          if (Vector2.Distance(token.transform.position, position) < .1f) {
            return token;
          }
        }
      }
    }
    return null;
  }

  // Check if the provided position is stop position
  public bool IsStop(Vector3 position) {
    foreach (var stop in Stops) {
      if (Vector2.Distance(position, stop.position) < .1f) {
        return true;
      }
    }
    return false;
  }

  // Initialize players based on the provided number of players.
  public void InitializePlayers(PlayMode mode) {
    foreach (var player in Players) {
      player.SetActive(true);
    }

    switch (mode) {
      case PlayMode.TwoPlayers: 
        Players[1].SetActive(false);
        Players[3].SetActive(false);
        ResetSeat(Players[0]);
        ResetSeat(Players[2]);
        break;
      case PlayMode.ThreePlayers:
        Players[3].SetActive(false);
        ResetSeat(Players[0]);
        ResetSeat(Players[1]);
        ResetSeat(Players[2]);
        break;
      case PlayMode.FourPlayers:
        ResetSeat(Players[0]);
        ResetSeat(Players[1]);
        ResetSeat(Players[2]);
        ResetSeat(Players[3]);
        break;
      default:
        break;
    }

    // A seat switched off while it has the turn hands the turn on.
    if (!Players[activePlayerIndex].activeSelf)
      TurnActivePlayer();
  }

  // A seat holds either a Player or a ComputerPlayer.
  void ResetSeat(GameObject seat) {
    var p = seat.GetComponent<Player>();
    if (p != null)
      p.Reset();
    else
      seat.GetComponent<ComputerPlayer>().Reset();
  }

  public Player GetActivePlayer() {
    return activePlayer;
  }
}
