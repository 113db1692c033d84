using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class SplashScreenController : MonoBehaviour {

	private float timeLeft;
	bool roundFinalizado;
	int roundCount = 3;

	// Use this for initialization
	void Start () {
		// The round count doubles as the splash length in seconds, which is about 3.
		timeLeft = roundCount;
	}

	// Update is called once per frame
	void Update () {
		if (!roundFinalizado) {
			timeLeft -= Time.deltaTime;
			if (timeLeft < 0) {
				timeLeft = 0;
				SceneManager.LoadScene ("StartMenu");  
			}
		}
	}
}
