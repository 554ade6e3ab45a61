/*
 * Rightward counterpart of the ruin piece: it spawns the next piece only while the level runs in
 * direction 1, and returns itself to its own pool once the player is well past it. On enable it
 * shows one decoration, 2 units to the right and flipped at random, avoiding the index last used
 * by any instance through the static Mark. A coroutine returns pieces that are more than 120 units
 * away.
 */
using System.Collections;
using UnityEngine;

public class Spawn_Ruins_R : MonoBehaviour
{
    public GameObject[] Platform_Dachi;
    public int Fortune = 48763;
    
    private GameObject Platform;
    
    private Transform My_Transform;
    public Transform Spawn_Point;
 

    private Transform Platform_Transform;

    

    public static int Mark;
    public bool Run_Once;
    private float Pos_y;

    public float Distance;
    public float Far;

    
    
    private void Awake()
    {
        Run_Once = false;
        My_Transform = transform;
        Spawn_Point = Spawn_Point.transform;
    }
    
    void Update()
    {
        if (Player_Control.Player_Die)
        {
            return;
        }


        if (Level_Manager.Level_Direction == 0)
        {
            Distance = My_Transform.position.y - Level_Manager.MinnaNoPlayerPosition.y;
        }
        // For direction 2 nothing here updates Distance, so it keeps its last value.
        if (Level_Manager.Level_Direction == 1)
        {
            Distance = Level_Manager.MinnaNoPlayerPosition.x - My_Transform.position.x;
        }


        // This fires earlier than the vertical piece: with Far = 20 it spawns once Distance passes
        // -30.
        if (Distance > -Far * 1.5f && !Run_Once && Level_Manager.Level_Direction == 1)
        {
            ComponentGetter.Pool_RuinsR.GetOne(Spawn_Point.position, Quaternion.identity, Vector3.one);
            Run_Once = true;
        }

        if (Distance > Far * 2)
        {
            PUT();
        }
    }

    private void PUT()
    {
        Run_Once = false;
        if (Platform != null)
        {
            // The shown decoration goes back to the origin and is hidden before the references are
            // cleared and the piece is pooled.
            Platform_Transform.position = new Vector3(0, 0, 0);
            Platform.SetActive(false);
        }
        Platform_Transform = null;
        Platform = null;
        ComponentGetter.Pool_RuinsR.PutBack(gameObject);
    }

    void OnEnable()
    {
        StartCoroutine("Die");
        Draw();
    }

    void Draw()
    {
        // Random.Range(0, 9) gives 0 to 8. Rerolling while the result matches Mark means
        // consecutive pieces never repeat a decoration.
        Fortune = Random.Range(0, 9);
        while (Fortune == Mark)
        {
            Fortune = Random.Range(0, 9);
        }

        Platform = Platform_Dachi[Fortune];
        Platform.SetActive(true);
        Platform_Transform = Platform.transform;
        // Random.Range(2f, 2f) always gives 2, so the decoration sits 2 units to the right. The
        // next line keeps the size of the x scale but picks its sign with a coin flip.
        Platform_Transform.position = My_Transform.position + new Vector3(Random.Range(2f, 2f), 0, 0);
        Platform_Transform.localScale = new Vector3(Mathf.Abs(Platform_Transform.localScale.x) * (Random.Range(0, 2) == 1 ? 1 : -1), Platform_Transform.localScale.y, 1);
        Mark = Fortune;
    }

    IEnumerator Die()
    {
        while (true)
        {
            // This runs every two seconds. A piece more than 120 units from the player on either
            // axis goes back to the pool.
            if (Mathf.Abs(My_Transform.position.x - Level_Manager.MinnaNoPlayerPosition.x) > 120 || Mathf.Abs(My_Transform.position.y - Level_Manager.MinnaNoPlayerPosition.y) > 120)
            {
                PUT();
            }
            yield return new WaitForSeconds(2f);
        }
    }
}
