/*
 * Runs the timed invulnerability after a hit or at the end of a skill. MutekiTrigger sets
 * Muteki_ING and starts a Count_CD delay. Once the delay has elapsed, the flash counter restarts
 * from 0. Every Flash_CD_Full the sprite toggles and the counter rises by one. When the counter
 * reaches Muteki_CD_Full, invulnerability and Flashing end. On death the sprite is forced visible
 * and nothing else runs.
 */
using UnityEngine;

public class Player_Muteki : MonoBehaviour {
    public static Player_Muteki Instance;

    private SpriteRenderer SR;

    public static bool Muteki_ING;
    public static bool Attack_ING;
    public static bool Flashing;

    [Header("閃爍計時")]
    public float Flash_CD;
    public float Flash_CD_Full;

    [Header("無敵時間計時")]
    public float Muteki_PlusTimes;
    public float Muteki_CD_Full;

    [Header("Count計時")]
    public static float Count_CD;
    public float Count_CD_Full;
    public static bool Count_RunOnce;

    [Header("")]
    public bool Muteki_ING_Show;

    private void Awake() {
        Instance = this;
    }

    private void Start() {
        SR = GetComponent<SpriteRenderer>();
        Muteki_ING = false;
        Attack_ING = false;
        Flashing = false;
        Count_CD = 0;
        // Starting the counter at its target keeps the player from flashing before the first
        // trigger.
        Muteki_PlusTimes = Muteki_CD_Full;
        Count_RunOnce = false;
    }

    private void Update() {
        if (Player_Control.Player_Die) {
            SR.enabled = true;
            return;
        }

        if (Count_RunOnce) {
            // Count_CD is reset only in Start. After the first delay has elapsed, a later trigger
            // restarts the flashing on the very next frame.
            if (Count_CD < Count_CD_Full && Count_RunOnce) {
                Count_CD += Level_Manager.MinnaNoDeltaTime;
            }

            if (Count_CD >= Count_CD_Full) {
                Muteki_PlusTimes = 0;
                Count_RunOnce = false;
            }
        }

        // Flash_CD advances only while the counter is below its target, so it sits idle between
        // hits.
        if (Muteki_PlusTimes < Muteki_CD_Full && Flash_CD < Flash_CD_Full) {
            Flash_CD += Level_Manager.MinnaNoDeltaTime;
            Flashing = true;
        }

        if (Flash_CD >= Flash_CD_Full) {
            SR.enabled = !SR.enabled;
            Muteki_PlusTimes += 1;
            Flash_CD = 0;
            // The count is in toggles: 20 means 10 off-on blinks, for example about 2 seconds at a
            // Flash_CD_Full of 0.1.
            if (Muteki_PlusTimes >= Muteki_CD_Full) {
                Muteki_ING = false;
                SR.enabled = true;
                Flashing = false;
            }
        }
    }

    public void MutekiTrigger(bool Is_Hurt) {
        Count_RunOnce = true;
        Muteki_ING = true;
        // A hurt taken with Selled_Item[3] set lasts 60 toggles. Skill ends and other hurts last
        // 20.
        if (Level_Manager.Selled_Item[3] && Is_Hurt)
            Muteki_CD_Full = 60;
        else
            Muteki_CD_Full = 20;
    }
}
