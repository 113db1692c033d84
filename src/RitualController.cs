/*
 * Gives each ritual a random type and a matching sprite when it starts. JogadorGameController
 * reads tipoRitual to check pickups and to count live rituals per type. It also sets seraDestruido
 * on a collected ritual so that ritual is left out of the count before its deferred destruction.
 */
using UnityEngine;

public class RitualController : MonoBehaviour
{

    public Sprite ritualAzul;
    public Sprite ritualVermelho;
    public Sprite ritualVerde;
    public bool seraDestruido;
    // 1 azul, 2 verde, 3 vermelho
    public int tipoRitual;

    private void Awake()
    {
        print("Awake");
    }

    void Start()
    {
        // Integer Random.Range excludes 4, so each type from 1 to 3 is equally likely.
        int randomTipo = Random.Range(1, 4);

        switch (randomTipo)
        {
            case 1:
                print("start 1");
                gameObject.GetComponent<SpriteRenderer>().sprite = ritualAzul;
                tipoRitual = 1;
                break;
            case 2:
                print("start 2");

                gameObject.GetComponent<SpriteRenderer>().sprite = ritualVerde;
                tipoRitual = 2;
                break;
            case 3:
                print("start 3");

                gameObject.GetComponent<SpriteRenderer>().sprite = ritualVermelho;
                tipoRitual = 3;
                break;
        }
    }

    void Update()
    {
    }
}
