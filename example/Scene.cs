// The example does the host's part that Unity plays for this game: this file builds the game's
// scene from its real classes and sets their serialized fields, as loading the scene does.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scene {

  public static readonly string[] Colours = { "Red", "Green", "Yellow", "Blue" };

  static GameObject Make(string name, Vector3 position = default(Vector3), Transform parent = null) {
    var go = new GameObject(name);
    go.transform.parent = parent;
    go.transform.position = position;
    return go;
  }

  // A point of the board's ring, counted in squares from Square0 at the top.
  static Vector3 OnRing(float square, float radius, float z = 0) {
    var angle = Math.PI / 2 - square * 2 * Math.PI / 52;
    return new Vector3((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)), z);
  }

  static void AddCollider(GameObject go, float radius) {
    go.AddComponent<CircleCollider2D>().radius = radius;
  }

  static Dice2D MakeDice(string name, Vector3 position, Transform parent, Sprite[] faces) {
    var go = Make(name, position, parent);
    go.AddComponent<SpriteRenderer>();
    go.AddComponent<AudioSource>();
    var dice = go.AddComponent<Dice2D>();
    dice.faces = faces;
    return dice;
  }

  public static void Build() {
    Engine.Clear();
    var faces = Enumerable.Range(0, 7).Select(i => new Sprite { name = "Face" + i }).ToArray();

    // Board: the shared ring, and each colour's path, stops and nest.
    var board = Make("Board").AddComponent<Board>();
    board.path = Enumerable.Range(0, 52).Select(i => Make("Square" + i, OnRing(i, 10), board.transform).transform).ToArray();
    var paths = new Transform[4][];
    var nests = new Transform[4][];
    var stops = new List<Transform>();
    for (var seat = 0; seat < 4; seat++) {
      var colour = Colours[seat];
      var start = 13 * seat;
      var home = Enumerable.Range(1, 5).Select(k => Make(colour + "Home" + k, OnRing(start - 2, 10 - 1.4f * k), board.transform).transform);
      var final = Make(colour + "Final", OnRing(start - 2, 1.6f), board.transform).transform;
      paths[seat] = Enumerable.Range(start, 51).Select(i => board.path[i % 52]).Concat(home).Append(final).ToArray();
      nests[seat] = Enumerable.Range(0, 4).Select(k => Make(colour + "Nest" + (k + 1), OnRing(start + (k - 1.5f) * .7f, 14), board.transform).transform).ToArray();
      stops.AddRange(new[] { board.path[start], board.path[start + 8], final });
    }
    board.redPath = paths[0];
    board.greenPath = paths[1];
    board.YellowPath = paths[2];
    board.bluePath = paths[3];
    board.redHomePositions = nests[0];
    board.greenHomePositions = nests[1];
    board.yellowHomePositions = nests[2];
    board.blueHomePositions = nests[3];
    foreach (var stop in stops) {
      stop.tag = "Stop";
      AddCollider(stop.gameObject, .5f);
      Engine.Set(stop.gameObject.AddComponent<Stop>(), "StackDirection", new Vector3(1, 1, 0));
    }

    // Prefabs.
    var roundSelector = Engine.Prefab("RoundSelector");
    roundSelector.AddComponent<RoundSelector>();
    for (var k = 1; k <= 2; k++) {
      var choice = MakeDice("Choice" + k, new Vector3(.8f * k - 1.2f, 0, -1), roundSelector.transform, faces);
      choice.tag = "RoundSelectorPanel";
      AddCollider(choice.gameObject, .35f);
    }
    var spiralEffect = Engine.Prefab("SpiralEffect");
    spiralEffect.AddComponent<SpriteRenderer>();

    // Seats, made before the GameController, whose Start begins seat 0's turn.
    var seats = new GameObject[4];
    for (var seat = 0; seat < 4; seat++) {
      var colour = Colours[seat];
      var start = 13 * seat;
      seats[seat] = Make(colour + "Player");
      var mainDice = MakeDice(colour + "Dice", OnRing(start + 4, 14), seats[seat].transform, faces);
      AddCollider(mainDice.gameObject, .5f);
      var rounds = Make(colour + "Rounds", OnRing(start + 4, 16), seats[seat].transform);
      rounds.AddComponent<Rounds>();
      for (var k = 1; k <= 3; k++) {
        MakeDice(colour + "Round" + k, OnRing(start + 2 + k, 16), rounds.transform, faces);
      }
      for (var k = 0; k < 4; k++) {
        var token = Make(colour + "Token" + (k + 1), nests[seat][k].position + new Vector3(0, 0, -5), seats[seat].transform);
        token.tag = colour + "Token";
        AddCollider(token, .4f);
        token.AddComponent<AudioSource>();
        token.AddComponent<AudioSource>();
        var script = token.AddComponent<Token>();
        Engine.Set(script, "path", paths[seat]);
        Engine.Set(script, "SpiralEffect", spiralEffect);
      }
      if (seat == 3) {
        Engine.Set(seats[seat].AddComponent<ComputerPlayer>(), "mainDice", mainDice.gameObject);
        continue;
      }
      var arrow = Make(colour + "Arrow", OnRing(start + 4, 12));
      arrow.AddComponent<Arrow>();
      arrow.SetActive(false);
      var player = seats[seat].AddComponent<Player>();
      Engine.Set(player, "Arrow", arrow);
      Engine.Set(player, "mainDice", mainDice.gameObject);
      Engine.Set(player, "roundSelectorPrefab", roundSelector);
    }
    var controller = Make("GameController").AddComponent<GameController>();
    Engine.Set(controller, "Players", seats);
    Engine.Set(controller, "Stops", stops.ToArray());

    // Camera, with the ads.
    var camera = Make("Main Camera", new Vector3(0, 0, -10));
    camera.tag = "MainCamera";
    camera.AddComponent<Camera>();
    var ads = camera.AddComponent<GoogleMobileAdsDemoScript>();
    Engine.Set(ads, "appID", "example-app");
    Engine.Set(ads, "bannerID", "example-banner");
    Engine.Set(ads, "interstitialID", "example-interstitial");
    camera.AddComponent<AdManager>();

    // UI: the home menu is up first.
    var homeUI = Make("HomeUI");
    homeUI.AddComponent<HomeUI>();
    var gamePlayUI = Make("GamePlayUI");
    gamePlayUI.SetActive(false);
    var gameWinUI = Make("GameWinUI");
    gameWinUI.SetActive(false);
    var ui = Make("UIController").AddComponent<UIController>();
    Engine.Set(ui, "homeUI", homeUI);
    Engine.Set(ui, "gamePlayUI", gamePlayUI);
    Engine.Set(ui, "gameWinUI", gameWinUI);
    Engine.Set(ui, "winnerText", Make("WinnerText", default(Vector3), gameWinUI.transform).AddComponent<Text>());
  }
}
