/*
 * Holds inactive copies of one prefab in a queue. GetOne reuses the oldest queued copy or
 * instantiates a new one, and PutBack queues an object and deactivates it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectPool : MonoBehaviour
{
    public GameObject Object;
    Queue<GameObject> Pool = new Queue<GameObject>();

    public void GetOne(Vector3 position, Quaternion rotation, Vector3 scale)
    {
        if (Pool.Count > 0)
        {
            GameObject obj = Pool.Dequeue();
            obj.transform.position = position;
            obj.transform.rotation = rotation;
            obj.transform.localScale = scale;
            // Activating last lets the object's OnEnable see the new position.
            obj.SetActive(true);
        }
        else
        {
            var obj = Instantiate(Object, position, rotation);
            obj.transform.position = position;
            obj.transform.rotation = rotation;
            obj.transform.localScale = scale;
        }
    }

    public void PutBack(GameObject Put)
    {
        Pool.Enqueue(Put);
        Put.SetActive(false);
    }
}
