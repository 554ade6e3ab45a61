using System.Linq;
using UnityEngine;
using Xunit;

// Starts the program afresh at a scene, as the example's host does, and plays frames with buttons
// held.
static class Play
{
    public static void Scene(int index, string language = "Eng")
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        Localization.Language = language;
        Scenes.Register();
        Host.Start(index);
        Host.Frames(2);
    }

    public static void Frames(int count, params string[] held)
    {
        Host.Hold(held);
        Host.Frames(count);
    }

    public static GameObject Find(string name) => Host.SceneObjects.FirstOrDefault(g => g.name == name);

    public static void NoErrors() => Assert.Empty(Host.Errors);
}
