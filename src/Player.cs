using System.Collections;
using UnityEngine;

/// <summary>
/// diceOutcomes keeps up to three rolls of a turn, and slot points at the latest one; a six opens
/// the next slot. slot drops to -1 once every roll is used, and OnTokenStopped then ends the turn.
/// </summary>
public class Player : MonoBehaviour {

  [SerializeField] GameObject Arrow;
  [SerializeField] GameObject mainDice;
  [SerializeField] GameObject roundSelectorPrefab;
 
  public bool IsActive{get;set;}

  private Token[] tokens;
	private Rounds rounds;
  private int[] diceOutcomes = new int[3];
  private Token selectedToken;
  private int computerSteps;

	private int slot;

  private void Start() {
    selectedToken = null;
    IsActive = false;

    slot = 0;
    diceOutcomes[0] = diceOutcomes[1] = diceOutcomes[2] = 0;
		rounds = GetComponentInChildren<Rounds>();
		rounds.UpdateValues(diceOutcomes);

    mainDice.GetComponent<Dice2D>().Disable();

    tokens = GetComponentsInChildren<Token>();
  }

  private void PerformOneRoundMove() {
    if (selectedToken.IsHighlighted()) {
      DehighlightTokens();
      if (!selectedToken.IsNested()) {
        selectedToken.Move(diceOutcomes[0]);
      }
      else {
        // At slot 0 a nested token can only leave the nest on a six.
        if (diceOutcomes[slot] == 6) {
          selectedToken.ComeOutOfNest();
        }
      }

      // Going to -1 here makes OnTokenStopped pass the turn once this move ends.
      slot--;
    }
  }

  void PerformTwoRoundsMove() {
    // As at slot 0, only a highlighted token is played.
    if (!selectedToken.IsHighlighted())
      return;

    // At slot 1 the rolls are a six and then a non-six. Leaving the nest spends the six, so
    // [6,4,0] becomes [4,0,0] at slot 0.
    if (selectedToken.IsNested()) {
      selectedToken.ComeOutOfNest();
      diceOutcomes[0] = diceOutcomes[1];
      diceOutcomes[1] = diceOutcomes[2] = 0;
      slot--;
    }
    else  {
      if (selectedToken.CanMove(diceOutcomes[0]) || selectedToken.CanMove(diceOutcomes[1])) {
        if (selectedToken.IsHighlighted()) {
          var roundSelector = Instantiate(roundSelectorPrefab, selectedToken.transform.position + Vector3.up / 2f, Quaternion.identity);
          roundSelector.transform.position = selectedToken.transform.position + Vector3.up / 2f;
          roundSelector.GetComponent<RoundSelector>().Init(diceOutcomes);
          // Parented to the player so the selector's SendMessageUpwards reaches OnRoundSelected.
          roundSelector.transform.parent =  transform;
        }
      }
    }

    DehighlightTokens();
  }

  void PerformThreeRoundsMove() {
    if (!selectedToken.IsHighlighted())
      return;

    // At slot 2 the rolls are two sixes and then a non-six. Leaving the nest spends one six, so
    // [6,6,3] becomes [6,3,0].
    if (selectedToken.IsNested()) {
      selectedToken.ComeOutOfNest();

      slot--;
      diceOutcomes[0] = 6;
      diceOutcomes[1] = diceOutcomes[2];
      diceOutcomes[2] = 0;
    }
    else {
      if (selectedToken.CanMove(diceOutcomes[0]) || selectedToken.CanMove(diceOutcomes[2])) {
        if (selectedToken.IsHighlighted()) {
          var roundSelector = Instantiate(roundSelectorPrefab, selectedToken.transform.position + Vector3.up / 2f, Quaternion.identity);
          roundSelector.transform.position = selectedToken.transform.position + Vector3.up / 2f;
          roundSelector.GetComponent<RoundSelector>().Init(diceOutcomes);
          roundSelector.transform.parent = transform;
        }
      }
    }

    DehighlightTokens();
  }

  // This function gets called when the turn finishes
  public void OnTurnFinished() {
    diceOutcomes[0] = diceOutcomes[1] = diceOutcomes[2] = 0;
    slot = 0;
    IsActive = false;
		rounds.UpdateValues(diceOutcomes);
  }

  // This function gets called when the turn starts
  public void OnTurnStarted() {
    diceOutcomes[0] = diceOutcomes[1] = diceOutcomes[2] = 0;
    slot = 0;
    IsActive = true;

    mainDice.GetComponent<Dice2D>().Enable();
    Arrow.GetComponent<Arrow>().StartAnimation();
  }

  // May be a monbehaviour function eg. OnTokenStopped
  public void HighlightMoveableTokens() {
    DehighlightTokens();

    foreach (var token in tokens) {
      // At slot 0 a nested token needs this roll itself to be a six. At a later slot an earlier
      // six is still on hand.
      if (token.CanMove(diceOutcomes[slot])) {
        if (slot > 0) {
          token.Highlight();
        }
        else {
          if (diceOutcomes[slot] == 6) {
            token.Highlight();
          }
          else if (!token.IsNested()) {
            token.Highlight();
          }
        }
      }
    }


    
    PerformPostHightlightTokens();
  }

  // This function dehighlight all of the tokens
  public void DehighlightTokens() {
    foreach (var token in tokens) {
      token.Dehighlight();
    }
  }

  bool IsAllTokensNested() {
    foreach (var token in tokens) {
      if (!token.IsNested())
        return false;
    }

    return true;
  }

