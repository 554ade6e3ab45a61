/*
 * A pickup that keeps itself active in only one of twenty starts; a hit reveals it and launches it
 * with physics, and touching the player afterwards calls HP_Change(1), refreshes the screen light
 * and adds to a counter. Damage above 20 deactivates it.
 */
using UnityEngine;

public class OilChicken : MonoBehaviour {

    public SpriteRenderer SR;
    public Rigidbody2D RIGID;
    public Vector3 FlyForce;

    public bool Is_Hited;

    void Start () {
        // Integer Random.Range excludes 20, so only a roll of 0 out of 20 values keeps the object.
        if (Random.Range(0, 20) != 0) { // 5% Spawn
            gameObject.SetActive(false);
        }
    }
    public void Make_Damage (int Damage) {
        if (Damage > 20) {
            gameObject.SetActive(false);
        }
        // Is_Hited stops later hits from relaunching it, and it must be true before player contact
        // counts.
        if (Is_Hited) return;
        SR.enabled = true;
        RIGID.velocity = FlyForce;
        RIGID.gravityScale = 1f;
        RIGID.constraints = RigidbodyConstraints2D.None;
        Is_Hited = true;
    }

    void OnCollisionEnter2D(Collision2D COL) {
        if (COL.gameObject.CompareTag("Player") && Is_Hited) {
            gameObject.SetActive(false);
            ComponentGetter.PC.HP_Change(1);
            ComponentGetter.HayUI.ScreenLight_Refresh(false);
            ToolBox.Plus_Something(0, 1);
        }
    }
}
