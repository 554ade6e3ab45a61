/*
 * Keeps a shared combo value from 0 to 8, drains it and shows it. While the value is nonzero, an
 * afterimage is spawned every Shadow_CD_Full. The value drains only after the player has landed.
 * Its band picks the badge sprite and sets how fast afterimages fade through
 * Player_Shadow.Shadow_Speed.
 */
using UnityEngine;

public class Player_ComboSystem : MonoBehaviour {
    private TextMesh Combo_Text;

    public float Shadow_CD;
    public float Shadow_CD_Full;

    public static float Combo_Count;
    public static bool Stop_Count;
    public bool Switch;

    public Transform Combo_Transform;
    public SpriteRenderer Combo_SR;

    public Sprite[] Combo_Sprite;

    private void Start() {
        Combo_Count = 0;
    }

    private void Update() {
        // 死掉時
        if (Player_Control.Player_Die) {
            Combo_SR.enabled = false;

            return;
        }

        if (Combo_Count != 0) {
            if (Shadow_CD < Shadow_CD_Full) {
                Shadow_CD += Level_Manager.MinnaNoDeltaTime;
            }

            if (Shadow_CD >= Shadow_CD_Full) {
                GET();
                Shadow_CD = 0;
            }
        }

        // The badge mirrors the player's facing, so it flips with the sign of the player's x
        // scale.
        Combo_Transform.localScale = new Vector3(Player_Control.PlayerTransform.localScale.x < 0 ? -1 : 1, 1, 1);

        if (Stop_Count) {
            Switch = false;
            Stop_Count = false;
        }

        if (Player_Control.IS_LAND_Static)
            Switch = true;

        if (Combo_Count > 0 && Switch && !Player_Control.MaKaSeTe) {
            // Drains 0.75 per unit of MinnaNoDeltaTime, so a full 8 empties after about 10.7
            // units, while landed and not under MaKaSeTe.
            Combo_Count -= Level_Manager.MinnaNoDeltaTime * 0.75f;
        }

        Combo_Count = Mathf.Clamp(Combo_Count, 0, 8);

        ComponentGetter.HayUI.Combo_Refresh();

        // Bands: below 2 there is no badge and afterimages fade fastest, 0.13 alpha a frame, about
        // 8 frames. From 2 to 4 the fade is 0.08. From 4 to 8 the first badge shows and the fade
        // is 0.04, about 25 frames. The clamp makes exactly 8 the only value that reaches the last
        // branch.
        if (Combo_Count >= 0 && Combo_Count < 2) {
            Combo_SR.sprite = null;
            Player_Shadow.Shadow_Speed = 0.13f;
        }
        else if (Combo_Count >= 2 && Combo_Count < 4) {
            Combo_SR.sprite = null;
            Player_Shadow.Shadow_Speed = 0.08f;
        }
        else if (Combo_Count >= 4 && Combo_Count < 8) {
            Combo_SR.sprite = Combo_Sprite[0];
            Player_Shadow.Shadow_Speed = 0.04f;
        }
        else if (Combo_Count == 8) {
            Combo_SR.sprite = Combo_Sprite[1];
            Player_Shadow.Shadow_Speed = 0.04f;
        }
    }

    private void GET() {
        ComponentGetter.Pool_PlayerShadow.GetOne(Level_Manager.MinnaNoPlayerPosition, Quaternion.identity, Player_Control.PlayerTransform.localScale);
    }
}
