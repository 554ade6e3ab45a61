/*
 * Builds platforms on vertical levels through a chain of pooled spawners. In directions 0 and 2,
 * each spawner asks Pool_Platform for the next one once the player is within Far. It returns
 * itself past 2×Far, or when the check every two seconds finds the player more than 80 units away.
 * On each enable, Draw may place the level's shelter and then shows one Platform_Dachi child,
 * never the index in the static Mark left by the previous draw.
 */
using UnityEngine;
using System.Collections;

public class Spawn_Platform : MonoBehaviour
{
    public GameObject[] Platform_Dachi;
    public GameObject[] Shelter_Dachi;
    public GameObject Platform;
    public GameObject Platform_Bouncing;

    Transform My_Transform;

    public Transform Spawn_Point; //平行 D
    public Transform Spawn_Point_U; //平行 U

    Transform Selected_SpawnPoint;
    Transform Platform_Transform;
    /// <summary>
    /// Last child index drawn by any Spawn_Platform; the next draw rerolls until it gets a
    /// different one.
    /// </summary>
    public static int Mark;

    public bool Run_Once = false;
    public bool OwnTheShelter;

    float Pos_x;
    /// <summary>
    /// Kept per instance through pooling, and Draw_Down reads the previous value. 48763 lies
    /// outside 0–2, so a fresh spawner may take the side-platform branch.
    /// </summary>
    public int Fortune = 48763;

    public float Distance; //距離
    public float Far; // 遠い

    void Awake()
    {
        My_Transform = transform;
    }

    void Update()
    {
        if (Player_Control.Player_Die) return;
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

        
       
        if (Distance > -(Far) && !Run_Once && (Level_Manager.Level_Direction == 0 || Level_Manager.Level_Direction == 2))
        {
            GET();
        }
       
        if (Distance > Far * 2)
        {
            PUT();
        }
    }

    void GET()
    {
        if (Level_Manager.BossBattle)
        {
           // In a boss fight, the next spawner goes half the spawn point's local offset closer.
           // After a shelter, it goes 1.2 or 1.3 times that offset further out.
           ComponentGetter.Pool_Platform.GetOne(Selected_SpawnPoint.position - (Selected_SpawnPoint.localPosition * 0.5f), Quaternion.identity, Vector3.one);
        }else if (OwnTheShelter) {

            if (Level_Manager.Level_Direction == 0)
            {
                ComponentGetter.Pool_Platform.GetOne(Selected_SpawnPoint.position + (Selected_SpawnPoint.localPosition * 1.2f), Quaternion.identity, Vector3.one);
            }
            else
            {
               
                ComponentGetter.Pool_Platform.GetOne(Selected_SpawnPoint.position + (Selected_SpawnPoint.localPosition * 1.3f), Quaternion.identity, Vector3.one);

            }

        }else
        {
            ComponentGetter.Pool_Platform.GetOne(Selected_SpawnPoint.position, Quaternion.identity, Vector3.one);
        }

        Run_Once = true;
    }

    void PUT()
    {
        Run_Once = false;
        OwnTheShelter = false;

        if (Platform_Bouncing.activeSelf) {
            Platform_Bouncing.SetActive(false);
        }

        if (Platform != null)
        {
            Platform.SetActive(false);
        }
        // Deactivation also stops the Die coroutine, and the next OnEnable starts a new one.
        ComponentGetter.Pool_Platform.PutBack(this.gameObject);
    }

    void OnEnable()
    {
        StartCoroutine("Die");
        Draw();
    }

    void Draw() //正体はこれ
    {
        // The shelter appears once per progress step. It needs Level_Progress equal to
        // Shelter_SpawnPos and not 0, no earlier run, no ignore flag, and unsold shop sprites.
        // Setting Shelter_RunOnce keeps other spawners from placing a second one.
        if(Spawn_Wall.Shelter_Ignore == false && Spawn_Wall.Shelter_SpawnPos == Level_Manager.Level_Progress && 
            Spawn_Wall.Shelter_RunOnce == false && Level_Manager.Level_Progress != 0)
        {
            if (Event_System.Selled_HowMuch < Shop_Manager.Instance.Selling_Sprites.Length) { 
            OwnTheShelter = false;

            Spawn_Shelter();
            Spawn_Wall.Shelter_RunOnce = true;
            }
        }

        if (Level_Manager.Level_Direction == 0)
        {
            Selected_SpawnPoint = Spawn_Point;
        }
        else
        {
            Selected_SpawnPoint = Spawn_Point_U;
        }



        if (Level_Manager.Level_Direction == 0)
        {
            Draw_Down();
        }
        else if (Level_Manager.Level_Direction == 2)
        {
            Draw_Up();
        }
    }

