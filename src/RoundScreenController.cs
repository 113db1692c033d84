/*
 * Shows a three-second countdown before a round, then loads one of the scenes listed in
 * gameScreens at random.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using XboxCtrlrInput;

public class RoundScreenController : MonoBehaviour
{

    private float timeLeft;
    public Text roundTimer;
    private int roundCount = 3;
    private bool roundFinalizado;
    public string[] gameScreens;
    // Use this for initialization
    void Start()
    {
        timeLeft = roundCount;
        roundTimer.text = roundCount.ToString();
        SoundManager.instance.PlayGameMusic();
    }

    // Update is called once per frame
    void Update()
    {
        if (!roundFinalizado)
        {
            timeLeft -= Time.deltaTime;
            // The display is rounded, so 2.6 shows 3 and 0.4 shows 0.
            roundTimer.text = Mathf.Round(timeLeft).ToString();
            if (timeLeft < 0)
            {
                timeLeft = 0;
                // Integer Random.Range excludes the upper bound, so any entry of gameScreens can
                // be chosen.
                SceneManager.LoadScene(gameScreens[Random.Range(0, gameScreens.Length)]);
            }
        }
    }
}
