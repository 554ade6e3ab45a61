// Scene 1, the run.
using UnityEngine;

public static partial class Scenes
{
    static void Run()
    {
    }
}