    void Draw_Down()
    {

       

            // Three in four draws place a side platform (indices 0–2). A spawner whose previous
            // draw was already a side platform takes a platform from 3–8 instead.
            if (Random.Range(0, 4) != 0 && Fortune != 0 && Fortune != 1 && Fortune != 2) {

                while (true) {
                    Fortune = Random.Range(0, 3);

                    if (Fortune == Mark)
                    {
                        continue;
                    }

                    break;
                }
                 

                Platform = Platform_Dachi[Fortune];
                Platform.SetActive(true);
                Platform_Transform = Platform.transform;
                // rot 
                if (Random.Range(0, 2) == 0)
                {
                    Pos_x = -2.55f;
                }
                else
                {
                    Pos_x = 2.55f;
                }

            if (Level_Manager.BossBattle == false) { 
                // Side platforms sit 2.55 units left or right, with a y offset between -2 and 0.5.
                // In a boss fight, y is zero and local y is then forced to 0. The x scale of
                // -sign(Pos_x) mirrors the platform, so at +2.55 it becomes -1.
                Platform_Transform.position = My_Transform.position + new Vector3(Pos_x,
                    (Level_Manager.Level_Direction == 0 ? Random.Range(-2, 0.5f) : 0), 0);
            } else {
                Platform_Transform.position = My_Transform.position + new Vector3(Pos_x, 0, 0);
            }


            if (Level_Manager.BossBattle) {
                Platform_Transform.localPosition = new Vector3(Platform_Transform.localPosition.x,
                    0, Platform_Transform.localPosition.z);
            }

            //scale
            Platform_Transform.localScale = new Vector3(-1 * Mathf.Sign(Pos_x), 1, 1);
        }
        else
        {
                while (true) {
                    Fortune = Random.Range(3, 9);

                    if (Fortune == Mark)
                    {
                        continue;
                    }

                    break;
                }

                Platform_Dachi[Fortune].SetActive(true);
                Platform = Platform_Dachi[Fortune];
                Platform_Transform = Platform.transform;
                Platform_Transform.localScale = Vector3.one;
                Pos_x = 2;

            if (Level_Manager.BossBattle == false) { 
            // Random.Range(0.5f, 0.5f) returns 0.5, so these platforms sit half a unit up, with x
            // within ±2.
            Platform_Transform.position = My_Transform.position + new Vector3(Random.Range(-Pos_x, Pos_x),
                (Level_Manager.Level_Direction == 0 ? Random.Range(0.5f, 0.5f) : 0), 0);
            } else {
                Platform_Transform.position = My_Transform.position + new Vector3(Random.Range(-Pos_x, Pos_x), 0, 0);
            }

            if (Level_Manager.BossBattle) {
                Platform_Transform.localPosition = new Vector3(Platform_Transform.localPosition.x,
                    0, Platform_Transform.localPosition.z);
            }
        }
        Mark = Fortune;
    }

    void Draw_Up()
    {
            // Draws 4–11 and rerolls 4–9 on a repeat of Mark. Anything above 8 becomes 9, so a
            // first draw of 9, 10 or 11 (three of eight values) gives child 9.
            Fortune = Random.Range(4, 12);

            while (Fortune == Mark) {
                Fortune = Random.Range(4, 10);
            }

            if (Fortune > 8) { //だんだん排出されなくなる A9 -12 -9
                Fortune = 9;
            }

          Platform_Dachi[Fortune].SetActive(true);
        Platform = Platform_Dachi[Fortune];
        Platform_Transform = Platform.transform;

        if (Fortune != 9)
        {
            // Children other than 9 get a width of 1–2 and x within ±2, rerolled while |x| is
            // between 1.6 and 1.65. One time in four, Platform_Bouncing also appears at the same
            // spot.
            Platform_Transform.localScale = new Vector3(Random.Range(1.0f, 2.0f), 1, 1);
            Pos_x = 2;

            float Cap = Random.Range(-Pos_x, Pos_x);

            while(Mathf.Abs(Cap) > 1.6f && Mathf.Abs(Cap) < 1.65f) {
                Cap = Random.Range(-Pos_x, Pos_x);
            }

            Platform_Transform.position = My_Transform.position + new Vector3(Cap, 0, 0);

            if (Random.Range(0, 4) == 0) {
                Platform_Bouncing.SetActive(true);
                Platform_Bouncing.transform.position = Platform_Transform.position;
            }
        }
        else
        {
            // Child 9 keeps its own position; only its scale is reset.
            Platform_Transform.localScale = Vector3.one;
        }

        Mark = Fortune;
    }

    void Spawn_Shelter()
    {
        OwnTheShelter = true;
        if (Level_Manager.Level_Direction == 0)
        {
            Selected_SpawnPoint = Spawn_Point;
        }
        else
        {
            Selected_SpawnPoint = Spawn_Point_U;
        }
        if(Level_Manager.BossBattle == false) { 
        // Uses one of the first two shelter prefabs, 2 units below the spawn point except in
        // direction 2. In a boss fight nothing is created, yet OwnTheShelter stays set.
        Instantiate(Shelter_Dachi[Random.Range(0, 2)], Selected_SpawnPoint.position + new Vector3(0, (Level_Manager.Level_Direction != 2 ? -2 : 0), 0), Quaternion.identity);
        }
    }

    IEnumerator Die()
    {
        while (true)
        {
            if (Mathf.Abs(My_Transform.position.x - Level_Manager.MinnaNoPlayerPosition.x) > 80  ||
                 Mathf.Abs(My_Transform.position.y - Level_Manager.MinnaNoPlayerPosition.y) > 80) 
            {
                 PUT();
            }

            yield return new WaitForSeconds(2);
        }
    }
}
