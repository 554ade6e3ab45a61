// Scene 2, the ending: the quake and the credits run on End_Anime's animator, whose last state
// starts the score screen; its restart loads the run again.
using UnityEngine;

public static partial class Scenes
{
    static void Ending()
    {
        SoundFontShop();
        var camera = Make("Main Camera");
        camera.AddComponent<Camera>();
        camera.transform.localPosition = new Vector3(0, 0, -10);
        var end = Make("End_Anime").AddComponent<End_Anime>();
        end.CAMERA = camera.transform;
        end.Shock_Force = 0.3f;
        end.SmoothTime = 0.1f;
        end.SE_Explo = Blank<AudioClip>(3);
        var a = end.ANIME = end.gameObject.AddComponent<Animator>();
        a.AddState("Quake", "", 8, "Credit")
            .Event(0, "Play_EarthquakeBGM")
            .Event(0.5f, "CameraShock_Small").Event(0.5f, "Play_Explo")
            .Event(1.5f, "CameraShock_Small").Event(1.5f, "Play_Explo")
            .Event(2.5f, "CameraShock_Big").Event(2.5f, "Play_Explo")
            .Event(3, "TimeScale_Slow")
            .Event(4, "CameraShock_Big").Event(4, "Play_Explo")
            .Event(4.5f, "TimeScale_Normal")
            .Event(6, "Play_EarthquakeBGMFadeOut")
            .Event(7.5f, "Play_EndBGM");
        a.AddState("Credit", "Credit", 20, "Score"); // holding the mouse runs it five times faster
        a.AddState("Score").Event(0, "StartCountScore");

        var canvas = Make("Canvas");
        StartAnimeOn(canvas);
        ScoreScreenOn(canvas, true);
    }
}
