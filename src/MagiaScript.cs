using UnityEngine;

public class MagiaScript : MonoBehaviour {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Removes this object; it takes no arguments so an animation event can call it.
    /// </summary>
    public void Destruir()
    {
        Destroy(gameObject);
    }
}
