/*
 * Acts on every active collider staying in this trigger: it damages enemies and recycles gems when
 * the matching flag is set, and always tells a damage ball's parent to die.
 */
using UnityEngine;

public class Level_Trigger4Enermy : MonoBehaviour
{
    public bool Kill_Enermy;
    public bool Kill_Gem;

    void OnTriggerStay2D(Collider2D COL)
    {
        var col_obj = COL.gameObject;
        if (!col_obj.activeSelf) return;

        if (col_obj.CompareTag("Enermy") && Kill_Enermy)
        {
            col_obj.SendMessage("Make_Damage", 898);
        }
        else if (col_obj.CompareTag("GEM") && Kill_Gem)
        {
            col_obj.SendMessage("PUT");
        }
        else if (col_obj.CompareTag("DmgBall"))
        {
            col_obj.transform.parent.SendMessage("Die");
        }
    }
}
