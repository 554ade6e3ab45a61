/*
 * Pooled corpse that flies off when it is activated. The spawner passes a sprite index in
 * localScale.z, and Draw reads it, launches the body with a random velocity biased by the level
 * direction, then resets the scale. PUT returns the object to its pool. PUT_Early returns it at
 * once if it uses sprite 0 or if item 7 is owned. With sprite 0 it first spawns explosions and
 * four damage balls; with item 7 it spawns a pooled object at the corpse.
 */
using UnityEngine;

public class Corpse : MonoBehaviour {
	Transform My_Transform;
	public SpriteRenderer SR;
	public Rigidbody2D RIGID;
	public Animator ANIME;

	public Sprite[] Enermy_Outward;

	public float Fly_Force;

	public AudioClip SE_Explo;

    bool DontRunInOnEnableFirst;

	void Start () {
		My_Transform = transform;
		Draw ();
	}

	void OnEnable(){
		Draw ();
	}

	void Draw(){
        // On first activation OnEnable runs before Start, while My_Transform is still unset, so
        // that first call is skipped. Start's own call then does the work, and later reactivations
        // go through OnEnable.
        if (!DontRunInOnEnableFirst)
        {
            DontRunInOnEnableFirst = true;
            return;
        }
        // The z scale is truncated to an int index, so the spawner must put a valid index into
        // Enermy_Outward there.
        SR.sprite = Enermy_Outward [(int)My_Transform.localScale.z];
		switch(Level_Manager.Level_Direction_4Battle){
		case 0:
			// Case 0 aims mostly downward (y from -0.75 to 0.25), case 1 rightward (x from 0.75 to
			// 1.75), case 2 upward. Speed is 0.5–1 times Fly_Force, and other direction values
			// leave the velocity unchanged.
			RIGID.velocity = new Vector2 (Random.value - 0.5f, Random.value - 0.75f).normalized * Fly_Force * Random.Range(0.5f,1f);
			break;
		case 1:
			RIGID.velocity = new Vector2 (Random.value + 0.75f, Random.value - 0.5f).normalized * Fly_Force * Random.Range(0.5f,1f);
			break;
		case 2:
			RIGID.velocity = new Vector2 (Random.value - 0.5f, Random.value + 0.75f).normalized * Fly_Force * Random.Range(0.5f,1f);
			break;
		}
		// The scale is reset so the index in z does not stay on the visible body.
		My_Transform.localScale = Vector3.one;
		ANIME.SetBool ("Is_Explo", SR.sprite == Enermy_Outward[0]);
	}

	void PUT(){
        ComponentGetter.Pool_Cropse.PutBack(gameObject);
	}

	void PUT_Early(){
		bool Yes_Put = false;
		if (SR.sprite == Enermy_Outward[0]) {
			ComponentGetter.Pool_BluExplo1.GetOne (My_Transform.position, Quaternion.Euler (0, 0, Random.Range (0, 360)), Vector3.one);
			ComponentGetter.Pool_BluExplo2.GetOne (My_Transform.position, Quaternion.Euler (0, 0, Random.Range (0, 360)), Vector3.one);

            // Four balls go out at 0, 90, 180 and 270 degrees, and the z of 3 becomes each ball's
            // travel speed in DmgBall.
            for (int e = 0; e < 4; e++)
            {
                ComponentGetter.Pool_DmgBall.GetOne(My_Transform.position, Quaternion.Euler(0, 0, 90 * e), new Vector3(0.3f, 0.3f, 3));
            }

            if (ComponentGetter.CF.gameObject.activeSelf)
            {
                SoundManger.Instance.SE_Play(SE_Explo);
            }
            Yes_Put = true;
		}
		if (Level_Manager.Selled_Item [7]) {
			ComponentGetter.Pool_CH.GetOne (My_Transform.position, Quaternion.identity, new Vector3 (1, 1, 3));
			Yes_Put = true;
		}
		// If neither case applied, the corpse stays active until PUT is called.
		if (Yes_Put)
			PUT ();
	}
}
