/*
 * Plays the board game scene end to end under xUnit. Each test builds a fresh scene through Start,
 * advances time with Engine.Run or Engine.Frame, and gives input by clicking at objects' positions
 * or pressing keys. Roll and Settle force each die's outcome, so token moves are exact, and
 * assertions look objects up by name, checking places with At and leftover rolls with Rounds.
 * Place and Output reach into private token fields and the console, and all tests share the one
 * scene, so they run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in holds one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {

  static GameObject Find(string name) { return Engine.Find(name); }
  static T Get<T>(string name) { return Engine.Find(name).GetComponent<T>(); }
  /// <summary>
  /// A token counts as on a place when its centre lies within 0.3 units of the place's centre,
  /// which tolerates stacking offsets on a stop.
  /// </summary>
  static bool At(string token, string place) { return Vector2.Distance(Find(token).transform.position, Find(place).transform.position) < .3f; }
  /// <summary>
  /// Reads a seat's stored rolls from its three round dice, skipping inactive ones, so no rolls
  /// left gives an empty array and two sixes give { 6, 6 }.
  /// </summary>
  static int[] Rounds(string colour) {
    return Enumerable.Range(1, 3).Select(k => Find(colour + "Round" + k)).Where(d => d.activeSelf).Select(d => d.GetComponent<Dice2D>().Value).ToArray();
  }

  // Loads the example's scene and presses a home-menu button.
  static void Start(Action<HomeUI> button) {
    // Seeds Unity's random generator so anything drawing on it repeats from run to run.
    UnityEngine.Random.InitState(1);
    Scene.Build();
    Engine.Run(1);
    button(Get<HomeUI>("HomeUI"));
    Engine.Run(.5f);
  }

  static void Click(string name, float then = 2) {
    Engine.Click(Find(name).transform.position);
    Engine.Run(then);
  }

  // Clicks the seat's die, and sets its roll once the last face shows (0.4 s), before the seat reads
  // it (0.5 s).
  static void Roll(string colour, int value, float then = 2.5f) {
    Engine.Click(Find(colour + "Dice").transform.position);
    // One frame lets the click start the roll before Settle begins timing it.
    Engine.Frame();
    Settle(colour, value);
    Engine.Run(then);
  }

  static void Settle(string colour, int value) {
    // Waiting 0.45 s falls between the two times named above, so the overwritten value is the one
    // the seat reads.
    Engine.Run(.45f);
    Get<Dice2D>(colour + "Dice").Value = value;
  }

  // Red, Green and Yellow roll a one with every token nested, then the computer rolls a six and
  // this roll.
  static void PassToComputer(int roll) {
    Roll("Red", 1);
    Roll("Green", 1);
    // Passing 0 leaves no wait, so the loop below starts watching as soon as Yellow's roll is in.
    Roll("Yellow", 1, 0);
    // The 600-frame cap keeps the wait finite if Blue never takes the turn.
    for (var i = 0; i < 600 && !Get<ComputerPlayer>("BluePlayer").IsActive; i++) {
      Engine.Frame();
    }
    Settle("Blue", 6);
    Engine.Run(.5f);
    // The two Settle calls answer the computer's roll and then its extra roll after the six.
    Settle("Blue", roll);
    Engine.Run(3);
  }

  // Puts a token out of its nest at a path index, as if it had walked there.
  static void Place(string name, int index) {
    // Setting both indices to the same value leaves the token nothing to walk.
    foreach (var field in new[] { "currentIndex", "targetIndex" }) {
      // A renamed field makes GetField return null, and the SetValue call then throws.
      typeof(Token).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Get<Token>(name), index);
    }
    typeof(Token).GetField("inNest", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Get<Token>(name), false);
  }

  static string Output(Action run) {
    var console = Console.Out;
    var output = new StringWriter();
    Console.SetOut(output);
    try {
      run();
    }
    finally {
      // Restoring in finally keeps a throwing run from leaving later output captured.
      Console.SetOut(console);
    }
    return output.ToString();
  }

  [Fact]
  public void StartChoosePlayersEscapeAndQuit() {
    Start(home => { });
    Assert.True(Find("HomeUI").activeSelf);
    Assert.True(Get<Player>("RedPlayer").IsActive);
    Assert.True(Find("RedArrow").activeSelf);
    Assert.Equal(Color.white, Get<SpriteRenderer>("RedDice").color);
    Assert.Equal(Color.gray, Get<SpriteRenderer>("GreenDice").color);
    Assert.Equal(Color.gray, Get<SpriteRenderer>("BlueDice").color);

    // A game can be played from the menu too, and the first token out lands on its start square.
    Roll("Red", 6);
    Roll("Red", 3);
    // The three carries the token from its start square to Square3.
    Assert.True(At("RedToken4", "Square3"));

    Get<HomeUI>("HomeUI").OnFourPlayers();
    Engine.Run(1);
    Assert.True(Find("GamePlayUI").activeSelf);
    Assert.False(Find("HomeUI").activeSelf);
    Assert.True(Scene.Colours.All(colour => Find(colour + "Player").activeSelf));
    // Choosing four players starts a new game and returns the token to its nest.
    Assert.True(At("RedToken4", "RedNest4"));

    Engine.Press(KeyCode.Escape);
    Engine.Frame();
    Assert.True(Find("HomeUI").activeSelf);
    // Green has the turn, and its seat switched off hands it on.
    Get<HomeUI>("HomeUI").OnTwoPlayers();
    Engine.Run(1);
    // Only the first and third seats stay on; Yellow, which had the turn after Green's seat, now
    // holds it.
    Assert.Equal(new[] { true, false, true, false }, Scene.Colours.Select(colour => Find(colour + "Player").activeSelf));
    Assert.True(Get<Player>("YellowPlayer").IsActive);
    Assert.True(Find("GamePlayUI").activeSelf);

    var quit = false;
    Action quitting = () => quit = true;
    Application.quitting += quitting;
    Get<HomeUI>("HomeUI").OnExitGame();
    // Removing the handler before asserting keeps it from firing in later tests.
    Application.quitting -= quitting;
    Assert.True(quit);
  }

  [Fact]
  public void SixesRollAgainUntilTheThirdAndANestedNonSixPasses() {
    Start(home => home.OnTwoPlayers());
    Roll("Red", 6);
    Assert.Equal(new[] { 6 }, Rounds("Red"));
    Assert.Equal(Color.white, Get<SpriteRenderer>("RedDice").color);
    Roll("Red", 6);
    Assert.Equal(new[] { 6, 6 }, Rounds("Red"));
    Roll("Red", 6);
    // The third six clears every stored roll and ends the turn instead of playing it.
    Assert.Empty(Rounds("Red"));
    Assert.False(Get<Player>("RedPlayer").IsActive);
    Assert.True(Get<Player>("YellowPlayer").IsActive);

    Roll("Yellow", 3);
    Assert.True(Get<Player>("RedPlayer").IsActive);
    Assert.True(Get<Player>("YellowPlayer").GetTokens().All(token => token.IsNested()));
  }

  [Fact]
  public void TokensStackOnAStopAndAClickOnItMovesOneOff() {
    Start(home => home.OnTwoPlayers());
    Roll("Red", 6);
    Roll("Red", 6);
    Roll("Red", 2);
    Assert.True(At("RedToken4", "Square0"));
    // With two sixes and a two stored, every Red token is highlighted as playable.
    Assert.True(Get<Player>("RedPlayer").GetTokens().All(token => token.IsHighlighted()));

    Click("RedToken1");
    Assert.True(At("RedToken1", "Square0"));
    // A token that joins a stop holding another has its collider disabled, so clicks on the stack
    // reach the stop.
    Assert.False(Get<CircleCollider2D>("RedToken1").enabled);

    Click("Square0");
    Assert.True(At("RedToken4", "Square2"));
    Assert.True(Get<CircleCollider2D>("RedToken4").enabled);
    // The bound of 0.01, tighter than At's, checks that the lone token left recentres on the stop.
    Assert.True(Vector2.Distance(Find("RedToken1").transform.position, Find("Square0").transform.position) < .01f);
    Assert.True(Get<Player>("YellowPlayer").IsActive);

    // A new game sends RedToken1 home while the stop still lists it; after a six, a click on the
    // stop leaves the token, which is not highlighted, in its nest.
    Get<HomeUI>("HomeUI").OnTwoPlayers();
    Roll("Yellow", 1);
    Roll("Red", 6);
    Click("Square0");
    Assert.True(Get<Token>("RedToken1").IsNested());
    Assert.True(Get<Player>("RedPlayer").IsActive);
  }

  [Fact]
  public void RoundSelectorPlaysTheChosenRollAndLeavesTheOther() {
    Start(home => home.OnTwoPlayers());
    Roll("Red", 6);
    Roll("Red", 2);
    Roll("Yellow", 1);
    Roll("Red", 6);
    Roll("Red", 3);

    Click("RedToken4");
    // Clicking a token with two stored rolls opens the selector, listing them in roll order.
    Assert.Equal(new[] { 6, 3 }, new[] { Get<Dice2D>("Choice1").Value, Get<Dice2D>("Choice2").Value });
    // A stop holding none of Red's tokens ignores the click.
    Click("Square13");
    Click("Choice2");
    Assert.False(Find("RoundSelector(Clone)"));
    // The chosen three moves the token from Square2 to Square5 and leaves the six stored.
    Assert.True(At("RedToken4", "Square5"));
    Assert.Equal(new[] { 6 }, Rounds("Red"));
    Click("RedToken4");
    Assert.True(At("RedToken4", "Square11"));

    Roll("Yellow", 1);
    Roll("Red", 6);
    Roll("Red", 2);
    Click("RedToken4");
    // Four seconds lets both the chosen six and the remaining two play out: Square11 plus 6 plus 2
    // gives Square19.
    Click("Choice1", 4);
    Assert.True(At("RedToken4", "Square19"));
    Assert.True(Get<Player>("YellowPlayer").IsActive);
  }

  [Fact]
  public void CaptureOnAPlainSquareButNeverOnAStop() {
    Start(home => home.OnFourPlayers());
    Get<Token>("BlueToken1").ComeOutOfNest();
    Get<Token>("BlueToken1").Move(13);
    Get<Token>("BlueToken2").ComeOutOfNest();
    Get<Token>("BlueToken2").Move(17);
    Engine.Run(5);
    // Blue's path is offset from Red's, so Blue's index 13 is Square0, Red's start stop, and 17 is
    // Square4.
    Assert.True(At("BlueToken1", "Square0"));
    Assert.True(At("BlueToken2", "Square4"));

    Roll("Red", 6);
    Roll("Red", 4);
    Engine.Run(1);
    Assert.True(At("RedToken4", "Square4"));
    // Landing on Square4 sends the Blue token there back to its nest, while the Blue token on
    // Square0 stays.
    Assert.True(At("BlueToken2", "BlueNest2"));
    Assert.True(At("BlueToken1", "Square0"));
  }

  [Fact]
  public void TurnOrderSkipsEverySwitchedOffSeat() {
    Start(home => home.OnThreePlayers());
    Roll("Red", 1);
    Assert.True(Get<Player>("GreenPlayer").IsActive);
    // As a win switches off the winner's seat.
    Find("YellowPlayer").SetActive(false);
    Roll("Green", 1);
    Assert.True(Get<Player>("RedPlayer").IsActive);
    Assert.Equal(Color.white, Get<SpriteRenderer>("RedDice").color);
  }

  [Fact]
  public void ComputerRollsBringsOutForItsSixAndHandsOnOnce() {
    Start(home => home.OnFourPlayers());
    PassToComputer(3);
    Assert.False(Get<Token>("BlueToken1").IsNested());
    Assert.False(Get<ComputerPlayer>("BluePlayer").IsActive);
    Assert.True(Get<Player>("RedPlayer").IsActive);
    Assert.False(Get<Player>("GreenPlayer").IsActive);
  }

  [Fact]
  public void ComputerWinsWithItsLastToken() {
    Start(home => home.OnFourPlayers());
    foreach (var name in new[] { "BlueToken1", "BlueToken2", "BlueToken3", "BlueToken4" }) {
      Get<Token>(name).ComeOutOfNest();
      // Three tokens reach the end at index 56, and the fourth stops at 50, one six short.
      Get<Token>(name).Move(name == "BlueToken4" ? 50 : 56);
    }
    Engine.Run(15);
    // The fourth token is still walking toward index 50, so the final stop counts only three.
    Assert.Equal(3, Get<Stop>("BlueFinal").GetTokensCount());

    // A six and then a one find no token nested, and the six brings only the fourth token home.
    for (var round = 0; round < 20 && !Find("GameWinUI").activeSelf; round++) {
      PassToComputer(1);
    }
    Assert.True(Find("GameWinUI").activeSelf);
    Assert.Equal("BluePlayer", Get<Text>("WinnerText").text);
    Assert.False(Find("BluePlayer").activeSelf);
    Assert.True(Get<Player>("RedPlayer").IsActive);
  }

  [Fact]
  public void FinishingNeedsTheExactRoll() {
    Start(home => home.OnFourPlayers());
    var token = Get<Token>("BlueToken1");
    token.ComeOutOfNest();
    token.Move(53);
    Assert.True(token.CanMove(3));
    // From index 53 a three reaches the end at 56, while a four would overshoot to 57.
    Assert.False(token.CanMove(4));
    token.Move(3);
    // A finished token reports no move, even for a zero.
    Assert.False(token.CanMove(0));

    // Red's one token still to finish cannot play the six, so its lone choice plays the three.
    foreach (var name in new[] { "RedToken1", "RedToken2", "RedToken3" }) {
      Place(name, 56);
    }
    Place("RedToken4", 52);
    Roll("Red", 6);
    Roll("Red", 3);
    // 52 plus 6 would overshoot 56, so only the three plays, bringing the token to 55, the
    // RedHome5 square.
    Assert.True(At("RedToken4", "RedHome5"));
    Assert.True(Get<Player>("GreenPlayer").IsActive);
  }

  [Fact]
  public void AdsLoadAndShowOrSayWhyNot() {
    var shown = Output(() => {
      Scene.Build();
      // 101 seconds of play gives the ad script time for its load and show cycles, which the
      // counts below check.
      Engine.Run(101);
    });
    Assert.Contains("Mobile Ads initialised with app ID example-app", shown);
    Assert.Equal(2, shown.Split("HandleAdLoaded event received").Length - 1);
    Assert.Equal(4, shown.Split("InterstitialAd example-interstitial shown").Length - 1);
    Assert.DoesNotContain("not ready", shown);

    var failed = Output(() => {
      Scene.Build();
      // Blank unit IDs are set before any time passes, so the first load attempts already fail.
      Engine.Set(Get<GoogleMobileAdsDemoScript>("Main Camera"), "bannerID", "");
      Engine.Set(Get<GoogleMobileAdsDemoScript>("Main Camera"), "interstitialID", "");
      Engine.Run(1);
    });
    Assert.Contains("HandleFailedToReceiveAd event received with message: No ad unit ID was given", failed);
    Assert.Contains("Interstitial is not ready yet", failed);
  }
}
