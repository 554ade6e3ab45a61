// Scene 1, the run: the managers and the HUD, the player, the pools with their templates, the
// start shelter and the level's pieces.
using UnityEngine;

public static partial class Scenes
{
    // The enemy kinds by the numbers the level tables use; each has a pool
    // "SwimmingPool_Enermy_" + name.
    static readonly string[] EnermyNames =
    {
        "AttackBoom", "AttackDodge", "AttackMoveX", "BouncLR", "ChargeX", "ChargeY", "ChaseEach", "HurtDodge",
        "RotatingMyself", "RotatingWithS", "ShootForce", "Simple", "StandShoot", "Walk", "WalkChase"
    };

    // Made by RunManagers and RunPlayer, read by the parts built after them.
    static GameObject Canvas, Player, MainCamera;

    static void Run()
    {
        RunManagers();
        RunPlayer();
        RunPools();
        RunShelter();
        RunLevel();
    }
}
