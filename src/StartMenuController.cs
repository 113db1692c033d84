using UnityEngine;
using UnityEngine.SceneManagement;
using XboxCtrlrInput;

public class StartMenuController : MonoBehaviour {

	public XboxController controller;

	// Use this for initialization
	void Start () {

		// Every visit to the menu resets scores, item counts and round to 1 for a fresh match.
		PlayerPrefs.SetInt ("PlayerControllingCharacter", 1);
		PlayerPrefs.SetInt ("Player One Score", 0);
		PlayerPrefs.SetInt ("Player Two Score", 0);
		PlayerPrefs.SetInt("CurrentRound",1);
		PlayerPrefs.SetInt("Player One Itens Pegos",0);
		PlayerPrefs.SetInt("Player Two Itens Pegos",0);

		SoundManager.instance.PlayMenuMusic();

	}

	// Update is called once per frame
	void FixedUpdate () {
		// Controller Any reads the Xbox pads, and any other value uses keyboard buttons.
		if (controller == XboxController.Any) {
			if (XCI.GetButton(XboxButton.A)) {
				SceneManager.LoadScene ("Tutorial");  
			}

			if (XCI.GetButton(XboxButton.X)) {
				SceneManager.LoadScene ("Creditos");
			}
		} else {
			//teclado
			if (Input.GetButton ("Submit")) {
				SceneManager.LoadScene ("MainGame");
			}

			if (Input.GetButton("Jump")) {
				SceneManager.LoadScene ("Creditos");
			}
		}
	}
}
