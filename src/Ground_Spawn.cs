/*
 * Randomly decorates a surface: each of 8 ground points may get a ground piece, parented and
 * mirrored to match its point, and each of 3 enemy points may get an unparented enemy.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ground_Spawn : MonoBehaviour
{
	public List<Transform> Spawn_Ground = new List<Transform>(8); //星球表面身分實質抬種
	public List<GameObject> Ground = new List<GameObject>(4);

	public List<Transform> Spawn_Enermy = new List<Transform>(3); //星球表面敵人生成使置
	public List<GameObject> Enermy = new List<GameObject>(2);
	
	//在屋頂須生成岩塊、抬種
	public void SPAWN_GROUND()
	{
		for(int i = 0; i < 8; i++)
		{
			// A roll of 0 to 14 below 4 picks Ground[Rand] directly, so each point has a 4 in 15
			// chance of a piece, and each of the four pieces is equally likely.
			int Rand = Random.Range(0, 15);
			if(Rand < 4)
			{
				GameObject _go = Instantiate(Ground[Rand], Spawn_Ground[i].position, Quaternion.identity);
				_go.transform.SetParent(transform);
				Vector2 Scale = _go.transform.localScale;
				// The sign of the spawn point's x scale flips the piece, so mirrored points
				// produce mirrored ground.
				Scale.x = Scale.x * Mathf.Sign(Spawn_Ground[i].localScale.x);
				_go.transform.localScale = Scale;
			}
		}
		
		//在屋頂須生成敵人
		for(int i = 0; i<3; i++)
		{
		  // Each enemy point has a 1 in 6 chance, and the enemy is picked from the first two
		  // entries.
		  int Rand = Random.Range(0, 6);
		  if(Rand == 1)
		  {
				int Rand1 = Random.Range(0, 2);
				Instantiate(Enermy[Rand1], Spawn_Enermy[i].position, Quaternion.identity);
		  }
		}
	}
}
