/*
 * Moves and tilts the camera each physics step toward a target position chosen from the level
 * direction and the player position, with a random shake that briefly tightens the smoothing.
 * CheckDirection calls one of the CameraLimit methods, which write Camera_X, Camera_Y and
 * Camera_Z, and FixedUpdate then damps position and z-rotation toward those values and Rot_Target.
 * Camera_Shock lowers SmoothTime and restarts Smooth_ReturnTime, and Update puts SmoothTime back
 * once that timer reaches Smooth_ReturnTime_Full. Limit_CameraX, Limit_CameraY and Rot_Target are
 * static anchors that Start zeroes.
 */
using UnityEngine;

public class Camera_Follow : MonoBehaviour {

	private float Zero_F;
	private Vector3 Zero_V = Vector3.zero;
	private Transform MY_tarnsform;
	public Camera MY_Camera;
	public float Rot;
	public float Shock_Force;
	public static float Rot_Target;
	public float SmoothTime; //定时器
	public float TurnTime; //定时器
	public float Camera_X, Camera_Y, Camera_Z, Camera_ShockZ;
	public static float Limit_CameraX;
	public static float Limit_CameraY;
	public float Smooth_ReturnTime; //平滑变化回归的计时器
	public float Smooth_ReturnTime_Full; //平滑变化回归的计时器上限
    public static bool Is_1920;

    void Awake()
    {
        // Screens taller than 1921 pixels get field of view 61, and all others get 50.
        if (Screen.currentResolution.height > 1921)
        {
            MY_Camera.fieldOfView = 61;
        }
        else
        {
            MY_Camera.fieldOfView = 50;
        }
    }

    // Use this for initialization
    void Start () {

		MY_tarnsform = transform;

		Limit_CameraX = 0;
		Limit_CameraY = 0;
		Rot_Target = 0;

	}

	// Update is called once per frame
	void Update () {

		//如果时间不到,计时器增加
		if(Smooth_ReturnTime < Smooth_ReturnTime_Full)
        	Smooth_ReturnTime += Level_Manager.MinnaNoDeltaTime;
        //如果时间到了，并且还没执行完的话，执行
        if(Smooth_ReturnTime >= Smooth_ReturnTime_Full &&  Smooth_ReturnTime < 10)
        	SmoothTime_DoReturn();

	}


    //震动后平滑变化回来
    void SmoothTime_DoReturn()
    {
        // 30 is past the < 10 check in Update, so the reset runs once per shake until Camera_Shock
        // sets the timer back to 0.
        Smooth_ReturnTime = 30; //把时间拉大，以免重复执行
        SmoothTime = 0.1f;
    }


    void FixedUpdate()
    {

        //角色死亡后不用再刷新客逻辑
        if (Player_Control.Player_Die)
            return;

        //要先看方向，再刷新坐标
        CheckDirection();

        //刷新视角
        Rot = Mathf.SmoothDamp(MY_tarnsform.eulerAngles.z, Rot_Target, ref Zero_F, TurnTime);
        // Rot is damped from the current z angle, with Zero_F carrying the damping velocity
        // between steps, and only the z axis is kept.
        MY_tarnsform.rotation = Quaternion.Euler(0,0, Rot);

        //刷新坐标
        MY_tarnsform.position = Vector3.SmoothDamp(MY_tarnsform.position, new Vector3(Camera_X, Camera_Y, Camera_Z), ref Zero_V, SmoothTime);

    }

    public void Camera_Shock()
    {
        
        // While the shake lasts, the smaller SmoothTime makes the follow snappier, and resetting
        // the timer starts the countdown after which SmoothTime returns to 0.1.
        SmoothTime = .075f;
        Smooth_ReturnTime = 0;

        float ZX = Random.Range(-1f, 1f);
        float ZY = Random.Range(-1f, 1f);

        // The offset is a random direction scaled to length Shock_Force in local space, and
        // FixedUpdate then damps the camera back toward its target.
        transform.Translate(new Vector3(ZX, ZY, 0).normalized * Shock_Force);

    }

	//看方向
	void CheckDirection()
	{
        switch (Level_Manager.Level_Direction)
        {
            //如果是横版噢
            case 0:
                // Direction 0 follows vertically while the player is within 6 units of
                // Limit_CameraX and horizontally along Limit_CameraY otherwise. Direction 1
                // follows horizontally within 3.5 units of Limit_CameraY and otherwise vertically,
                // down or up by Spawn_Wall.Prev_Dir. Direction 2 works like 0 but follows upward.
                if (Mathf.Abs(Level_Manager.MinnaNoPlayerPosition.x - Limit_CameraX) < 6)
                {
                    CameraLimit_Down();
                }
                else
                {
                    CameraLimit_Right();
                }
                break;

            case 1:
                if (Mathf.Abs(Level_Manager.MinnaNoPlayerPosition.y - Limit_CameraY) < 3.5f)
                {
                    CameraLimit_Right();
                }
                else
                {
                    if (Spawn_Wall.Prev_Dir == 0)
                        CameraLimit_Down();
                    else
                        CameraLimit_Up();
                }
                break;

            case 2:
                if (Mathf.Abs(Level_Manager.MinnaNoPlayerPosition.x - Limit_CameraX) < 6)
                {
                    CameraLimit_Up();
                }
                else
                {
                    CameraLimit_Right();
                }
                break;


        }

	}

    void CameraLimit_Down()
    {

        // X stays on Limit_CameraX. Outside boss battles the camera sits 1.7 below the player and
        // in them 1.3 above, so a player at y 10 gives Camera_Y 8.3 or 11.3.
        if(!Level_Manager.BossBattle)
        {
            Camera_X = Limit_CameraX;
            Camera_Y = Level_Manager.MinnaNoPlayerPosition.y - 1.7f;
            Camera_Z = -11;
        }
        else
        {
            Camera_X = Limit_CameraX;
            Camera_Y = Level_Manager.MinnaNoPlayerPosition.y + 1.3f;
            Camera_Z = -11;
        }
    }

    void CameraLimit_Right()
    {

        if(!Level_Manager.BossBattle)
        {
            Camera_X = Level_Manager.MinnaNoPlayerPosition.x + 1;
            Camera_Y = Limit_CameraY;
            Camera_Z = -11;
        }
        else
        {
            // In boss battles x is offset by -0.3 instead of +1, and level 2 pulls the camera back
            // to z -15.
            Camera_X = Level_Manager.MinnaNoPlayerPosition.x - 0.3f;
            Camera_Y = Limit_CameraY;
            Camera_Z = (Level_Manager.Level == 2) ? -15f : -11;
        }

    }

    void CameraLimit_Up()
    {
        Camera_X = Limit_CameraX;
        Camera_Y = Level_Manager.MinnaNoPlayerPosition.y + 1.7f;
        Camera_Z = -11;
    }

}
