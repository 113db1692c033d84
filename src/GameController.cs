/*
 * Runs the round clock and the scoring across scenes, using PlayerPrefs as shared state. Each
 * round is played twice. On PlayerControllingCharacter 1 the remaining time is stored and
 * RoundStart reloads for player two; on player two's turn the two times are compared and a point
 * is saved. FixedUpdate counts down from 30 seconds and calls finishRound at zero.
 * JogadorGameController also calls finishRound when no ritual is left, and calls penalizaJogador
 * on a wrong pickup.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{

    /// <summary>
    /// Each turn lasts 30 seconds, and maxRounds is the CurrentRound value at which the match ends.
    /// </summary>
    static float maxRoundTime = 30f;
    static int maxRounds = 5;
    public Text roundTimer;
    public Text playerOneScore;
    public Text playerTwoScore;
    private float timeLeft = maxRoundTime;
    private bool roundFinalizado;
    private bool finalizouPartida;
    // Use this for initialization
    void Start()
    {
        roundTimer.text = "00:00";
        playerOneScore.text = PlayerPrefs.GetInt("Player One Score").ToString();
        playerTwoScore.text = PlayerPrefs.GetInt("Player Two Score").ToString();
        SoundManager.instance.PlayGameMusic();
    }

    void FixedUpdate()
    {
        if (!roundFinalizado)
        {
            timeLeft -= Time.deltaTime;
            // Rounding before the test decides the padding: 9.4 shows 00:09, but 9.6 rounds to 10
            // and shows 00:10.
            if (Mathf.Round(timeLeft) < 10)
            {
                roundTimer.text = "00:0" + Mathf.Round(timeLeft);
            }
            else
            {
                roundTimer.text = "00:" + Mathf.Round(timeLeft);
            }
            // Running out stores 0 for this player, so two timeouts tie and are decided by the
            // item count.
            if (timeLeft < 0)
            {
                roundFinalizado = true;
                timeLeft = 0;
                finishRound();

            }
        }
    }

    public void finishRound()
    {
        // This is set here as well because JogadorGameController can call this method directly,
        // and the flag stops FixedUpdate from counting further.
        roundFinalizado = true;
        int playerControllingCharacter = PlayerPrefs.GetInt("PlayerControllingCharacter");
        bool jogouUmaRodada = true;

        // On the first turn only the time is stored; scores and rounds change after player two
        // plays.
        if (playerControllingCharacter == 1)
        {

            PlayerPrefs.SetFloat("Player One Time", timeLeft);
            PlayerPrefs.SetInt("PlayerControllingCharacter", 2);
            SceneManager.LoadScene("RoundStart");

        }
        else
        {
            float playerTwoTimeLeft = timeLeft;
            float playerOneTimeLeft = PlayerPrefs.GetFloat("Player One Time");
            // More time left wins: if player one kept 4 seconds and player two kept 10, player two
            // scores.
            if (playerOneTimeLeft < playerTwoTimeLeft)
            {

                int playerTwoScore = PlayerPrefs.GetInt("Player Two Score");
                playerTwoScore++;
                PlayerPrefs.SetInt("Player Two Score", playerTwoScore);
            }
            else if (playerTwoTimeLeft < playerOneTimeLeft)
            {
                int playerOneScore = PlayerPrefs.GetInt("Player One Score");
                playerOneScore++;
                PlayerPrefs.SetInt("Player One Score", playerOneScore);
            }
            else
            {
                // Equal times fall back to the rituals collected, which JogadorGameController
                // stores under these keys.
                int playerOneItens = PlayerPrefs.GetInt("Player One Itens Pegos");
                int playerTwoItens = PlayerPrefs.GetInt("Player Two Itens Pegos");

                if (playerOneItens > playerTwoItens)
                {
                    int playerOneScore = PlayerPrefs.GetInt("Player One Score");
                    playerOneScore++;
                    PlayerPrefs.SetInt("Player One Score", playerOneScore);
                }
                else if (playerTwoItens > playerOneItens)
                {
                    int playerTwoScore = PlayerPrefs.GetInt("Player Two Score");
                    playerTwoScore++;
                    PlayerPrefs.SetInt("Player Two Score", playerTwoScore);
                }
                else
                {
                    // A full tie scores nobody and leaves CurrentRound unchanged, so the same
                    // round is played again.
                    jogouUmaRodada = false;
                }

            }
            if (jogouUmaRodada)
            {
                int currentRound = PlayerPrefs.GetInt("CurrentRound");
                // A missing key reads as 0. A scored round that finds CurrentRound already at 5
                // ends the match; below that the counter just advances.
                if (currentRound < maxRounds)
                {
                    currentRound++;
                    PlayerPrefs.SetInt("CurrentRound", currentRound);
                }
                else
                {
                    finalizouPartida = true;
                    SceneManager.LoadScene("EndGame");
                }

            }
            // Before the next round the stored time goes back to 0 and player one controls the
            // character again.
            if (!finalizouPartida)
            {
                PlayerPrefs.SetFloat("Player One Time", 0);
                PlayerPrefs.SetInt("PlayerControllingCharacter", 1);
                SceneManager.LoadScene("RoundStart");
            }
        }
    }

    /// <summary>
    /// Subtracts 5 seconds but never goes below 0: 12 becomes 7, and 3.2 becomes 0.
    /// </summary>
    public void penalizaJogador()
    {
        timeLeft = (timeLeft - 5 < 0 ? 0 : timeLeft - 5);
    }
}
