/*
 * Tracks HP for one boss part. At zero it lowers BossHoriz.Tantaccal_Left, credits skill charge,
 * and disables its light, damage ball and collider. It also spawns two pooled explosions and three
 * corpse objects, then destroys the root object.
 */
using UnityEngine;

public class Tantaccal : MonoBehaviour
{

    public int HP;
    public GameObject Pointing_Light;
    public GameObject DmgBall;
    public GameObject[] Cropses;
    public BoxCollider2D My_Collider;
    public Transform[] Cropse_Position;

	[Header("SE")]
	public AudioClip[] SE_BossStep;

    void Start()
    {
        SoundManger.Instance.SE_Play(SE_BossStep[Random.Range(0, SE_BossStep.Length)]);
    }

    public void Make_Damage(int Damage)
    {

        HP -= Damage;

        if(HP <= 0)
        {

            // The remaining count is lowered only while above 2, so here it never drops below 2.
            if(BossHoriz.Tantaccal_Left > 2)
            {
                BossHoriz.Tantaccal_Left--;
            }

            // Skill charge gains 3 only while below full, so 5 out of 10 becomes 8.
            if(Player_Skill.SkillPow_Full > Player_Skill.SkillPow)
            {
                Player_Skill.SkillPow += 3;
                ComponentGetter.HayUI.Skill_Refresh();
            }

            DmgBall.SetActive(false);
            Pointing_Light.SetActive(false);
            My_Collider.enabled = false;

            // Explosions are taken from pools at the light's position with a random z rotation,
            // before Die destroys the root.
            ComponentGetter.Pool_BluExplo1.GetOne(Pointing_Light.transform.position, Quaternion.Euler(0, 0, Random.Range(0,360)), Vector3.one);
            ComponentGetter.Pool_BluExplo2.GetOne(Pointing_Light.transform.position, Quaternion.Euler(0, 0, Random.Range(0,360)), Vector3.one);
            Instantiate(Cropses[0], Cropse_Position[0].position, Cropse_Position[0].rotation);
            Instantiate(Cropses[0], Cropse_Position[1].position, Cropse_Position[1].rotation);
            Instantiate(Cropses[1], Cropse_Position[2].position, Cropse_Position[2].rotation);

            Die();

        }
    }

    private void Die()
    {
        // Destroying transform.root removes every object under the same top-level parent.
        Destroy(transform.root.gameObject);
    }

}
