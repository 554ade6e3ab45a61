/*
 * Keeps a shelter camera on the player's x, clamped to local x between LimitX_1 and LimitX_2 at
 * local height LimitY. When Is_Start is set, it first eases toward the player. It switches to
 * snapping once the static SmoothSwitch turns true, and that flag stays true for every instance.
 */
using UnityEngine;

public class Shelter_Camera : MonoBehaviour {

    Transform My_Transform;
    public float LimitY;

    public Transform Story;
    public Transform Shop;

    public float LimitX_1;
    public float LimitX_2;
    public bool ChangeRot;

    public bool Is_Start = false;
    public bool Run_Once = false;
    /// <summary>
    /// Because this is static, only the first Start after load sees it false. Every later Start
    /// turns off IsFirst on the StartANIME animator.
    /// </summary>
    public static bool Is_SetEd = false;

    public float SmoothTime;
    public static bool SmoothSwitch;

    void Start()
    {
        My_Transform = transform;

        if (Level_Manager.Level_Direction == 2 && ChangeRot) {
            My_Transform.rotation = Quaternion.Euler(0, 0, 180);

            Shop.localRotation = Quaternion.Euler(0, 0, 180);
            Shop.localPosition = new Vector3(0, -0.4f, 5.4f);
        }

   
            if (Is_SetEd == false) {
                Is_SetEd = true;
            }
            else {
            GameObject.Find("Canvas").transform.FindChild("StartANIME").gameObject.GetComponent<Animator>().SetBool("IsFirst", false);
            }
        
    }

    void Update()
    {
        if (Is_Start)
        {
            if(My_Transform.position.x < Level_Manager.MinnaNoPlayerPosition.x + 0.05f) { 
            if(My_Transform.localPosition.x < 5.13f && SmoothSwitch == false) {
                    // SmoothTime is a fraction per frame, not seconds: at 0.1 the camera closes a
                    // tenth of the remaining x gap each frame.
                    My_Transform.position = Vector3.Lerp(My_Transform.position,
                    new Vector3(Level_Manager.MinnaNoPlayerPosition.x, My_Transform.position.y, -10),
                        SmoothTime);
                    return;
                }
            }
            SmoothSwitch = true;


            My_Transform.position = new Vector3(Level_Manager.MinnaNoPlayerPosition.x,
                My_Transform.position.y, My_Transform.position.z);

            // World x is set first and then clamped in local space, which keeps the camera inside
            // its parent's limits.
            float localclapp = Mathf.Clamp(My_Transform.localPosition.x, LimitX_1, LimitX_2);
            My_Transform.localPosition = new Vector3(localclapp, LimitY, My_Transform.localPosition.z);
        }
        else
        {
            My_Transform.position = new Vector3(Level_Manager.MinnaNoPlayerPosition.x,
                My_Transform.position.y, My_Transform.position.z);

            float localclapp = Mathf.Clamp(My_Transform.localPosition.x, LimitX_1, LimitX_2);
            My_Transform.localPosition = new Vector3(localclapp, LimitY,My_Transform.localPosition.z);
        }
    }
}
