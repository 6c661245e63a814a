// The example does the host's part that Unity plays for this game: it loads the scene, runs the
// frames, delivers the player's commands, one a line on standard input, and prints the screen.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

  // Enough game time for a move and for the computer's turn.
  const float SecondsPerLine = 8;

  static readonly Dictionary<string, Action<HomeUI>> buttons = new Dictionary<string, Action<HomeUI>> {
    ["OnTwoPlayers"] = home => home.OnTwoPlayers(),
    ["OnThreePlayers"] = home => home.OnThreePlayers(),
    ["OnFourPlayers"] = home => home.OnFourPlayers(),
    ["OnExitGame"] = home => home.OnExitGame(),
  };

  public static void Main() {
    var quit = false;
    Application.quitting += () => quit = true;
    Scene.Build();
    Engine.Run(1);
    PrintScreen();
    string line;
    while (!quit && (line = Console.ReadLine()) != null) {
      line = line.Trim();
      if (line == "") {
        continue;
      }
      var home = Engine.Find("HomeUI");
      if (buttons.ContainsKey(line)) {
        if (home.activeSelf) {
          try {
            buttons[line](home.GetComponent<HomeUI>());
          }
          catch (Exception e) {
            // As Unity's console does, a button's exception is printed and the game goes on.
            Console.WriteLine(e.GetType().Name + ": " + e.Message);
          }
        }
        else {
          Console.WriteLine("The home menu is not up.");
        }
      }
      else if (line == "Escape") {
        Engine.Press(KeyCode.Escape);
      }
      else if (Engine.Find(line)) {
        Engine.Click(Engine.Find(line).transform.position);
      }
      else {
        Console.WriteLine("Nothing is named " + line + ".");
      }
      if (!quit) {
        Engine.Run(SecondsPerLine);
        PrintScreen();
      }
    }
  }

  static void PrintScreen() {
    var winUI = Engine.Find("GameWinUI");
    var ui = winUI.activeSelf ? "win: " + winUI.transform.GetComponentInChildren<Text>().text
        : Engine.Find("HomeUI").activeSelf ? "home menu" : Engine.Find("GamePlayUI").activeSelf ? "gameplay" : "none";
    Console.WriteLine("---- UI: " + ui);
    var board = Engine.Find("Board").GetComponent<Board>();
    var places = board.path.Concat(board.redPath).Concat(board.greenPath).Concat(board.YellowPath).Concat(board.bluePath)
        .Concat(board.redHomePositions).Concat(board.greenHomePositions).Concat(board.yellowHomePositions).Concat(board.blueHomePositions);
    foreach (var colour in Scene.Colours) {
      var seat = Engine.Find(colour + "Player");
      var player = seat.GetComponent<Player>();
      var turn = player ? player.IsActive : seat.GetComponent<ComputerPlayer>().IsActive;
      var dice = Engine.Find(colour + "Dice");
      var enabled = dice.GetComponent<SpriteRenderer>().color.Equals(Color.white);
      var rounds = Enumerable.Range(1, 3).Select(k => Engine.Find(colour + "Round" + k)).Where(r => r.activeSelf).Select(r => r.GetComponent<Dice2D>().Value);
      var tokens = Enumerable.Range(1, 4).Select(k => Engine.Find(colour + "Token" + k).GetComponent<Token>()).Select(token => {
        var nearest = places.OrderBy(p => Vector2.Distance(p.position, token.transform.position)).First();
        var place = Vector2.Distance(nearest.position, token.transform.position) > .5f ? "moving" : nearest.name.Contains("Nest") ? "nest" : nearest.name;
        return place + (token.IsHighlighted() ? "*" : "");
      });
      Console.WriteLine($"{colour + "Player",-12} {(seat.activeSelf ? "on " : "off")} {(turn ? "TURN" : "    ")} die {(enabled ? "enabled" : "grey   ")} {dice.GetComponent<Dice2D>().Value}"
          + $"  rounds [{string.Join(" ", rounds)}]  tokens {string.Join(" ", tokens)}");
    }
    var selector = Engine.Find("RoundSelector(Clone)");
    if (selector) {
      Console.WriteLine("round selector: " + string.Join(", ", selector.transform.GetComponentsInChildren<Dice2D>().Select(d => d.name + " " + d.Value)));
    }
  }
}
