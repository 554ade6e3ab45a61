// Scene 2, the ending.
using UnityEngine;

public static partial class Scenes
{
    static void Ending()
    {
    }
}
