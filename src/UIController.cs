using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one panel at a time: the home menu, the gameplay UI or the win UI.
/// </summary>
public class UIController : MonoBehaviour {

  [SerializeField] GameObject homeUI;
  [SerializeField] GameObject gamePlayUI;
  [SerializeField] GameObject gameWinUI;
  [SerializeField] Text winnerText;
  public static UIController instance;

  void Awake() {
    instance = this;
  }

  public void SetHomeUI() {
    homeUI.SetActive(true);
    gamePlayUI.SetActive(false);
    gameWinUI.SetActive(false);
  }

  public void SetGamePlayUI() {
    homeUI.SetActive(false);
    gamePlayUI.SetActive(true);
    gameWinUI.SetActive(false);
  }

  public void SetGameWinUI(string winner) {
    homeUI.SetActive(false);
    gamePlayUI.SetActive(false);
    gameWinUI.SetActive(true);
    winnerText.text = winner;
  }
}
