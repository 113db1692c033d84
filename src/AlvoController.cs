/*
 * Tracks whether this target's trigger overlaps an object tagged jogador. AlvoGameController reads
 * tocandoJogador to decide whether a shot hits, and swaps between the two sprites to show the
 * target ready or cooling down.
 */
using UnityEngine;

public class AlvoController : MonoBehaviour
{

    public bool tocandoJogador;
    public Sprite alvoGrande;
    public Sprite alvoPequeno;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D collisor)
    {
        if (collisor.tag == "jogador")
        {
            print("#2 bateu no jogador");
            tocandoJogador = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collisor)
    {
        if (collisor.tag == "jogador")
        {
            print("#4 bateu no jogador");
            tocandoJogador = false;
        }
    }
}
