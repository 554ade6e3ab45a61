/*
 * Start finds the ObjectPool on the object named Namae, and Bye returns this object to it.
 */
using UnityEngine;

public class Effect_PutBack : MonoBehaviour 
{
    public ObjectPool Pool;
    public string Namae;

    void Start()
    {
        Pool = GameObject.Find(Namae).GetComponent<ObjectPool>();
    }

    void Bye()
    {
        Pool.PutBack(gameObject);
    }
    void Draw(){}
}
