/*
 * Places enemies ahead of the player through a chain of pooled spawner objects. Each active
 * spawner measures progress along the level's direction. Once the player is within Far, it asks
 * Pool_Enermy for the next spawner, and it returns itself when the player is more than 2×Far past
 * it or when Level_Change is 2. On each enable, Draw fills the Enermy_Point slots from the current
 * level's lists. It allows at most one strong enemy when a non-strong choice exists and takes each
 * enemy from the Pool_EnermyDachi pool matching its id.
 */
using UnityEngine;

public class Spawn_Enermy : MonoBehaviour {

    Transform My_Transform;
    public Transform[] Enermy_Point;
    public Transform Spawn_Point;

    public string[] Enermy_Dachi_Name;
    /// <summary>
    /// Because this is static, only the first Draw in the whole program is skipped.
    /// </summary>
    public static bool DontRunOnFirstTime_Enermy = false;

    public int[] LevelEnermy_1;
    public int[] LevelEnermy_2;
    public int[] LevelEnermy_3;
    public int[] LevelEnermy_4;
    /// <summary>
    /// Each LevelEnermy_N lists pool ids for level N, and TheStrongS_N marks which of those ids
    /// count as strong. Only levels 1–4 and 10 have a case in Draw.
    /// </summary>
    public int[] LevelEnermy_10;

    public int[] TheStrongS_1;
    public int[] TheStrongS_2;
    public int[] TheStrongS_3;
    public int[] TheStrongS_4;
    public int[] TheStrongS_10;

    public bool Run_Once = false;
    public float Distance; //距離
    public float Far; // 遠い

    public bool Is_Horiz;
    /// <summary>
    /// Kept between draws, so a Level with no case below reuses the last picked id.
    /// </summary>
    int Enermy_GaCha = 0;


    void Awake() {
        My_Transform = transform;
    }

    void Start() {
        if (UI_Manager.is_Start == false) return;
    }

    void Update() {
        if (Player_Control.Player_Die) return;
        if (Level_Manager.BossBattle) return;

            if (Level_Manager.Level_Direction == 0)
        {
            // With Far 10 in direction 0 and the spawner at y 0, the next spawner is requested
            // once the player is below y 10, and this one is recycled below y -20.
            Distance = My_Transform.position.y - Level_Manager.MinnaNoPlayerPosition.y;
        }
        else if (Level_Manager.Level_Direction == 1)
        {
            Distance = Level_Manager.MinnaNoPlayerPosition.x - My_Transform.position.x;
        }
        else if (Level_Manager.Level_Direction == 2)
        {
            Distance = Level_Manager.MinnaNoPlayerPosition.y - My_Transform.position.y;
        }


        Complain_Horiz();

        if (Distance > -Far && !Run_Once) {

            // Rotation follows the direction: 0, 90 or 180 degrees for directions 0, 1 and 2.
            ComponentGetter.Pool_Enermy.GetOne(Spawn_Point.position, Quaternion.Euler(0, 0,90 * Level_Manager.Level_Direction), Vector3.one);
            Run_Once = true;
        }
        // PutBack deactivates this object. When it is reused, OnEnable runs Draw again.
        if (Distance > Far * 2 || Level_Manager.Level_Change == 2) {
            ComponentGetter.Pool_Enermy.PutBack(this.gameObject);
        }
    }

    void OnEnable() {
        Draw();
    }

