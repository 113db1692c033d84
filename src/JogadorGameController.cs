/*
 * Drives the character that collects rituals and defends against the target's elements. Start
 * picks the pad matching PlayerControllingCharacter and sets, through mudaCorPersonagem, the color
 * of the ritual type to collect. FixedUpdate moves and jumps the character and, while a quick time
 * started by iniciaQuickTime runs, watches for the matching defense button. ElementTimer and
 * JogadorParalizadoTimer are single enumerators built in Start and resumed with StartCoroutine. A
 * missed defense hands over from the first timer to the second, which freezes input for a few
 * seconds. Collecting the right ritual counts it in PlayerPrefs and picks a new color, and when
 * none is left GameController.finishRound ends the turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using XboxCtrlrInput;

public class JogadorGameController : MonoBehaviour
{
    /// <summary>
    /// These are reset values for the defense and paralysis counters. Because a counter must drop
    /// below zero in one-second steps, they give about 3 and 4 seconds.
    /// </summary>
    static float timeToDefend = 2f;
    static float tempoParalizado = 3f;
    private Transform PlayerTransform;
    private Rigidbody2D _rigidBody;

    public float jumpSpeed = 20;
    public float speed = 5;
    public float gravity = 10;
    public float maxVelocityChange = 10;
    public float jumpHeight = 2;
    public bool grounded;
    public XboxController controller;
    /// <summary>
    /// Holds the current attack's element, 1 to 4, which the quick time check maps to A, B, X and
    /// Y.
    /// </summary>
    private int elementNumber;

    private float checkInterval = 1;
    private float varTimeToDefend = timeToDefend;
    private IEnumerator elementTimerCoroutine;
    private bool quickTimeRolando = false;
    private bool naoSeDefendeu = false;

    private IEnumerator timerJogadorParalizado;

    private float checkIntervalTempoParalizado = 1;
    private float varTempoParalizado = tempoParalizado;
    private bool jogadorParalizado = false;

    private bool animacaoParalizado = false;
    public Sprite ritualAlvoAzul;
    public Sprite ritualAlvoVermelho;
    public Sprite ritualAlvoVerde;
    /// <summary>
    /// Holds the ritual type, 1 to 3, that the character must touch; mudaCorPersonagem chooses it.
    /// </summary>
    private int tipoRitualAlvo;
    /// <summary>
    /// Counts only this scene's pickups, and the value written to PlayerPrefs replaces the stored
    /// one.
    /// </summary>
    private int totalRituaisPegos;
    public GameObject mGameController;
    private bool showMenu;
    public RuntimeAnimatorController animatorAmarelo;
    public RuntimeAnimatorController animatorAzul;
    public RuntimeAnimatorController animatorVermelho;
    private Animator playerAnimator;
    public GameObject dicaDefesaJogador;
    public Sprite botaoA;
    public Sprite botaoB;
    public Sprite botaoY;
    public Sprite botaoX;

    /// <summary>
    /// The character is clamped to this ±8.5 by ±4.5 box after every movement step.
    /// </summary>
    private float minXPosition = -8.5f;
    private float maxXPosition = 8.5f;
    private float minYPosition = -4.5f;
    private float maxYPosition = 4.5f;

    void Start()
    {
        PlayerTransform = GetComponent<Transform>();
        _rigidBody = GetComponent<Rigidbody2D>();
        _rigidBody.freezeRotation = true;
        elementTimerCoroutine = ElementTimer();
        timerJogadorParalizado = JogadorParalizadoTimer();
        playerAnimator = GetComponent<Animator>();
        mudaCorPersonagem();
        int playerControllingCharacter = PlayerPrefs.GetInt("PlayerControllingCharacter");
        // Player 1 takes the first pad here while AlvoGameController gives the target the second,
        // and the other way round for player 2.
        controller = playerControllingCharacter == 1 ? XboxController.First : XboxController.Second;
        print("Iniciando partida com o jogador " + playerControllingCharacter);
        // The defense hint stays hidden until iniciaQuickTime shows it.
        dicaDefesaJogador.gameObject.SetActive(false);
    }
    float CalculateJump()
    {
        // Launch speed comes from jumpHeight and gravity: with the defaults 2 and 10 it is
        // sqrt(60), about 7.75.
        float jump = Mathf.Sqrt(3f * jumpHeight * gravity);
        return jump;
    }
    // GAMBIARRA PRA PODER PULAR NAS PLATAFORMAS MULTIPLAS
    void OnCollisionStay2D()
    {
        // Any contact at all, including a wall or ceiling, marks the character as grounded.
        grounded = true;
    }

    private void OnTriggerEnter2D(Collider2D collisor)
    {
        // A wrong type costs 5 seconds through penalizaJogador and the ritual stays, so touching
        // it again costs another 5.
        if (collisor.tag == "ritual")
        {
            if (collisor.gameObject.GetComponent<RitualController>().tipoRitual == tipoRitualAlvo)
            {
                // Destroy only takes effect at the end of the frame, so FindGameObjectsWithTag
                // would still find this ritual; seraDestruido makes mudaCorPersonagem skip it.
                collisor.gameObject.GetComponent<RitualController>().seraDestruido = true;
                Destroy(collisor.gameObject);
                incrementaItensPegos();
                mudaCorPersonagem();
            }
            else
            {
                mGameController.GetComponent<GameController>().penalizaJogador();
            }
        }
    }

    void Update()
    {
        // Pause toggles on this character's own pad. Update is used because FixedUpdate stops
        // while Time.timeScale is 0.
        if (XCI.GetButtonDown(XboxButton.Start, controller))
        {
            Time.timeScale = Time.timeScale == 1 ? 0 : 1;
            showMenu = !showMenu;
        }
    }

    void FixedUpdate()
    {
        // While paralyzed, movement, jumps, the manual gravity force, the clamp and the defense
        // check are all skipped.
        if (!jogadorParalizado)
        {

            // Calculate how fast we should be moving
            Vector2 targetVelocity = new Vector2(0, XCI.GetAxis(XboxAxis.LeftStickX, controller));
            targetVelocity = PlayerTransform.TransformDirection(targetVelocity);
            targetVelocity *= jumpSpeed;

            // Apply a force that attempts to reach our target velocity
            Vector2 velocity = _rigidBody.velocity;
            // The stick value lands in y and the y change is zeroed. With an unrotated transform
            // the target x is 0, so the impulse pulls horizontal velocity toward zero, by at most
            // maxVelocityChange per step; sideways motion comes from Translate below.
            Vector2 velocityChange = (targetVelocity - velocity);
            velocityChange.x = Mathf.Clamp(velocityChange.x, -maxVelocityChange, maxVelocityChange);
            velocityChange.y = 0;
            _rigidBody.AddForce(velocityChange, ForceMode2D.Impulse);

            // Start always assigns First or Second, so the keyboard branch runs only if controller
            // is set to something else.
            if (controller == XboxController.First || controller == XboxController.Second)
            {
                if (XCI.GetButton(XboxButton.A, controller))
                {
                    if (grounded)
                    {
                        _rigidBody.velocity = new Vector2(velocity.x, CalculateJump());
                        grounded = false;
                        GetComponent<Animator>().SetBool("playerPulando", true);
                        SoundManager.instance.PlaysJumpSound();
                    }
                }
                if (XCI.GetButton(XboxButton.B, controller))
                {
                    // During a quick time these buttons are left to the defense check below, which
                    // also resets the quick time state.
                    if (!quickTimeRolando)
                        GetComponent<Animator>().SetBool("playerDefesaFogo", true);

                }
                if (XCI.GetButton(XboxButton.X, controller))
                {
                    if (!quickTimeRolando)
                        GetComponent<Animator>().SetBool("playerDefesaGelo", true);

                }
                if (XCI.GetButton(XboxButton.Y, controller))
                {
                    if (!quickTimeRolando)
                        GetComponent<Animator>().SetBool("playerDefesaRaio", true);
                }
                // A full stick moves speed units per second directly on the transform, alongside
                // the physics velocity.
                transform.Translate(Vector3.right * XCI.GetAxis(XboxAxis.LeftStickX, controller) * speed * Time.deltaTime);



            }
            else
            {
                // Jump
                if (Input.GetButton("Jump") && grounded)
                {
                    _rigidBody.velocity = new Vector2(velocity.x, CalculateJump());
                    grounded = false;
                    SoundManager.instance.PlaysJumpSound();

                }

                if (Input.GetKey(KeyCode.A))
                {
                    transform.Translate(Vector3.left * speed * Time.deltaTime);
                }
                if (Input.GetKey(KeyCode.D))
                {
                    transform.Translate(Vector3.right * speed * Time.deltaTime);
                }
                if (Input.GetKey(KeyCode.P))
                {
                    Time.timeScale = Time.timeScale == 1 ? 0 : 1;
                }

            }


            // We apply gravity manually for more tuning control
            _rigidBody.AddForce(new Vector3(0, -gravity * _rigidBody.mass, 0));

            // The clamp runs after all forces and translations, so nothing in this step can leave
            // the character outside the box.
            Vector3 v3 = transform.position;
            v3.x = Mathf.Clamp(v3.x, minXPosition, maxXPosition);
            v3.y = Mathf.Clamp(v3.y, minYPosition, maxYPosition);
            transform.position = v3;

            if (quickTimeRolando)
            {
                // defendeu 1- Pulou
                // 2- Fogo 3- Gelo 4- Raio

                if (elementNumber >= 1 && elementNumber <= 4 && XCI.GetButton(elementNumber == 1 ? XboxButton.A : (elementNumber == 2 ? XboxButton.B : (elementNumber == 3 ? XboxButton.X : XboxButton.Y)), controller))
                {
                    // A stopped enumerator keeps its place, and iniciaQuickTime resets the counter
                    // before resuming it.
                    StopCoroutine(elementTimerCoroutine);
                    varTimeToDefend = timeToDefend;
                    quickTimeRolando = false;
                    jogadorParalizado = false;
                    animacaoParalizado = false;
                    dicaDefesaJogador.gameObject.SetActive(false);
                    if (elementNumber == 1)
                        GetComponent<Animator>().SetBool("playerPulando", true);


                    else if (elementNumber == 2)
                        GetComponent<Animator>().SetBool("playerDefesaFogo", true);
                    else if (elementNumber == 3)
                        GetComponent<Animator>().SetBool("playerDefesaGelo", true);

                    else if (elementNumber == 4)
                        GetComponent<Animator>().SetBool("playerDefesaRaio", true);
                }
            }

        }
    }
    /// <summary>
    /// From 2 the counter reads 1, 0 and -1 after successive one-second waits, so the player has
    /// about three seconds to defend.
    /// </summary>
    IEnumerator ElementTimer()
    {

        while (true)
        {
            varTimeToDefend -= checkInterval;
            yield return new WaitForSeconds(checkInterval);
            if (varTimeToDefend < 0)
            {
                StopCoroutine(elementTimerCoroutine);
                varTimeToDefend = timeToDefend;
                quickTimeRolando = false;
                // A missed defense freezes the character and hands over to the paralysis timer,
                // whose counter is reset to 3 first.
                jogadorParalizado = true;
                dicaDefesaJogador.gameObject.SetActive(false);
                // animacao para levar dano, timer de 3 seg paralizado


                varTempoParalizado = tempoParalizado;
                StartCoroutine(timerJogadorParalizado);

            }
        }
    }

    /// <summary>
    /// From 3 the counter falls to -1 over four one-second waits. The damage animation for elements
    /// 2 to 4 starts after the first wait, animacaoParalizado keeps it from restarting, and element
    /// 1 has no damage animation.
    /// </summary>
    IEnumerator JogadorParalizadoTimer()
    {

        while (true)
        {
            varTempoParalizado -= checkIntervalTempoParalizado;
            yield return new WaitForSeconds(checkIntervalTempoParalizado);
            if ((elementNumber == 2) && !animacaoParalizado)
            {
                animacaoParalizado = true;
                GetComponent<Animator>().SetBool("playerDanoFogo", true);
            }
            else if ((elementNumber == 3) && !animacaoParalizado)
            {
                animacaoParalizado = true;
                GetComponent<Animator>().SetBool("playerDanoGelo", true);
            }
            else if ((elementNumber == 4) && !animacaoParalizado)
            {
                animacaoParalizado = true;
                GetComponent<Animator>().SetBool("playerDanoRaio", true);

            }

            if (varTempoParalizado < 0)
            {
                StopCoroutine(timerJogadorParalizado);
                varTempoParalizado = tempoParalizado;
                // The release restores movement and allows the next attack's damage animation.
                jogadorParalizado = false;
                animacaoParalizado = false;
            }
        }
    }

    /// <summary>
    /// A solid collision removes a ritual without the type check, item count or color change done
    /// in OnTriggerEnter2D.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "ritual")
        {
            print("pegou");

            Destroy(collision.gameObject);
        }
    }

    /// <summary>
    /// Resetting the counter before resuming the shared enumerator gives each attack the full
    /// defense time. For values outside 1 to 4 the hint keeps its previous sprite and no button can
    /// defend, so the timer runs out.
    /// </summary>
    public void iniciaQuickTime(int tipoElemento)
    {
        print("elemento atacando " + tipoElemento);
        elementNumber = tipoElemento;
        varTimeToDefend = timeToDefend;
        StartCoroutine(elementTimerCoroutine);
        quickTimeRolando = true;

        // GAMBIARRA PARA MOSTRAR O BOTAO DEFESA
        if (elementNumber == 1)
        {
            dicaDefesaJogador.GetComponent<SpriteRenderer>().sprite = botaoA;
        }
        else if (elementNumber == 2)
        {
            dicaDefesaJogador.GetComponent<SpriteRenderer>().sprite = botaoB;
        }
        else if (elementNumber == 3)
        {
            dicaDefesaJogador.GetComponent<SpriteRenderer>().sprite = botaoX;

        }
        else if (elementNumber == 4)
        {
            dicaDefesaJogador.GetComponent<SpriteRenderer>().sprite = botaoY;

        }
        dicaDefesaJogador.gameObject.SetActive(true);
    }

    void mudaCorPersonagem()
    {
        GameObject[] ritualObj = GameObject.FindGameObjectsWithTag("ritual");

        // Checa se ainda existe rituais na partida e conta a quantidade
        int[] count = { 0, 0, 0, 0, 0 };

        bool existeRitual = false;
        // The count array is indexed by tipoRitual, so slots 1 to 3 hold the live counts. Rituals
        // already flagged seraDestruido are skipped.
        foreach (GameObject rit in ritualObj)
        {
            if (!rit.GetComponent<RitualController>().seraDestruido)
            {
                existeRitual = true;
                count[rit.GetComponent<RitualController>().tipoRitual] = count[rit.GetComponent<RitualController>().tipoRitual] + 1;
            }
        }
        if (existeRitual)
        {
            // Integer Random.Range excludes 4, so rolls are 1 to 3, repeated until a type with a
            // live ritual comes up. For example, counts {0,2,0,1,0} end on 1 or 3.
            int randomNumber = Random.Range(1, 4);
            while (count[randomNumber] == 0)
            {
                randomNumber = Random.Range(1, 4);
            }
            tipoRitualAlvo = randomNumber;

            // Type 1 uses the blue controller, 2 the yellow one and 3 the red one.
            switch (randomNumber)
            {
                case 1:
                    playerAnimator.runtimeAnimatorController = animatorAzul;
                    break;
                case 2:
                    playerAnimator.runtimeAnimatorController = animatorAmarelo;
                    break;
                case 3:
                    playerAnimator.runtimeAnimatorController = animatorVermelho;
                    break;

            }
        }
        else
        {
            // When no live ritual is left, this player's turn ends with the time still on the
            // clock.
            mGameController.GetComponent<GameController>().finishRound();
        }

    }

    void incrementaItensPegos()
    {
        // PlayerControllingCharacter picks the key, so each turn writes its own player's total for
        // the tie-break in GameController.
        totalRituaisPegos++;
        int playerControllingCharacter = PlayerPrefs.GetInt("PlayerControllingCharacter");
        if (playerControllingCharacter == 1)
        {
            PlayerPrefs.SetInt("Player One Itens Pegos", totalRituaisPegos);
        }
        else
        {
            PlayerPrefs.SetInt("Player Two Itens Pegos", totalRituaisPegos);
        }

    }


    /// <summary>
    /// These End methods clear the animator bools that this class sets to true and never clears
    /// anywhere else.
    /// </summary>
    public void EndPuloPlayer()
    {
        GetComponent<Animator>().SetBool("playerPulando", false);
    }
    public void EndDefesaFogo()
    {
        GetComponent<Animator>().SetBool("playerDefesaFogo", false);
    }

    public void EndDefesaGelo()
    {
        GetComponent<Animator>().SetBool("playerDefesaGelo", false);
    }

    public void EndDefesaRaio()
    {
        GetComponent<Animator>().SetBool("playerDefesaRaio", false);
    }

    public void EndDanoFogo()
    {
        print("EndDanoFogo");
        GetComponent<Animator>().SetBool("playerDanoFogo", false);
    }
    public void EndDanoGelo()
    {
        GetComponent<Animator>().SetBool("playerDanoGelo", false);
    }

    public void EndDanoRaio()
    {
        GetComponent<Animator>().SetBool("playerDanoRaio", false);
    }
}
