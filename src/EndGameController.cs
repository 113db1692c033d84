/*
 * Returns to the StartMenu scene when A is held on any pad, provided the controller field is set
 * to Any.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using XboxCtrlrInput;

public class EndGameController : MonoBehaviour
{
    public XboxController controller;
    // Use this for initialization
    void Start()
    {
        print("Start ENDGAME");
    }

    void FixedUpdate()
    {
        if ((controller == XboxController.Any) && XCI.GetButton(XboxButton.A))
        {
            SceneManager.LoadScene("StartMenu");

        }
    }
}
