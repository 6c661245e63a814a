/*
 * Main-menu button handlers: on start it reloads the bottom banner through the ads component on
 * the main camera. Each player-count button configures GameController for that mode and then
 * switches the UI to gameplay.
 */
using UnityEngine;

public class HomeUI : MonoBehaviour
{
    GoogleMobileAdsDemoScript Ads;
    void Start()
    {
        // Requires GoogleMobileAdsDemoScript on the main camera. RequestBanner then replaces the
        // banner loaded in that script's Start.
        Ads = Camera.main.GetComponent<GoogleMobileAdsDemoScript>();
        Ads.RequestBanner();
    }
    public void OnTwoPlayers()
    {
       
        // Players are set up before the gameplay UI is shown.
        GameController.instance.InitializePlayers(GameController.PlayMode.TwoPlayers);
        UIController.instance.SetGamePlayUI();
    }

    public void OnThreePlayers()
    {
        GameController.instance.InitializePlayers(GameController.PlayMode.ThreePlayers);
        UIController.instance.SetGamePlayUI();
    }

    public void OnFourPlayers()
    {
        GameController.instance.InitializePlayers(GameController.PlayMode.FourPlayers);
        UIController.instance.SetGamePlayUI();
    }

    public void OnExitGame()
    {
        Application.Quit();
    }
}
