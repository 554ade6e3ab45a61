/*
 * Horizontal counterpart of the vertical platform spawner. In direction 1, each pooled spawner
 * asks Pool_PlatformR for the next one once the player is within 1.5×Far. It returns itself past
 * 2×Far or beyond 120 units. Each enable either places the shelter or may show one Platform_Dachi
 * child, avoiding the index in this class's static Mark.
 */
using UnityEngine;
using System.Collections;

public class Spawn_Platform_R : MonoBehaviour {

    public GameObject[] Platform_Dachi;
    public GameObject[] Shelter_Dachi;
    public GameObject Platform;
    Transform My_Transform;
    public Transform Spawn_Point;
    Transform Platform_Transform;
    public static int Mark;

    public bool Run_Once = false;
    public bool OwnTheShelter;

    float Pos_y;
    public int Fortune = 48763;

    public float Distance; //距離
    public float Far; // 遠い

    void Awake() {
        Run_Once = false;
        My_Transform = transform;
        Spawn_Point = Spawn_Point.transform;
    }

    void Update() {
        if (Player_Control.Player_Die) return;
        if (Level_Manager.Level_Direction == 0) {
            Distance = My_Transform.position.y - Level_Manager.MinnaNoPlayerPosition.y;
        }
        else if (Level_Manager.Level_Direction == 1) {
            Distance = Level_Manager.MinnaNoPlayerPosition.x - My_Transform.position.x;
        }
        else if (Level_Manager.Level_Direction == 2) {
           Distance = Level_Manager.MinnaNoPlayerPosition.y - My_Transform.position.y;
        }



        if (Distance > -(Far * 1.5f) && !Run_Once && Level_Manager.Level_Direction == 1) {
            GET();
        }

        if (Distance > Far * 2) {
            PUT();
        }
    }

    void GET() {
        if (Level_Manager.BossBattle){
            // In a boss fight, the next spawner goes twice the spawn point's local x further out,
            // after a shelter 1.3 times, and otherwise at the spawn point.
            ComponentGetter.Pool_PlatformR.GetOne(new Vector3(Spawn_Point.position.x + (Spawn_Point.localPosition.x * 2.0f),
                Spawn_Point.position.y,
                Spawn_Point.position.z), Quaternion.identity, Vector3.one);

        } else if (OwnTheShelter) {

            ComponentGetter.Pool_PlatformR.GetOne(new Vector3(Spawn_Point.position.x + (Spawn_Point.localPosition.x * 1.3f), 
                Spawn_Point.position.y,
                Spawn_Point.position.z), Quaternion.identity, Vector3.one);
        }
        else {
            ComponentGetter.Pool_PlatformR.GetOne(Spawn_Point.position, Quaternion.identity, Vector3.one);
        }

        Run_Once = true;
    }

    void PUT() {
        Run_Once = false;
        OwnTheShelter = false;

        if (Platform != null) {
            Platform.SetActive(false);
        }
        // PutBack deactivates this object, which also stops Die. OnEnable restarts Die along with
        // a fresh Draw.
        ComponentGetter.Pool_PlatformR.PutBack(this.gameObject);
    }

    void OnEnable() {
        StartCoroutine("Die");
        Draw();
    }

    void Draw() //正体はこれ
    {
        if (Spawn_Wall.Shelter_Ignore == false && Spawn_Wall.Shelter_SpawnPos == Level_Manager.Level_Progress &&
            Spawn_Wall.Shelter_RunOnce == false && Level_Manager.Level_Progress != 0)
        {
            if (Event_System.Selled_HowMuch < Shop_Manager.Instance.Selling_Sprites.Length)
            {
                OwnTheShelter = false;

                Spawn_Shelter();
                Spawn_Wall.Shelter_RunOnce = true;
                // The spawner that places the shelter shows no platform child and leaves Mark
                // unchanged.
                return;
            }
        }

        // One draw in fifteen leaves this spawner empty.
        if (Random.Range(0, 15) == 0) {
            return;
        }

        if (Random.Range(0, 2) == 0) {

            while (true) {
                // Indices 3 and 4 sit 2.7 units above the spawner, and 0–2 sit 2.7 below. Each is
                // shifted up to 2 units on x.
                Fortune = Random.Range(0, 5);

                if (Fortune == Mark) {
                    continue;
                }

                break;
            }

            Platform = Platform_Dachi[Fortune];
            Platform.SetActive(true);
            Platform_Transform = Platform.transform;

            if (Fortune == 3 || Fortune == 4) {
                Pos_y = 2.7f;
            }
            else {
                Pos_y = -2.7f;
            }


            Platform_Transform.position = My_Transform.position + new Vector3(Random.Range(-2.0f, 2.0f), Pos_y, 0);
        }
        else {
            while (true) {
                // Indices 5–9 sit 0–2 units ahead on x and within 1 unit on y.
                Fortune = Random.Range(5, 10);

                if (Fortune == Mark) {
                    continue;
                }

                break;
            }

            Platform_Dachi[Fortune].SetActive(true);
            Platform = Platform_Dachi[Fortune];
            Platform_Transform = Platform.transform;

            Pos_y = 1;

            Platform_Transform.position = My_Transform.position + new Vector3(Random.Range(0.0f, 2.0f), Random.Range(-Pos_y,Pos_y), 0);
        }
        // Each class has its own static, so this Mark is separate from Spawn_Platform.Mark.
        Mark = Fortune;
    }

    void Spawn_Shelter() {
        OwnTheShelter = true;

        if (Level_Manager.BossBattle == false) {
            // Only the first shelter prefab is used here, 2.7 units below the spawn point.
            Instantiate(Shelter_Dachi[0], Spawn_Point.position + new Vector3(0, -2.7f, 0), Quaternion.identity);
        }
    }

    IEnumerator Die() {
        while (true) {
            // Wider limit than the vertical spawner's 80 units.
            if (Mathf.Abs(My_Transform.position.x - Level_Manager.MinnaNoPlayerPosition.x) > 120  ||
                 Mathf.Abs(My_Transform.position.y - Level_Manager.MinnaNoPlayerPosition.y) > 120) { 
                PUT();
            }

            yield return new WaitForSeconds(2);
        }
    }
}
