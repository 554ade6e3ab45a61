// The scenes' part, which Unity's scene files would hold: every object, link and inspector value
// that the scripts read, with blank placeholders for art. Scene 0 is the title, 1 the run and 2
// the ending.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    public static void Register()
    {
        Host.Scene(0, Title);
        Host.Scene(1, Run);
        Host.Scene(2, Ending);
    }

    // Presses the UI button of that name in the scene.
    public static void Click(string name) => GameObject.Find(name)?.GetComponent<Button>()?.onClick.Invoke();

    // The one helper: an object under a parent, active or not, with the components asked for.
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.SetActive(active);
        return g;
    }

    // An object placed at (x, y) under its parent.
    static GameObject At(string name, GameObject parent, float x, float y, bool active = true)
    {
        var g = Make(name, parent, active);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    static T[] Blank<T>(int count) where T : UnityEngine.Object, new()
    {
        var a = new T[count];
        for (int i = 0; i < count; i++) a[i] = new T();
        return a;
    }

    static void Title()
    {
        var canvas = Make("Canvas");
        var loading = Make("Loading", canvas).AddComponent<Loading>();
        loading.loadingBar = Make("LoadingBar", canvas).AddComponent<Image>();
        loading.loadingBar.fillAmount = 0;
        var menu = Make("Menu", canvas);
        var localization = menu.AddComponent<Localization>();
        localization.Load = loading;
        localization.ImageS = new[] { Make("ImageS_0", canvas, false), Make("ImageS_1", canvas, false) };
        foreach (var language in new[] { "Eng", "Tchi", "Schi" })
            Make(language, menu).AddComponent<Button>().onClick.AddListener(() => localization.ChangeLanguage(language));
    }
}
