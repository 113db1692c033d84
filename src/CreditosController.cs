/*
 * Returns to the StartMenu scene when B is held on any pad, but only while the controller field is
 * set to Any.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using XboxCtrlrInput;

public class CreditosController : MonoBehaviour {

    public XboxController controller;

    // Use this for initialization
    void Start () {
        
    }

    void FixedUpdate () {
        if ((controller == XboxController.Any) && XCI.GetButton(XboxButton.B))
        {
            SceneManager.LoadScene("StartMenu");
            SoundManager.instance.PlaysSelectSound();
        }
    }
}
