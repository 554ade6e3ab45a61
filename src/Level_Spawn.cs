/*
 * Scatters up to three enemy objects, one per Spawn_Point entry, when this object starts. For each
 * point it rolls whether to spawn anything. If it spawns, it picks either a flat-ground enemy
 * (indices 0–3) or a piercing one (indices 5–8) from Spawn_Object. The static Save_RND keeps the
 * last piercing pick across all points and all Level_Spawn instances, so the same one never comes
 * twice in a row.
 */
using UnityEngine;

public class Level_Spawn : MonoBehaviour {

    public GameObject[] Spawn_Point;
    public GameObject[] Spawn_Object = new GameObject[19];

    /// <summary>
    /// Shared by every instance. Once it holds 48763, each later Start spawns nothing, because the
    /// test below skips the whole loop body.
    /// </summary>
    private static int Save_RND;

    void Start()
    {
        // Spawn_Point needs at least three entries, since each pass reads
        // Spawn_Point[outside_for].
        for (int outside_for = 0; outside_for < 3; outside_for++)
        {//外部フォー分スタート

            if (Save_RND != 48763)
            {//自身の値が特殊な値ではない場合

                // Integer Random.Range excludes its upper bound, so this gives 0–10 and spawns on
                // 10 of 11 rolls.
                if (Random.Range(0, 11) != 1)
                { //一回スギに0か1かを決める

                    if (Random.Range(0, 2) == 1) { //平地

                        while (true)
                        {
                            // Picks 0–3 and loops until the value differs from Save_RND.
                            int number = Random.Range(0, 4); //自身の名前(敵の名前)を取得

                            if(number != Save_RND) //連続している名前を禁止にする(2以外)
                            {
                                if (number == 3)
                                {
                                    Instantiate(Spawn_Object[number], Spawn_Point[outside_for].transform.position + new Vector3(Random.Range(-2.0f, 2.0f), 0, 0), Quaternion.identity);
                                }
                                else
                                {//縦に分岐

                                    // Enemies 0–2 sit exactly 2.814 units left or right of the
                                    // point. The positive side also flips the x scale to mirror
                                    // the sprite.
                                    float x = -2.814f;
                                    if(Random.Range(0, 2) == 1)
                                    {
                                        x *= -1;
                                    }
    
                                    GameObject obj = Instantiate(Spawn_Object[number], Spawn_Point[outside_for].transform.position + new Vector3(x, 0, 0), Quaternion.identity);
                                    if( x > 1)
                                    {
                                         obj.transform.localScale = new Vector3(-1, 1, 1);
                                    }

                                    if (Save_RND == 2)
                                    {//自身が2の場合
                                        Save_RND = 48763;
                                    }
                                }
                            } else
                            {
                                continue;
                            }
                            break;
                        }
                    }
                    else
                    {
                        //貫く系
                        while (true)
                        {
                            // Picks 5–8 and stores it, so the next piercing pick at any point must
                            // be a different index.
                            int number = Random.Range(5, 9); //自身の名前(敵の名前)を取得

                            if (number != Save_RND)
                            { //連続していなかったら出す

                                Instantiate(Spawn_Object[number], Spawn_Point[outside_for].transform.position + new Vector3(Random.Range(-2.0f, 2.0f), 0, 0), Quaternion.identity);
                                Save_RND = number; //自身の名前を自身に保存する
                            }
                            else
                            {
                                continue; //終わり
                            }
                            break;
                        }
                    }
                }
            }
        }//外部フォー
    } //end Void Start(){
}
