/*
 * Plays a computer-controlled turn. OnTurnStarted clears three dice slots and starts the
 * OnRollTheDice coroutine, which rolls the shared dice, stores each value in diceOutcomes[slot]
 * and shows the slots through Rounds. A six rolls again into the next slot, and a third six ends
 * the turn without a move. Any other value brings one nested token out for each earlier six, moves
 * a randomly chosen token by the first slot's value, and hands the turn to GameController.
 * OnTurnFinished and Reset clear the slots, and Reset also sends every token back to its nest.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ComputerPlayer : MonoBehaviour
{
    [SerializeField]
    private GameObject mainDice;
    Token[] tokens;
    Rounds rounds;
    private Token selectedToken;
    /// <summary>
    /// Values rolled this turn, one per slot; zero means the slot has not been rolled yet.
    /// </summary>
    private int[] diceOutcomes = new int[3];
    private int computerSteps;
    /// <summary>
    /// Index of the slot being filled, from 0 to 2. It rises by one per six, and the move methods
    /// decrement it as rolls are spent.
    /// </summary>
    private int slot;
    public bool IsActive { get; set; }

    // Use this for initialization
    void Start()
    {
        selectedToken = null;
        IsActive = false;
        slot = 0;
        diceOutcomes[0] = diceOutcomes[1] = diceOutcomes[2] = 0;
        // Rounds and the tokens are found among child objects, so this script must sit on the
        // parent of its tokens and Rounds display.
        rounds = GetComponentInChildren<Rounds>();
        rounds.UpdateValues(diceOutcomes);
        mainDice.GetComponent<Dice2D>().Disable();
        tokens = GetComponentsInChildren<Token>();
       
    }

    private void PerformOneRoundMove()
    {
        if (selectedToken.IsHighlighted())
        {
            if (!selectedToken.IsNested())
            {
                selectedToken.Move(diceOutcomes[0]);
            }
            else
            {
                // A nested token leaves only when the current slot holds a six.
                if (diceOutcomes[slot] == 6)
                {
                    selectedToken.ComeOutOfNest();
                }
            }
            slot--;
        }
        
    }

    private void PerformTwoRoundsMove()
    {
        if (selectedToken.IsNested())
        {
            selectedToken.ComeOutOfNest();
            // Shifts the remaining roll down after the first six is spent leaving the nest: rolls
            // 6, 4 become 4, 0, 0.
            diceOutcomes[0] = diceOutcomes[1];
            diceOutcomes[1] = diceOutcomes[2] = 0;
            slot--;
        }
      
    }

    private void PerformThreeRoundsMove()
    {

        if (selectedToken.IsNested())
        {
            selectedToken.ComeOutOfNest();
            slot--;
            // One six is spent and slot 0 keeps the other, while the third roll moves down: rolls
            // 6, 6, 3 become 6, 3, 0.
            diceOutcomes[0] = 6;
            diceOutcomes[1] = diceOutcomes[2];
            diceOutcomes[2] = 0;
        }

       

    }

    public void OnTurnFinished()
    {
        diceOutcomes[0] = diceOutcomes[1] = diceOutcomes[2] = 0;
        slot = 0;
        IsActive = false;
        // The cleared slots are pushed to Rounds so the display shows an empty turn.
        rounds.UpdateValues(diceOutcomes);
    }

    public void OnTurnStarted()
    {
        diceOutcomes[0] = diceOutcomes[1] = diceOutcomes[2] = 0;
        slot = 0;
        IsActive = true;
        mainDice.GetComponent<Dice2D>().Enable();

        // Rolling runs as a coroutine so the waits between rolls do not block the frame.
        StartCoroutine(OnRollTheDice());
    }

    private List<Token> GetNestedTokens()
    {
        List<Token> nestedTokens = new List<Token>();

        foreach(Token token in tokens)
        {
            if(token.IsNested())
            {
                nestedTokens.Add(token);
            }
        }

        return nestedTokens;
    }

    public void Reset()
    {
        foreach (Token token in tokens)
        {
            token.GotoNest();
        }
        diceOutcomes[0] = diceOutcomes[1] = diceOutcomes[2] = 0;
        rounds.UpdateValues(diceOutcomes);
    }
    private void OnTokenStopped()
    {
        // A negative slot means every roll has been used, so the turn passes on.
        if (slot < 0)
            GameController.instance.TurnActivePlayer();

        rounds.UpdateValues(diceOutcomes);
    }

    public IEnumerator OnRollTheDice()
    {
        StartCoroutine(mainDice.GetComponent<Dice2D>().Roll());
        // Value is read after a half-second wait, once the roll coroutine started above has had
        // time to run.
        yield return new WaitForSeconds(0.5f);

        diceOutcomes[slot] = mainDice.GetComponent<Dice2D>().Value;

        rounds.UpdateValues(diceOutcomes);
        if (diceOutcomes[slot] == 6)
        {
            // Slot 2 means this is the third six in a row: rolls 6, 6, 6 end the turn with no
            // move.
            if (slot == 2)
            {
                yield return new WaitForSeconds(0.3f);
                mainDice.GetComponent<Dice2D>().Disable();
                GameController.instance.TurnActivePlayer();

            }
            else
            {
                slot++;
                yield return new WaitForSeconds(0.5f);
                // A new coroutine rolls into the next slot, and this one then ends.
                StartCoroutine(OnRollTheDice());
            }
        }
        // Moving the token according to the dice outcomes
        else
        {

            
            
            mainDice.GetComponent<Dice2D>().Disable();
            yield return new WaitForSeconds(0.75f);
            List<Token> nestTokens = GetNestedTokens();
            // Each earlier six frees one nested token, while any are nested. Rolls 6, 3 stop at
            // slot 1, so nestTokens[0] comes out and slot drops to 0.
            if (slot == 1)
            {
                if (nestTokens.Count > 0)
                    nestTokens[0].ComeOutOfNest();
                slot--;
            }
            else if (slot == 2)
            {
                if (nestTokens.Count > 0)
                    nestTokens[0].ComeOutOfNest();
                if (nestTokens.Count > 1)
                    nestTokens[1].ComeOutOfNest();
                slot -= 2;
            }
           
            MoveToken();
            GameController.instance.TurnActivePlayer();
            yield return new WaitForSeconds(0f);
        }

    }

    private void MoveToken()
    {
        int[] outcomes = new int[3];
        outcomes[0] = diceOutcomes[0];
        // Running totals: rolls 6, 6, 2 give 6, 12, 14.
        outcomes[1] = diceOutcomes[0] + diceOutcomes[1];
        outcomes[2] = diceOutcomes[0] + diceOutcomes[1] + diceOutcomes[2];

        print("Selecting Random token");
        // With integer bounds, Random.Range excludes the maximum, so any of the tokens is picked,
        // and the move uses only the first slot's value.
        tokens[UnityEngine.Random.Range(0, tokens.Length)].Move(diceOutcomes[0]);
    }
    public Token[] GetTokens()
    {
        return tokens;
    }

    /// <summary>
    /// Counts highlighted tokens. If none is highlighted, the turn passes; if exactly one is, it
    /// moves by the first roll; if two or more are, the choice is left open.
    /// </summary>
    void PerformPostHightlightTokens()
    {
        int highlightedCount = 0;
        Token token = null;
        foreach (Token t in tokens)
        {
            if (t.IsHighlighted())
            {
                highlightedCount++;
                token = t;
            }

        }

        if (highlightedCount == 0)
        {
            GameController.instance.TurnActivePlayer();
        }
        else if (highlightedCount == 1)
        {
            token.LeaveStop();
            token.Move(diceOutcomes[0]);
            slot--;
        }
    }
}
