/*
 * Moves an aiming target with a gamepad and casts elemental attacks with it. Start picks the pad
 * opposite to the one JogadorGameController uses. FixedUpdate then moves and clamps the target on
 * each physics step and reads the face buttons. A shot fired while AlvoController reports contact
 * spawns an element prefab and starts both timers, while a shot elsewhere only starts the
 * cooldown. ShootTimer restores the shot and the large sprite, and ElementTimer destroys the
 * spawned element; both are single enumerators built in Start and resumed by StartCoroutine, so
 * Start must run before any shot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XboxCtrlrInput;

public class AlvoGameController : MonoBehaviour
{

    public GameObject alvo;
    private Transform alvoTransform;
    private Vector3 newPosition;
    /// <summary>
    /// These are clamp bounds in world units, slightly wider than the ±8.5 by ±4.5 box that
    /// JogadorGameController keeps its character in.
    /// </summary>
    private float minXPosition = -8.6f;
    private float maxXPosition = 8.6f;
    private float minYPosition = -4.7f;
    private float maxYPosition = 4.7f;

    public XboxController controller;
    public float maxMoveSpeed;
    private IEnumerator shootTimerCoroutine;
    /// <summary>
    /// This is the counter for ShootTimer. Set to 3 before each restart, it reads 2, 1, 0 and -1
    /// after successive one-second waits, so the cooldown lasts roughly four seconds.
    /// </summary>
    public float timeLeft = 3f;
    private bool shootAvailable = true;
    public GameObject raioPrefrab;
    public GameObject fogoPrefrab;
    public GameObject geloPrefrab;
    public GameObject plantaPrefrab;
    private GameObject onScreenElement;
    private bool justShot = false;
    private IEnumerator elementTimerCoroutine;
    /// <summary>
    /// This is the counter for ElementTimer. From 2 it falls to 1, 0 and -1, so a spawned element
    /// lives for about three seconds.
    /// </summary>
    private float elementTimeLeft = 2f;
    // Use this for initialization
    void Start()
    {
        int playerControllingCharacter = PlayerPrefs.GetInt("PlayerControllingCharacter");
        // PlayerControllingCharacter 1 gives this target the second pad, and JogadorGameController
        // makes the opposite choice, so the two players swap roles between the two turns of a
        // round.
        controller = playerControllingCharacter == 1 ? XboxController.Second : XboxController.First;
        print("Iniciando partida com o jogador " + playerControllingCharacter);
        alvoTransform = alvo.GetComponent<Transform>();
        shootTimerCoroutine = ShootTimer();
        elementTimerCoroutine = ElementTimer();

    }

    void Update()
    {
        // Pause is read in Update because FixedUpdate stops running while Time.timeScale is 0 and
        // could never unpause there. Any scale other than 1 becomes 1.
        if (XCI.GetButtonDown(XboxButton.Start, controller))
        {

            Time.timeScale = Time.timeScale == 1 ? 0 : 1;

        }
    }

    void FixedUpdate()
    {
        float h = XCI.GetAxis(XboxAxis.LeftStickX, controller);
        float v = XCI.GetAxis(XboxAxis.LeftStickY, controller);
        // Position accumulates in newPosition, starting from the origin, rather than being read
        // back from the transform. A full stick moves maxMoveSpeed units per second.
        var x = newPosition.x + (h * maxMoveSpeed * Time.deltaTime);
        var y = newPosition.y + (v * maxMoveSpeed * Time.deltaTime);
        newPosition = new Vector3(x, y, -1);

        alvoTransform.position = newPosition;

        // The clamped position is copied back into newPosition, so the accumulator never runs past
        // the edges and the target responds at once when pushed back from a wall.
        Vector3 v3 = alvoTransform.position;
        v3.x = Mathf.Clamp(v3.x, minXPosition, maxXPosition);
        v3.y = Mathf.Clamp(v3.y, minYPosition, maxYPosition);
        v3.z = -1;
        alvoTransform.position = v3;
        newPosition = v3;
        // Mover o alvo controlado pelo Jogador das Trevas


        if (shootAvailable)
        {
            // Only one button acts per step, since A, B, X and Y are checked in that order. The
            // cooldown blocks all of them.
            if (XCI.GetButton(XboxButton.A, controller))
            {
                // A hit needs the target's trigger to overlap the player at this moment; otherwise
                // the button only spends the shot.
                if (alvo.GetComponent<AlvoController>().tocandoJogador)
                {
                    print("botao planta carnivora");
                    // The four-second cooldown outlasts the three-second element timer, so only
                    // one spawned element is kept here at a time.
                    onScreenElement = Instantiate(plantaPrefrab, newPosition, Quaternion.identity);
                    SoundManager.instance.PlaysPlantSound();
                    justShot = true;
                }
                else
                {
                    AtiraLongeDoJogador();
                }
            }
            else if (XCI.GetButton(XboxButton.B, controller))
            {
                if (alvo.GetComponent<AlvoController>().tocandoJogador)
                {
                    print("botao fogo");
                    onScreenElement = Instantiate(fogoPrefrab, newPosition, Quaternion.identity);
                    SoundManager.instance.PlaysFireSound();
                    justShot = true;

                }
                else
                {
                    AtiraLongeDoJogador();
                }
            }
            else if (XCI.GetButton(XboxButton.X, controller))
            {
                if (alvo.GetComponent<AlvoController>().tocandoJogador)
                {
                    print("botao gelo");
                    onScreenElement = Instantiate(geloPrefrab, newPosition, Quaternion.identity);
                    SoundManager.instance.PlaysIceSound();
                    justShot = true;
                }
                else
                {
                    AtiraLongeDoJogador();
                }
            }
            else if (XCI.GetButton(XboxButton.Y, controller))
            {
                if (alvo.GetComponent<AlvoController>().tocandoJogador)
                {
                    print("botao raio");
                    onScreenElement = Instantiate(raioPrefrab, newPosition, Quaternion.identity);
                    SoundManager.instance.PlaysElectricSound();
                    justShot = true;
                }
                else
                {
                    AtiraLongeDoJogador();
                }
            }
        }

        // Funnelling the four hit branches through justShot keeps the sprite change and both timer
        // restarts in one place.
        if (justShot)
        {
            alvo.GetComponent<SpriteRenderer>().sprite = alvo.GetComponent<AlvoController>().alvoPequeno;
            // The same enumerator instances are restarted each time, so the timers resume their
            // loops rather than starting fresh coroutines, and their counters are set again here.
            timeLeft = 3f;
            StartCoroutine(shootTimerCoroutine);
            elementTimeLeft = 2f;
            StartCoroutine(elementTimerCoroutine);
            shootAvailable = false;
            justShot = false;
        }

    }

    // Muda o Sprite do Alvo e torna o ataque indisponivel por alguns segundos
    private void AtiraLongeDoJogador()
    {
        // A miss shows the small sprite and starts only the cooldown. No element is spawned, so
        // ElementTimer is left alone.
        alvo.GetComponent<SpriteRenderer>().sprite = alvo.GetComponent<AlvoController>().alvoPequeno;
        timeLeft = 3f;
        StartCoroutine(shootTimerCoroutine);
        shootAvailable = false;
    }

    /// <summary>
    /// The counter is decremented before each one-second wait and checked after it, so it takes
    /// four waits from 3 before the reset runs.
    /// </summary>
    IEnumerator ShootTimer()
    {
        while (true)
        {

            timeLeft--;
            yield return new WaitForSeconds(1);
            if (timeLeft < 0)
            {
                print("stop courotine");
                // Stopping from inside lets the rest of this pass finish, so the reset values
                // below still apply. The same enumerator is resumed by the next shot.
                StopCoroutine(shootTimerCoroutine);
                shootAvailable = true;
                alvo.GetComponent<SpriteRenderer>().sprite = alvo.GetComponent<AlvoController>().alvoGrande;
                timeLeft = 3f;
            }
        }

    }

    IEnumerator ElementTimer()
    {

        while (true)
        {
            elementTimeLeft--;
            yield return new WaitForSeconds(1);
            if (elementTimeLeft < 0)
            {
                print("stop courotine element");
                StopCoroutine(elementTimerCoroutine);
                Destroy(onScreenElement);
                elementTimeLeft = 2f;
            }
        }
    }
}
