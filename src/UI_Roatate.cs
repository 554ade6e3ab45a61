/*
 * Animates the status and button panels between three placements, held at indexes 0, 1 and 2 of
 * the two arrays. Each transition coroutine waits three seconds and speeds the current pair off
 * toward its edges. It then parks that pair far away, rotates the pause and score patterns,
 * switches the UI controller's active layout and refreshes it. Finally it slides the next pair in
 * with shrinking steps and snaps it to zero. MandatoryHoming places the pair for Level_Direction
 * with no animation, and every routine shares the step and completion fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UI_Roatate : MonoBehaviour {
    /// <summary>
    /// Static handle to the last instance that ran Awake; a later instance overwrites it.
    /// </summary>
    public static UI_Roatate Instance;
    /// <summary>
    /// Status panels per placement; indexes 0, 1 and 2 must exist, because every transition and
    /// MandatoryHoming address them directly.
    /// </summary>
    public RectTransform[] UI_Status;
    public RectTransform[] UI_Button;
    public RectTransform Patten_Pause;
    public RectTransform Patten_Score;

    /// <summary>
    /// Per-step move sizes for the status panel (1) and button panel (2), reset at the start of
    /// each movement loop.
    /// </summary>
    private float Transform_Force_1,
                  Transform_Force_2;
    /// <summary>
    /// Completion flags for the two panels; a movement loop runs until both are true, and
    /// MandatoryHoming sets both to end a loop early.
    /// </summary>
    private bool  Is_Done_1,
                  Is_Done_2;

    void Awake () {
        Instance = this;
    }

    /// <summary>
    /// Redraws every readout after Now_UI has been switched, so the refresh works against the
    /// layout now in Now_UI.
    /// </summary>
    void UI_RefreshAll () {
        ComponentGetter.HayUI.AttackTime_Refresh();
        ComponentGetter.HayUI.Combo_Refresh();
        ComponentGetter.HayUI.GemKoRe_Refresh();
        ComponentGetter.HayUI.HP_Refresh();
        ComponentGetter.HayUI.HPBonus_Refresh();
        ComponentGetter.HayUI.Skill_Refresh();

    }

    /// <summary>
    /// Moves from placement 0 to placement 1: status 0 leaves upward and button 0 downward, then
    /// status 1 enters from x 300 and button 1 from x -400.
    /// </summary>
    IEnumerator UIRotate_DownToRight () {
        yield return new WaitForSeconds(3);
        Transform_Force_1 = 1;
        Transform_Force_2 = 1;
        Is_Done_1 = false;
        Is_Done_2 = false;
        // The loop ends only when both panels pass their thresholds; a panel that finishes first
        // stops moving while the other continues.
        while (!Is_Done_1 || !Is_Done_2) {
            if (UI_Status[0].transform.localPosition.y < 300) {
                UI_Status[0].Translate(new Vector3(0, Transform_Force_1, 0));
                // Each tick grows the step by 14 percent (1, 1.14, 1.30, 1.48 and so on), so the
                // panel speeds up as it leaves.
                Transform_Force_1 *= 1.14f;
            }else{Is_Done_1 = true;}
            if (UI_Button[0].transform.localPosition.y > -400) {
                UI_Button[0].Translate(new Vector3(0, -Transform_Force_2, 0));
                Transform_Force_2 *= 1.14f;
            }else{Is_Done_2 = true;}
            // WaitForSeconds(0.01) resumes at most once per frame, so the animation's pace follows
            // the frame rate.
            yield return new WaitForSeconds(0.01f);
        }
        // Outgoing panels are moved far away, not deactivated.
        UI_Status[0].localPosition = new Vector3(9999, 9999, 0);
        UI_Button[0].localPosition = new Vector3(9999, 9999, 0);

        yield return new WaitForSeconds(0.1f);
        // Angle 270 goes with placement 1; the transitions into placements 2 and 0 use 180 and 0.
        Patten_Pause.rotation = Quaternion.Euler(0, 0, 270);
        Patten_Score.rotation = Quaternion.Euler(0, 0, 270);

        // Now_UI is switched before UI_RefreshAll so the refresh targets the new layout.
        ComponentGetter.HayUI.Now_UI = ComponentGetter.HayUI.Status_Right;
        UI_RefreshAll();

        Is_Done_1 = false;
        Is_Done_2 = false;
        // Incoming panels start offset by the same distances as the exit thresholds, 300 and 400,
        // on the new axis.
        UI_Status[1].localPosition = new Vector3(300, 0, 0);
        UI_Button[1].localPosition = new Vector3(-400, 0, 0);
        // Entry starts fast and decays. The status steps run 60, 48.6, 39.4 and so on (times 0.81)
        // and sum toward 60 / 0.19, about 316, past the 300 offset. The button steps run 90 times
        // 0.78 each tick and sum toward about 409, past 400.
        Transform_Force_1 = 60;
        Transform_Force_2 = 90;
        while (!Is_Done_1 || !Is_Done_2) {
            if (UI_Status[1].transform.localPosition.x > 0) {
                UI_Status[1].Translate(new Vector3(-Transform_Force_1, 0, 0));
                // A step below 1 is reset to 1, and 1 times 0.81 drops it again, so steps never
                // fall under 0.81 and the panel keeps advancing.
                Transform_Force_1 = Transform_Force_1 < 1 ? 1 : Transform_Force_1 * 0.81f;
            }else{Is_Done_1 = true;}
            if (UI_Button[1].transform.localPosition.x < 0) {
                UI_Button[1].Translate(new Vector3(Transform_Force_2, 0, 0));
                Transform_Force_2 = Transform_Force_2 < 1 ? 1 : Transform_Force_2 * 0.78f;
            }else{Is_Done_2 = true;}
            yield return new WaitForSeconds(0.01f);
        }
        // The last step can overshoot zero, so both positions are snapped back exactly.
        UI_Status[1].localPosition = Vector2.zero;
        UI_Button[1].localPosition = Vector2.zero;
        yield return null;
    }

    /// <summary>
    /// Moves from placement 1 to placement 2: status 1 leaves right and button 1 left, then status
    /// 2 rises from -300 and button 2 drops from 400, using angle 180 and Status_Up.
    /// </summary>
    IEnumerator UIRotate_RightToUp () {
        yield return new WaitForSeconds(3);
        Transform_Force_1 = 1;
        Transform_Force_2 = 1;
        Is_Done_1 = false;
        Is_Done_2 = false;
        while (!Is_Done_1 || !Is_Done_2) {
            if (UI_Status[1].transform.localPosition.x < 300) {
                UI_Status[1].Translate(new Vector3(Transform_Force_1, 0, 0));
                Transform_Force_1 *= 1.14f;
            }else{Is_Done_1 = true;}
            if (UI_Button[1].transform.localPosition.x > -400) {
                UI_Button[1].Translate(new Vector3(-Transform_Force_2, 0, 0));
                Transform_Force_2 *= 1.14f;
            }else{Is_Done_2 = true;}
            yield return new WaitForSeconds(0.01f);
        }
        UI_Status[1].localPosition = new Vector3(9999, 9999, 0);
        UI_Button[1].localPosition = new Vector3(9999, 9999, 0);

        yield return new WaitForSeconds(0.1f);
        Patten_Pause.rotation = Quaternion.Euler(0, 0, 180);
        Patten_Score.rotation = Quaternion.Euler(0, 0, 180);

        ComponentGetter.HayUI.Now_UI = ComponentGetter.HayUI.Status_Up;
        UI_RefreshAll();

        Is_Done_1 = false;
        Is_Done_2 = false;
        UI_Status[2].localPosition = new Vector3(0, -300, 0);
        UI_Button[2].localPosition = new Vector3(0, 400, 0);
        Transform_Force_1 = 60;
        Transform_Force_2 = 90;
        while (!Is_Done_1 || !Is_Done_2) {
            if (UI_Status[2].transform.localPosition.y < 0) {
                UI_Status[2].Translate(new Vector3(0, Transform_Force_1, 0));
                Transform_Force_1 = Transform_Force_1 < 1 ? 1 : Transform_Force_1 * 0.81f;
            }else{Is_Done_1 = true;}
            if (UI_Button[2].transform.localPosition.y > 0) {
                UI_Button[2].Translate(new Vector3(0, -Transform_Force_2, 0));
                Transform_Force_2 = Transform_Force_2 < 1 ? 1 : Transform_Force_2 * 0.78f;
            }else{Is_Done_2 = true;}
            yield return new WaitForSeconds(0.01f);
        }
        UI_Status[2].localPosition = Vector2.zero;
        UI_Button[2].localPosition = Vector2.zero;
        yield return null;
    }
    /// <summary>
    /// Uses the same exit as UIRotate_RightToUp but brings placement 0 in from y 300 and y -400
    /// with angle 0 and Status_Down, reversing UIRotate_DownToRight.
    /// </summary>
    IEnumerator UIRotate_RightToDown () {
        yield return new WaitForSeconds(3);
        Transform_Force_1 = 1;
        Transform_Force_2 = 1;
        Is_Done_1 = false;
        Is_Done_2 = false;
        while (!Is_Done_1 || !Is_Done_2) {
            if (UI_Status[1].transform.localPosition.x < 300) {
                UI_Status[1].Translate(new Vector3(Transform_Force_1, 0, 0));
                Transform_Force_1 *= 1.14f;
            }else{Is_Done_1 = true;}
            if (UI_Button[1].transform.localPosition.x > -400) {
                UI_Button[1].Translate(new Vector3(-Transform_Force_2, 0, 0));
                Transform_Force_2 *= 1.14f;
            }else{Is_Done_2 = true;}
            yield return new WaitForSeconds(0.01f);
        }
        UI_Status[1].localPosition = new Vector3(9999, 9999, 0);
        UI_Button[1].localPosition = new Vector3(9999, 9999, 0);

        yield return new WaitForSeconds(0.1f);
        Patten_Pause.rotation = Quaternion.Euler(0, 0, 0);
        Patten_Score.rotation = Quaternion.Euler(0, 0, 0);

        ComponentGetter.HayUI.Now_UI = ComponentGetter.HayUI.Status_Down;
        UI_RefreshAll();

        Is_Done_1 = false;
        Is_Done_2 = false;
        UI_Status[0].localPosition = new Vector3(0, 300, 0);
        UI_Button[0].localPosition = new Vector3(0, -400, 0);
        Transform_Force_1 = 60;
        Transform_Force_2 = 90;
        while (!Is_Done_1 || !Is_Done_2) {
            if (UI_Status[0].transform.localPosition.y > 0) {
                UI_Status[0].Translate(new Vector3(0, -Transform_Force_1, 0));
                Transform_Force_1 = Transform_Force_1 < 1 ? 1 : Transform_Force_1 * 0.81f;
            }else{Is_Done_1 = true;}
            if (UI_Button[0].transform.localPosition.y < 0) {
                UI_Button[0].Translate(new Vector3(0, Transform_Force_2, 0));
                Transform_Force_2 = Transform_Force_2 < 1 ? 1 : Transform_Force_2 * 0.78f;
            }else{Is_Done_2 = true;}
            yield return new WaitForSeconds(0.01f);
        }
        UI_Status[0].localPosition = Vector2.zero;
        UI_Button[0].localPosition = Vector2.zero;
        yield return null;
    }
    /// <summary>
    /// Status 2 leaves downward and button 2 upward, then placement 1 enters exactly as in the
    /// second half of UIRotate_DownToRight.
    /// </summary>
    IEnumerator UIRotate_UpToRight () {
        yield return new WaitForSeconds(3);
        Transform_Force_1 = 1;
        Transform_Force_2 = 1;
        Is_Done_1 = false;
        Is_Done_2 = false;
        while (!Is_Done_1 || !Is_Done_2) {
            if (UI_Status[2].transform.localPosition.y > -300) {
                UI_Status[2].Translate(new Vector3(0, -Transform_Force_1, 0));
                Transform_Force_1 *= 1.14f;
            }else{Is_Done_1 = true;}
            if (UI_Button[2].transform.localPosition.y < 400) {
                UI_Button[2].Translate(new Vector3(0, Transform_Force_2, 0));
                Transform_Force_2 *= 1.14f;
            }else{Is_Done_2 = true;}
            yield return new WaitForSeconds(0.01f);
        }
        UI_Status[2].localPosition = new Vector3(9999, 9999, 0);
        UI_Button[2].localPosition = new Vector3(9999, 9999, 0);

        yield return new WaitForSeconds(0.1f);
        Patten_Pause.rotation = Quaternion.Euler(0, 0, 270);
        Patten_Score.rotation = Quaternion.Euler(0, 0, 270);

        ComponentGetter.HayUI.Now_UI = ComponentGetter.HayUI.Status_Right;
        UI_RefreshAll();

        Is_Done_1 = false;
        Is_Done_2 = false;
        UI_Status[1].localPosition = new Vector3(300, 0, 0);
        UI_Button[1].localPosition = new Vector3(-400, 0, 0);
        Transform_Force_1 = 60;
        Transform_Force_2 = 90;
        while (!Is_Done_1 || !Is_Done_2) {
            if (UI_Status[1].transform.localPosition.x > 0) {
                UI_Status[1].Translate(new Vector3(-Transform_Force_1, 0, 0));
                Transform_Force_1 = Transform_Force_1 < 1 ? 1 : Transform_Force_1 * 0.81f;
            }else{Is_Done_1 = true;}
            if (UI_Button[1].transform.localPosition.x < 0) {
                UI_Button[1].Translate(new Vector3(Transform_Force_2, 0, 0));
                Transform_Force_2 = Transform_Force_2 < 1 ? 1 : Transform_Force_2 * 0.78f;
            }else{Is_Done_2 = true;}
            yield return new WaitForSeconds(0.01f);
        }
        UI_Status[1].localPosition = Vector2.zero;
        UI_Button[1].localPosition = Vector2.zero;
        yield return null;
    }

    /// <summary>
    /// Puts the pair matching Level_Direction at zero and parks the other two pairs at once; values
    /// other than 0, 1 and 2 move nothing.
    /// </summary>
    public void MandatoryHoming () {
        switch (Level_Manager.Level_Direction) {
        case 0:
            UI_Status[0].localPosition = Vector2.zero;
            UI_Button[0].localPosition = Vector2.zero;
            UI_Status[1].localPosition = new Vector3(9999, 9999, 0);
            UI_Button[1].localPosition = new Vector3(9999, 9999, 0);
            UI_Status[2].localPosition = new Vector3(9999, 9999, 0);
            UI_Button[2].localPosition = new Vector3(9999, 9999, 0);
            break;
        case 1:
            UI_Status[0].localPosition = new Vector3(9999, 9999, 0);
            UI_Button[0].localPosition = new Vector3(9999, 9999, 0);
            UI_Status[1].localPosition = Vector2.zero;
            UI_Button[1].localPosition = Vector2.zero;
            UI_Status[2].localPosition = new Vector3(9999, 9999, 0);
            UI_Button[2].localPosition = new Vector3(9999, 9999, 0);
            break;
        case 2:
            UI_Status[0].localPosition = new Vector3(9999, 9999, 0);
            UI_Button[0].localPosition = new Vector3(9999, 9999, 0);
            UI_Status[1].localPosition = new Vector3(9999, 9999, 0);
            UI_Button[1].localPosition = new Vector3(9999, 9999, 0);
            UI_Status[2].localPosition = Vector2.zero;
            UI_Button[2].localPosition = Vector2.zero;
            break;
        }
        // Setting both flags ends a running transition's current movement loop at its next resume.
        // That coroutine then carries on with its remaining steps, so it can still move, rotate or
        // reposition panels afterward.
        Is_Done_1 = true;
        Is_Done_2 = true;
    }
}
