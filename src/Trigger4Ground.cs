/*
 * When a collider tagged Ground enters this trigger, PUT is sent to that collider's root object.
 */
using UnityEngine;

public class Trigger4Ground : MonoBehaviour
{

    private void OnTriggerEnter2D(Collider2D COL)
    {

        if(COL.gameObject.CompareTag("Ground"))
        {
            COL.gameObject.transform.root.SendMessage("PUT");
        }

    }

}
