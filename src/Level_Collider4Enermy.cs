/*
 * Reacts to collisions with level boundaries according to its flags. It can kill enemies by
 * sending Make_Damage with 898 and throw them with Velocity, using a random horizontal sign. It
 * can also return gems to the pool, but only while neither gem skill is active.
 */
using UnityEngine;

public class Level_Collider4Enermy : MonoBehaviour
{
	public bool Kill_Enermy;
	public bool Kill_Gem;
	public bool Give_Velocity;
	public Vector2 Velocity;
	
	void OnCollisionEnter2D(Collision2D COL)
	{
		GameObject target = COL.gameObject;
	
		if(target.CompareTag("Enermy"))
		{
			if(Kill_Enermy)
			{
				target.SendMessage("Make_Damage", 898);
			}
            if(Give_Velocity)
            {
                Vector3 vel = Velocity;
                // A 50/50 roll mirrors the x component, so enemies are thrown left or right at
                // random.
                vel.x = vel.x * (Random.Range(0, 2) == 1 ? 1 : -1);

                Rigidbody2D rb = target.GetComponent<Rigidbody2D>();
                if (rb != null)
                    rb.velocity = vel;
            }
		}
		
		if(target.CompareTag("GEM"))
		{
			if(Kill_Gem)
			{
				if(!Gem_Bouncing.SkillIng_Charge && !Gem_Bouncing.SkillIng_Suck)
                {
                    target.SendMessage("PUT");
                }
			}
		}
	}
}
