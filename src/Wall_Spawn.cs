/*
 * Spawns the next wall once the player's height drops below 5 units above this object. At start it
 * makes both child pieces spawn their ground. It schedules its own destruction a second after the
 * player is more than 20 units below it.
 */
using UnityEngine;

public class Wall_Spawn : MonoBehaviour {
    GameObject  Player;
    Transform   Spawn_Wall;

    public GameObject   Wall,
                        Wall_Child_1,
                        Wall_Child_2;

    public bool Run_Once;

	// Use this for initialization
	void Start () {
        Spawn_Wall  = transform.FindChild("Spawn_Wall");
        Player      = FindObjectOfType<Player_Control>().gameObject;

        Wall_Child_1.GetComponent<Ground_Spawn>().SPAWN_GROUND();
        Wall_Child_2.GetComponent<Ground_Spawn>().SPAWN_GROUND();
	}
	
	// Update is called once per frame
	void Update () {
        // Run_Once limits spawning to a single wall per segment, because Update checks this
        // condition every frame.
        if (Player.transform.position.y < transform.position.y + 5 && !Run_Once) {
            GameObject g = Instantiate(Wall, Spawn_Wall.position, Quaternion.identity);
            g.name = "Wall";
            Run_Once = true;
        }
        if (Player.transform.position.y < transform.position.y - 20) {
            // Invoke delays the destroy by one second, and the check repeats on each frame while
            // the player stays below.
            Invoke("DIE", 1f);
        }
	}

    void DIE () {
        Destroy(this.gameObject);
    }
}
