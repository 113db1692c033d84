using UnityEngine;
using UnityEngine.SceneManagement;
using XboxCtrlrInput;

public class TutorialController : MonoBehaviour {

	public XboxController controller;

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// Only controller Any with button A leaves the tutorial.
		if(controller == XboxController.Any && XCI.GetButton(XboxButton.A)){
			SceneManager.LoadScene ("RoundStart");  
		}
	


	}
}
