/*
 * Throws a boss corpse piece with x velocity 0.5 to 1.5 and y velocity 0.3 to 1.3, times Fly_Force
 * and a factor of 0.5 to 1, plus random spin. Every 2 seconds it checks the distance and destroys
 * the piece once it is more than 20 units from the player.
 */
using System.Collections;
using UnityEngine;

public class BossCropse : MonoBehaviour
{
    Transform My_T;
    public Rigidbody2D RIGID;
    public SpriteRenderer SR;
    public float Fly_Force;

    void Start()
    {
        My_T = transform;
        RIGID.velocity = new Vector2(Random.value + 0.5f, Random.value + 0.3f) * Fly_Force * Random.Range(0.5f, 1f);
        RIGID.AddTorque(Random.Range(90f, 270f));
        StartCoroutine("Die");
    }

    IEnumerator Die()
    {
        while(true)
        {
            if((My_T.position - Level_Manager.MinnaNoPlayerPosition).magnitude > 20)
            {
                Destroy(gameObject);
            }
            yield return new WaitForSeconds(2);
        }
    }
}
