/*
 * Starts a quick-time event on a player tagged jogador that touches this shot, picking the element
 * from the shot's own tag.
 */
using UnityEngine;
using XboxCtrlrInput;

public class TiroController : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void OnTriggerEnter2D(Collider2D collisor){
		
		if (collisor.tag == "jogador") {
			print ("tiro controller colidiu com jogador");
			print ("elemento " + gameObject.tag);
			// Stays 0 for an unmatched tag, or for planta against an airborne player, and then no
			// quick-time starts.
			int quickElement = 0;

			//if colliding with jogador grounded
			if (gameObject.tag == "planta" && collisor.gameObject.GetComponent<JogadorGameController>().grounded) {
				quickElement = 1;
			}

			if(gameObject.tag == "fogo"){
				quickElement = 2;
			}
			if(gameObject.tag == "gelo"){
				quickElement = 3;
			}
			if(gameObject.tag == "raio"){
				quickElement = 4;
			}
		

			if (quickElement != 0) {
				print ("colisao com elemento");
				collisor.gameObject.GetComponent<JogadorGameController> ().iniciaQuickTime (quickElement);
			}
		}
	}
}
