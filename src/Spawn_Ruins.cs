/*
 * Pooled ruin piece for vertical runs that, once the player comes within Far of it, takes one more
 * ruin piece from the pool at its spawn point, and goes back to the pool when the player is far
 * past it. Each time it is enabled it turns on one decoration from Platform_Dachi, placed beside
 * it. The static Mark is shared by every instance, so two pieces in a row never show the same
 * decoration. A two-second check also returns pieces that are more than 80 units away from the
 * player.
 */
using System.Collections;
using UnityEngine;

public class Spawn_Ruins : MonoBehaviour
{
    public GameObject[] Platform_Dachi;
    public int Fortune = 48763;
    public GameObject Platform;
    private Transform My_Transform;
    public Transform Spawn_Point;
    public Transform Spawn_Point_U;

    private Transform Selected_SpawnPoint;


    private Transform Platform_Transform;


    public static int Mark;
    public bool Run_Once;
    private float Pos_x;



    public float Distance;
    public float Far;



    private void Awake()
    {
        Run_Once = false;
        My_Transform = transform;
    }

    void Update()
    {
        if (Player_Control.Player_Die)
        {
            return;
        }

        // Distance is positive once the player has gone past this piece along the run: down for
        // direction 0, right for 1, up for 2.
        if (Level_Manager.Level_Direction == 0)
        {
            Distance = My_Transform.position.y - Level_Manager.MinnaNoPlayerPosition.y;
        }
        else if (Level_Manager.Level_Direction == 1)
        {
            Distance = Level_Manager.MinnaNoPlayerPosition.x - My_Transform.position.x;
        }
        else if (Level_Manager.Level_Direction == 2)
        {
            Distance = Level_Manager.MinnaNoPlayerPosition.y - My_Transform.position.y;
        }

        // With Far = 20, a player 21 units below gives Distance 21 > -20, so the next piece
        // spawns. Run_Once stops it from spawning twice. Direction 1 never spawns here.
        if (Distance > -Far && !Run_Once)
        {
            if (Level_Manager.Level_Direction == 0 || Level_Manager.Level_Direction == 2)
            {
                if (Level_Manager.Level_Direction == 0)
                {
                    Selected_SpawnPoint = Spawn_Point;
                }
                else
                {
                    Selected_SpawnPoint = Spawn_Point_U;
                }
                ComponentGetter.Pool_Ruins.GetOne(Selected_SpawnPoint.position, Quaternion.identity, Vector3.one);
                Run_Once = true;
            }
        }

        // Far = 20 returns the piece once Distance passes 40.
        if (Distance > Far * 2)
        {
            PUT();
        }
    }

    void PUT()
    {
        // Clearing Run_Once and moving the decoration back to the origin lets a reused piece start
        // over.
        Run_Once = false;
        if (Platform != null)
        {
            Platform_Transform.position = new Vector3(0, 0, 0);
            Platform.SetActive(false);
        }
        Platform_Transform = null;
        Platform = null;
        ComponentGetter.Pool_Ruins.PutBack(gameObject);
    }

    void OnEnable()
    {
        StartCoroutine("Die");
        Draw();
    }

    void Draw()
    {
        // Random.Range(0, 9) gives 0 to 8, so Platform_Dachi needs at least nine entries.
        // Rerolling while the result equals Mark keeps the last shown index from coming up again.
        Fortune = Random.Range(0, 9);
        while (Fortune == Mark)
        {
            Fortune = Random.Range(0, 9);
        }

        Platform = Platform_Dachi[Fortune];
        Platform.SetActive(true);
        Platform_Transform = Platform.transform;
        // The decoration goes 3 units to the left or right. Random.Range(2f, 2f) always gives 2,
        // so it sits 2 units higher.
        if (Random.Range(0, 2) == 0)
        {
            Pos_x = -3;
        }
        else
        {
            Pos_x = 3;
        }

        Platform_Transform.position = My_Transform.position + new Vector3(Pos_x, Random.Range(2f, 2f), 0);

        // The x scale takes the opposite sign of the side, which mirrors it. At Pos_x = -3 the
        // scale is +|x|; at +3 it is -|x|.
        Platform_Transform.localScale = new Vector3(-1 * Mathf.Sign(Pos_x) * Mathf.Abs(Platform_Transform.localScale.x), Platform_Transform.localScale.y, 1);

        Mark = Fortune;
    }

    IEnumerator Die()
    {
        while (true)
        {
            // This check runs every two seconds, not every frame. It catches pieces that are more
            // than 80 units away on either axis.
            if (Mathf.Abs(My_Transform.position.x - Level_Manager.MinnaNoPlayerPosition.x) > 80 || Mathf.Abs(My_Transform.position.y - Level_Manager.MinnaNoPlayerPosition.y) > 80)
            {
                PUT();
            }
            yield return new WaitForSeconds(2f);
        }
    }
}
