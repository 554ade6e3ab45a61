/*
 * Runs a chain of pooled light objects along the level's travel axis. Each active light measures
 * how far the player has come. Once the player is within Far, it asks Pool_Light for the next
 * light ahead, and once the player is more than 2×Far past it, it returns itself to the pool.
 */
using UnityEngine;

public class Level_SunLight : MonoBehaviour {
    Transform My_Transform;
    public Transform Son_Transform;
    public Transform[] Spawn_Point;
    public float Distance; //距離
    public float Far; // 遠い

    public bool Run_Once;
    public bool Is_H; //横なのか


    void Awake()
    {
        My_Transform = transform;
    }

    void Update()
    {
        if (Player_Control.Player_Die) return;

        if(Level_Manager.Level_Direction == 0)
        {
            // Distance rises as the player advances: down for direction 0, right for 1, up for 2.
            // With Far 10 in direction 0 and the light at y 0, the next light is requested once
            // the player is below y 10, and this one is recycled once the player is below y -20.
            Distance = My_Transform.position.y - Level_Manager.MinnaNoPlayerPosition.y;
        }else if(Level_Manager.Level_Direction == 1)
        {
            Distance = Level_Manager.MinnaNoPlayerPosition.x - My_Transform.position.x;
        }else if(Level_Manager.Level_Direction == 2)
        {
            Distance = Level_Manager.MinnaNoPlayerPosition.y - My_Transform.position.y;
        }
     
        // Spawns a successor only while the orientation fixed in Draw matches the current
        // direction.
        if((Level_Manager.Level_Direction == 0 || Level_Manager.Level_Direction == 2) && !Is_H ||
            Level_Manager.Level_Direction == 1 && Is_H)
        {
            if (Distance > -Far && !Run_Once)
            {
                GET();
            }
        }
   
        
        if (Distance > Far * 2)
        {
          

            PUT();
        }
    }

    void OnEnable()
    {
        Draw();
    }

    void Draw()
    {
        // Each enable picks a random child x offset between -3 and 0 and a width between 1 and 5.
        Son_Transform.localPosition = new Vector3(Random.Range(-3.0f, 0.0f), 0, -2);
        Son_Transform.localScale = new Vector3(Random.Range(1.0f, 5.0f), 7, 1);
        if(Level_Manager.Level_Direction == 1)
        {
            Is_H = true;
        }else
        {
            Is_H = false;
        }
    }

    void GET()
    {
        Run_Once = true;

        float Pos = Random.Range(0.0f, 3.0f);
        Vector3 Set_Pos = new Vector3((Level_Manager.Level_Direction == 1 ? Pos : 0),
            (Level_Manager.Level_Direction == 0 || Level_Manager.Level_Direction == 2 ? Pos : 0),
            0);

            ComponentGetter.Pool_Light.GetOne(Spawn_Point[Level_Manager.Level_Direction].position + Set_Pos, Quaternion.identity, Vector3.one);
    }

    void PUT()
    {
        Run_Once = false;
        ComponentGetter.Pool_Light.PutBack(this.gameObject);
    }

}
