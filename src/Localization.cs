/*
 * Stores the chosen language in a static field, shows the first two objects in ImageS, hides this
 * object and starts scene loading through Load.
 */
using UnityEngine;
using UnityEngine.UI;

public class Localization : MonoBehaviour {
    public static string     Language = "Eng";
    public GameObject[]      ImageS;
    private GameObject self;

    public Loading Load;

    void Awake () {
        self = gameObject;
    }

    public void ChangeLanguage (string Input) {
        Language = Input;

        ImageS[0].SetActive(true);
        ImageS[1].SetActive(true);

        self.SetActive(false);
        Load.GO();
    }
    
}
