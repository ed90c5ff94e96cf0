/*
 * Sets up a match and reports its progress. Start reads the Mode preference saved by the main
 * menu, assigns the hard or easy key sets, shows the matching key hint, and locks both players
 * until Update sees Space while the intro is up. While not paused, F3 and F2 switch both players
 * to hard or easy keys and F1 keeps the sets; all three then reshuffle. progress returns player
 * one's position as a fraction of the goal-to-goal span, which the progress bar reads.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameController : MonoBehaviour
{

    public PlayerKeySet p1HardSet;
    public PlayerKeySet p2HardSet;

    public PlayerKeySet p1EasySet;
    public PlayerKeySet p2EasySet;

    public PlayerController playerOne;
    public PlayerController playerTwo;

    public Transform playerOneGoal;
    public Transform playerTwoGoal;

    private float playerOneDis;
    private float playerTwoDis;
    private float dis;

    public PauseMenu pauseMenu;

    public GameObject intro;

    public GameObject KeyHard;
    public GameObject KeyEasy;


    void Start()
    {
        // Mode 1 means hard; a missing key or any other value falls back to easy.
        if(PlayerPrefs.GetInt("Mode", 0) == 1)
        {
            playerOne.playerKeySet = p1HardSet;
            playerTwo.playerKeySet = p2HardSet;
            KeyEasy.SetActive(false);
            KeyHard.SetActive(true);
        }
        else
        {
            playerOne.playerKeySet = p1EasySet;
            playerTwo.playerKeySet = p2EasySet;
            KeyEasy.SetActive(true);
            KeyHard.SetActive(false);
        }
        playerOne.disableControl = true;
        playerTwo.disableControl = true;

        playerOneDis = Mathf.Abs(playerOne.transform.position.x - playerOneGoal.position.x);
        playerTwoDis = Mathf.Abs(playerTwo.transform.position.x - playerTwoGoal.position.x);
        // dis, the span between the two goals, is the denominator in progress, so goals sharing an
        // x would divide by zero.
        dis = Mathf.Abs(playerOneGoal.position.x - playerTwoGoal.position.x);

    }

    public List<float> progress()
    {
        // Both distances are measured from playerTwoGoal. When player one is closer, its distance
        // moves halfway toward player two's: 4 and 10 become 7, so with dis 20 the result is 0.35.
        float playerOneDis = Mathf.Abs(playerTwoGoal.position.x - playerOne.transform.position.x);
        float playerTwoDis = Mathf.Abs(playerTwoGoal.position.x - playerTwo.transform.position.x);

        if(playerOneDis < playerTwoDis)
        {
            playerOneDis += (playerTwoDis - playerOneDis) / 2;
        }else if(playerOneDis > playerTwoDis && playerOneDis > dis / 2)
        {
        }else if(playerTwoDis< playerOneDis && playerTwoDis < (dis/2))
        {
            playerOneDis += (playerTwoDis - playerOneDis);
        }
        float playerOnePerc = Mathf.Abs(playerOneDis / dis);

        List<float> tmp = new List<float>();
        tmp.Add(playerOnePerc);
        return tmp;
    }

    void Update()
    {

        if (!pauseMenu.gameIsPaused)
        {
            if (Input.GetKeyDown(KeyCode.F3))
            {
                playerOne.playerKeySet = p1HardSet;
                playerTwo.playerKeySet = p2HardSet;
                playerOne.changeKeysRandom();
                playerTwo.changeKeysRandom();
            }
            if (Input.GetKeyDown(KeyCode.F2))
            {
                playerOne.playerKeySet = p1EasySet;
                playerTwo.playerKeySet = p2EasySet;
                playerOne.changeKeysRandom();
                playerTwo.changeKeysRandom();
            }
            if (Input.GetKeyDown(KeyCode.F1))
            {
            	playerOne.changeKeysRandom();
            	playerTwo.changeKeysRandom();
            }
        }
        if (Input.GetKeyDown(KeyCode.Space) && intro.activeInHierarchy)
        {
            intro.SetActive(false);
            playerOne.disableControl = false;
            playerTwo.disableControl = false;
        }
    }
}