  // This function reset the player's states
  // This function brings all of the tokens to their nests and prepare the round selectors for a new turn
  public void Reset() {
    if (tokens != null) {
      foreach (var token in tokens) {
        token.GotoNest();
      }
      diceOutcomes[0] = diceOutcomes[1] = diceOutcomes[2] = 0;
			rounds.UpdateValues(diceOutcomes);
    }
  }

  /// <summary>
  /// Sent up by Token after every move finishes.
  /// </summary>
  void OnTokenStopped() {
    if (slot < 0) {
      GameController.instance.TurnActivePlayer();
    }
    else {
      HighlightMoveableTokens();
    }
    
    rounds.UpdateValues(diceOutcomes);
  }

  void OnRoundSelected(int diceValue) {
    if (diceValue > 0 && selectedToken.CanMove(diceValue)) {
      selectedToken.Move(diceValue);
      // Choosing a six drops one six and shifts the later rolls left, e.g. [6,3,0] at slot 1
      // becomes [3,0,0]. Any other choice is the last roll, so it is just cleared.
      if (diceValue == 6) {
        if (slot == 1) {
          diceOutcomes[0] = diceOutcomes[1];
          diceOutcomes[1] = diceOutcomes[2] = 0;
        }
        else if (slot == 2) {
          diceOutcomes[1] = diceOutcomes[2];
          diceOutcomes[2] = 0;
        }
      }
      else {
        diceOutcomes[slot] = 0;
      }

      slot--;
    }
    else {
      // A zero or an unplayable roll leaves the move undone and offers the tokens again.
      HighlightMoveableTokens();
    }
  }

  // This is the only function that triggers moving the tokens with respect to the gaming round selectors
  public void OnPerformMove(Token token) {
    // token is null when a clicked stop held none of this player's tokens, and the click is then
    // ignored.
    if (token) {
      selectedToken = token;
      switch (slot) {
        case 0: PerformOneRoundMove(); break;
        case 1: PerformTwoRoundsMove(); break;
        case 2: PerformThreeRoundsMove(); break;
      }
    }
  }

  public IEnumerator OnRollTheDice() {
    // Rolling coroutine
    StartCoroutine(mainDice.GetComponent<Dice2D>().Roll());

    // Waits for Dice2D.Roll to settle before reading its Value.
    yield return new WaitForSeconds(.5f);
    diceOutcomes[slot] = mainDice.GetComponent<Dice2D>().Value;
    rounds.UpdateValues(diceOutcomes);

    // If the outcome is six, then dice can be rolled again
    if (diceOutcomes[slot] == 6) {
      // A third six in a row ends the turn without any move.
      if (slot == 2) {
        yield return new WaitForSeconds(.3f);
        Arrow.GetComponent<Arrow>().StopAnimation();
        mainDice.GetComponent<Dice2D>().Disable();
        GameController.instance.TurnActivePlayer();
      }
      else {
        slot++;
      }
    }
    else {
      mainDice.GetComponent<Dice2D>().Disable();
      yield return new WaitForSeconds(.75f);
      Arrow.GetComponent<Arrow>().StopAnimation();

      // Check if all tokens are forbidden to move
      // If it is the case, turn passes to the next player
      if (IsAllTokensNested()) {
        // With every token nested, only an earlier six can bring one out. With no earlier roll,
        // the turn passes.
        if (slot > 0) {
          HighlightMoveableTokens();
        }
        else {
          GameController.instance.TurnActivePlayer();
          yield return new WaitForSeconds(.0f);
        }
      }
        
      else
        // Highlight the moveable tokens
        HighlightMoveableTokens();
    }
  }

  public Token[] GetTokens() {
    return tokens;
  }

  // Check if there are some movable tokens
  // If the number of highlighted tokens is lesser than 2
  // Then token moves
  private void PerformPostHightlightTokens() {
    int hightlightedTokensCount = 0;
    Token hightlightedToken = null;
    foreach(var token in tokens) {
      if (token.IsHighlighted()) {
        ++hightlightedTokensCount;
        hightlightedToken = token;
      }
    }

    // No highlighted token means nothing can move, so the turn passes.
    if (hightlightedTokensCount == 0) {
      GameController.instance.TurnActivePlayer();
    }
    else if (hightlightedTokensCount == 1) {
      // A single choice is played without a click, with the first roll where it fits. For
      // example, [6,4,0] at slot 1 moves 6 and leaves [4,0,0] at slot 0. Where a six overshoots,
      // the latest roll, which the highlight checked, is played, and the sixes stay.
      DehighlightTokens();
      hightlightedToken.LeaveStop();
      if (hightlightedToken.IsNested()) {
        hightlightedToken.ComeOutOfNest();
      }
      else if (hightlightedToken.CanMove(diceOutcomes[0])) {
          hightlightedToken.Move(diceOutcomes[0]);
      }
      else {
          hightlightedToken.Move(diceOutcomes[slot]);
          diceOutcomes[slot] = diceOutcomes[0];
      }
      // Reset gaming round selectors
      diceOutcomes[0] = diceOutcomes[1];
      diceOutcomes[1] = diceOutcomes[2];
      diceOutcomes[2] = 0;
      slot--;
    }
    else if (IsAllTokensNested()) {
      hightlightedToken.ComeOutOfNest();
      // Reset gaming round selectors
      diceOutcomes[0] = diceOutcomes[1];
      diceOutcomes[1] = diceOutcomes[2];
      diceOutcomes[2] = 0;
      slot--;
    }
  } 
}
