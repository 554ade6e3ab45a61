/*
 * Handles the spin's damage area and its pooled copies. The regular hitbox, with Is_CropseHit off,
 * starts ready. On touching an enemy it spawns slash effects, bounces the player, shakes the
 * camera and deals damage, then waits Attack_CD_Full before hitting again. Pooled copies, with
 * Is_CropseHit on, pick an animation each time they are re-enabled. With Is_Boom set, damage lands
 * on every trigger-stay call regardless of the cooldown.
 */
using UnityEngine;

public class Player_Rotating_Hitbox : MonoBehaviour {
    private Transform My_Transform;

    public Animator ANIME;
    public Transform[] Slash_Transform;

    public float Attack_CD;
    public float Attack_CD_Full;

    public int Damage;

    private bool Stop_Check;

    public bool Is_CropseHit;
    public bool Is_Boom;
    private bool DontRunInOnEnableFirst;

    private float SlashAngleCount;
    private void Start() {
        // Multiplying by -180/π turns radians into degrees with the sign flipped. Atan2 takes x
        // first, so the angle is measured from the vertical. For example, an enemy straight to the
        // right gives Atan2(-d, 0) = -π/2, which becomes 90 degrees, plus the 5-degree offset, so
        // 95.
        SlashAngleCount = -180 / Mathf.PI;
        My_Transform = transform;
        // The first Draw call only sets the flag. On first activation OnEnable runs before Start,
        // so its call is the skipped one and Start's call does the drawing. Later re-enables draw
        // from OnEnable.
        if (Is_CropseHit) {
            Draw();
        }
        else {
            // Starting at full cooldown lets the regular hitbox strike on its first contact.
            Attack_CD = Attack_CD_Full;
        }
    }

    private void Update() {
        if (Attack_CD < Attack_CD_Full) {
            Attack_CD += Level_Manager.MinnaNoDeltaTime;
        }
    }

    private void OnEnable() {
        if (Is_CropseHit)
            Draw();
    }

    private void Draw() {
        if (!DontRunInOnEnableFirst) {
            DontRunInOnEnableFirst = true;

            return;
        }

        // A scale z other than 1 plays CH, scattering each slash piece within ±0.15 and giving it
        // a random spin. A z of exactly 1 plays Stream. A null entry ends Draw with no animation
        // or sound.
        if (My_Transform.localScale.z != 1) {
            for (int i = 0; i < Slash_Transform.Length; i++) {
                if (Slash_Transform[i] == null) {
                    return;
                }
                Slash_Transform[i].localPosition = new Vector2(((Random.value - 0.5f) * 0.3f), ((Random.value - 0.5f) * 0.3f));
                Slash_Transform[i].rotation = Quaternion.Euler(0, 0, (Random.value) * 360);
            }

            ANIME.Play("CH");
        }
        else
            ANIME.Play("Stream");

        // The spin sound plays only while the CF object is active.
        if (ComponentGetter.CF.gameObject.activeSelf)
            ComponentGetter.PC.PlaySE_Rotating();
    }

    private void OnTriggerStay2D(Collider2D COL) {
        GameObject C = COL.gameObject;

        // Is_Boom damage is checked before the cooldown gate, so it repeats on every trigger-stay
        // call.
        if (C.CompareTag("Enermy") && Is_Boom) {
            ComponentGetter.CF.Camera_Shock();
            if (C.activeSelf) {
                C.SendMessage("Make_Damage", Damage);
            }
            PlaySE_Slash();
        }

        if (Attack_CD < Attack_CD_Full) {
            return;
        }

        if (C.CompareTag("Enermy") && !Is_Boom) {
            if (!Is_CropseHit) {

                // The first regular hit renames OilChicken to mark it and still lands. Later
                // contacts see the new name and are ignored.
                if (C.name == "OilChicken(HitED)")
                    return;

                if (C.name == "OilChicken")
                    C.name = "OilChicken(HitED)";

                // Hit enemies are stopped in place, except Boss_Core and OilChicken.
                if (C.name != "Boss_Core") {
                    if (C.name != "OilChicken" && C.name != "OilChicken(HitED)")
                        C.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
                }

                // A Boss_Core whose BossHoriz_Core is closing takes no regular hit.
                if (C.name == "Boss_Core" && C.GetComponent<BossHoriz_Core>() != null && C.GetComponent<BossHoriz_Core>().Is_Closing)
                    return;

                Quaternion Angle = Quaternion.Euler(0, 0, Mathf.Atan2(My_Transform.position.x - C.transform.position.x, My_Transform.position.y - C.transform.position.y) * SlashAngleCount + 5f);
                // Effects sit 0.55 toward the enemy, or 1.2 with Selled_Item[8], matching the
                // larger radius set by AddRotatingRange.
                ComponentGetter.Pool_EffectSlash.GetOne(My_Transform.position + (C.transform.position - My_Transform.position).normalized * (Level_Manager.Selled_Item[8] ? 1.2f : 0.55f), Angle, Vector3.one);
                ComponentGetter.Pool_EffectSlash.GetOne(My_Transform.position + (C.transform.position - My_Transform.position).normalized * (Level_Manager.Selled_Item[8] ? 1.2f : 0.55f), Quaternion.Euler(0, 0, Random.Range(0f, 360f)), new Vector3(0.7f, 0.7f, 1));

                ComponentGetter.PC.Stepped_Monster();
                ComponentGetter.CF.Camera_Shock();

                Attack_CD = 0;

                // Hitting while rising at 15 or more adds a separate 6 damage on top of the
                // regular hit.
                if (Player_Control.RIGID.velocity.y >= 15)
                    C.SendMessage("Make_Damage", 6);
            }
            else {
                Quaternion Angle = Quaternion.Euler(0, 0, Mathf.Atan2(My_Transform.position.x - C.transform.position.x, My_Transform.position.y - C.transform.position.y) * SlashAngleCount + 5f);
                ComponentGetter.Pool_EffectSlash.GetOne(My_Transform.position + (C.transform.position - My_Transform.position).normalized * 0.55f, Angle, Vector3.one);
                if (C.name != "Boss_Core")
                    C.GetComponent<Rigidbody2D>().velocity = Vector3.zero;
                Attack_CD = 0;
            }

            if (C.activeSelf) {
                // SendMessage goes only to an active enemy. Selled_Item[0] doubles the damage.
                C.SendMessage("Make_Damage", Damage * (Level_Manager.Selled_Item[0] == true ? 2 : 1));
            }

            PlaySE_Slash();
        }
    }

    private void PlaySE_Slash() {
        SoundManger.Instance.SE_Play(ComponentGetter.PC.SE_Slash[Random.Range(0, ComponentGetter.PC.SE_Slash.Length)]);
    }

    private void BYE() {
        ComponentGetter.Pool_CH.PutBack(gameObject);
    }

    private void BYE_Destroy() {
        Destroy(gameObject);
    }
}