    public void Draw() { //正体はこれ
        // Cleared so a reused spawner requests its successor again.
        Run_Once = false;
        if (DontRunOnFirstTime_Enermy == false) {
                DontRunOnFirstTime_Enermy = true;
            return;
        }

        if (Level_Manager.BossBattle) return;

        bool Have_Strongs = false;

        Complain_Horiz(); //ここで最終判定を決める

        // Spawners beside the player's path get no enemies.
        if (Is_Horiz == false) return; //もし高さが低かったらリターンする

        // Up to two slots may stay empty: while this budget lasts, each slot has a one-in-two
        // chance of being skipped. With four slots and rolls 0, 1, 0, the first and third stay
        // empty. After two skips, every remaining slot is filled.
        int Minus_StrongKeep = 2;

        for (int count = 0; count < Enermy_Point.Length; count++) {
           

            if (Random.Range(0, 2) == 0 && Minus_StrongKeep > 0) { //1/2を乗り越えて かつ 強敵値が0以外だった時に
                Minus_StrongKeep -= 1;
            }else {

                bool Failed = true;

                switch (Level_Manager.Level) {
                    case 1:
                        while (Failed) { //成功したらTrue 失敗したらFalse
                            // Draws an id. The first strong id drawn is accepted and recorded in
                            // Have_Strongs.
                            Enermy_GaCha = LevelEnermy_1[Random.Range(0, LevelEnermy_1.Length)]; //ガチャを回します
                            Failed = false;

                            for (int for_Count = 0; for_Count < TheStrongS_1.Length; for_Count++) { //強敵の一覧で照らし合わせる
                                if (Enermy_GaCha == TheStrongS_1[for_Count]) { //もし値が該当したら

                                    if (Have_Strongs) { // もしもう強敵を引いていたら
                                        // A second strong id forces a redraw only if the level
                                        // list holds any non-strong id. If every id is strong, it
                                        // is accepted so the loop ends.
                                        Failed = System.Array.Exists(LevelEnermy_1, e => System.Array.IndexOf(TheStrongS_1, e) < 0); // 強敵でない敵が引けるなら もう一度ガチャを回す
                                        break;
                                    }
                                    else {
                                        Have_Strongs = true;
                                        Failed = false;
                                        break; //成功としてガチャを止める
                                    }
                                }
                            }
                        }
                        break;
                    case 2:
                        while (Failed) {
                            Enermy_GaCha = LevelEnermy_2[Random.Range(0, LevelEnermy_2.Length)];
                            Failed = false;

                            for (int for_Count = 0; for_Count < TheStrongS_2.Length; for_Count++) {
                                if (Enermy_GaCha == TheStrongS_2[for_Count]) {
                                    if (Have_Strongs) {
                                        Failed = System.Array.Exists(LevelEnermy_2, e => System.Array.IndexOf(TheStrongS_2, e) < 0);
                                        break;
                                    }
                                    else {
                                        Have_Strongs = true;
                                        Failed = false;
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    case 3:
                        while (Failed) { 
                            Enermy_GaCha = LevelEnermy_3[Random.Range(0, LevelEnermy_3.Length)];
                            Failed = false;

                            for (int for_Count = 0; for_Count < TheStrongS_3.Length; for_Count++) {
                                if (Enermy_GaCha == TheStrongS_3[for_Count]) {
                                    if (Have_Strongs) {
                                        Failed = System.Array.Exists(LevelEnermy_3, e => System.Array.IndexOf(TheStrongS_3, e) < 0);
                                        break;
                                    }
                                    else {
                                        Have_Strongs = true;
                                        Failed = false;
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    case 4:
                        while (Failed) {
                            Enermy_GaCha = LevelEnermy_4[Random.Range(0, LevelEnermy_4.Length)];
                            Failed = false;

                            for (int for_Count = 0; for_Count < TheStrongS_4.Length; for_Count++) {
                                if (Enermy_GaCha == TheStrongS_4[for_Count]) {
                                    if (Have_Strongs) {
                                        Failed = System.Array.Exists(LevelEnermy_4, e => System.Array.IndexOf(TheStrongS_4, e) < 0);
                                        break;
                                    }
                                    else {
                                        Have_Strongs = true;
                                        Failed = false;
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                    case 10:
                        while (Failed) {
                            Enermy_GaCha = LevelEnermy_10[Random.Range(0, LevelEnermy_10.Length)];
                            Failed = false;

                            for (int for_Count = 0; for_Count < TheStrongS_10.Length; for_Count++) {
                                if (Enermy_GaCha == TheStrongS_10[for_Count]) {
                                    if (Have_Strongs) {
                                        Failed = System.Array.Exists(LevelEnermy_10, e => System.Array.IndexOf(TheStrongS_10, e) < 0);
                                        break;
                                    }
                                    else {
                                        Have_Strongs = true;
                                        Failed = false;
                                        break;
                                    }
                                }
                            }
                        }
                        break;
                }

                // Offsets each enemy by up to 0.25 units on x and y: Random.value (0–1) minus 0.5,
                // halved.
                Vector3 RandomPosition = (new Vector3(Random.value, Random.value, 0) - new Vector3(0.5f,0.5f,0)) * 0.5f;//ランポジ
                // The id indexes Pool_EnermyDachi, so every id in the level lists needs a pool
                // there.
                ComponentGetter.Pool_EnermyDachi[Enermy_GaCha].GetOne(Enermy_Point[count].position + RandomPosition, Quaternion.identity, Vector3.one);


            }
        }

    }

    /// <summary>
    /// Is_Horiz is true when the player is less than 3 units from this spawner across the travel
    /// axis: x for directions 0 and 2, y for direction 1.
    /// </summary>
    void Complain_Horiz()
    {
        if (Level_Manager.Level_Direction == 0) {
            Is_Horiz = Mathf.Abs(Level_Manager.MinnaNoPlayerPosition.x - My_Transform.position.x ) < 3 &&
                Mathf.Abs(Level_Manager.MinnaNoPlayerPosition.x - My_Transform.position.x) > -3;
        }
        else if (Level_Manager.Level_Direction == 1) { 
            Is_Horiz = Mathf.Abs(Level_Manager.MinnaNoPlayerPosition.y - My_Transform.position.y) < 3 &&
                Mathf.Abs(Level_Manager.MinnaNoPlayerPosition.y - My_Transform.position.y) > -3;
        }
        else if (Level_Manager.Level_Direction == 2) {
            Is_Horiz = Mathf.Abs(Level_Manager.MinnaNoPlayerPosition.x - My_Transform.position.x) < 3 &&
                Mathf.Abs(Level_Manager.MinnaNoPlayerPosition.x - My_Transform.position.x) > -3;
        }
    }
}
