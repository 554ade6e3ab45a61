/*
 * Gives the sprite the material M at start, then tints it red every frame.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
    SpriteRenderer SR;
    public Material M;
    void Start ()
    {
        SR = GetComponent<SpriteRenderer>();
        SR.material = M;
    }

    void Update ()
    {
        SR.color = Color.red;
    }
}
