/*
 * Draws one afterimage. When re-enabled, each pooled copy takes the player's current sprite in
 * COLOR. It then loses Shadow_Speed alpha every frame and returns to its pool at zero, for example
 * after 25 frames at 0.04. The first OnEnable runs before Start has found the renderers, so it is
 * skipped and Start calls OnEnable itself.
 */
using UnityEngine;

public class Player_Shadow : MonoBehaviour {
    private SpriteRenderer SR;

    private SpriteRenderer My_SR;
    public Color COLOR;

    public static float Shadow_Speed;

    private bool DontRunInOnEnableFirst;

    private void Start() {
        SR = FindObjectOfType<Player_Control>().GetComponent<SpriteRenderer>();
        My_SR = GetComponent<SpriteRenderer>();
        OnEnable();
    }

    private void Update() {
        // The fade is per frame, not scaled by time, so Player_ComboSystem's combo bands directly
        // set how many frames an afterimage lasts.
        My_SR.color -= new Color(0, 0, 0, Shadow_Speed);

        if (My_SR.color.a <= 0) {
            ComponentGetter.Pool_PlayerShadow.PutBack(gameObject);
        }
    }

    private void Draw() {
        My_SR.sprite = SR.sprite;
        My_SR.color = COLOR;
    }

    private void OnEnable() {
        if (!DontRunInOnEnableFirst) {
            DontRunInOnEnableFirst = true;

            return;
        }
        Draw();
    }
}
