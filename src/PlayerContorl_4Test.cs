/*
 * Drives three on-screen button animators from the keyboard. While Space, Left or Right is held,
 * that animator is told to play its Pressed state every frame. On the frame the key is released,
 * it plays Normal.
 */
using UnityEngine;

public class PlayerContorl_4Test : MonoBehaviour {
    public Animator ANIME_Left;
    public Animator ANIME_Right;
    public Animator ANIME_Jump;
    private void Update() {

        // A
        if (Input.GetKey(KeyCode.Space)) {
            ANIME_Jump.Play("Pressed");
        }
        if (Input.GetKeyUp(KeyCode.Space)) {
            ANIME_Jump.Play("Normal");
        }

        // LEFT
        if (Input.GetKey(KeyCode.LeftArrow)) {
            ANIME_Left.Play("Pressed");
        }
        if (Input.GetKeyUp(KeyCode.LeftArrow)) {
            ANIME_Left.Play("Normal");
        }

        // RIGHT
        if (Input.GetKey(KeyCode.RightArrow)) {
            ANIME_Right.Play("Pressed");
        }
        if (Input.GetKeyUp(KeyCode.RightArrow)) {
            ANIME_Right.Play("Normal");
        }
    }
}
