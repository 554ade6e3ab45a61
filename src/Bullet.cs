/*
 * Declares a component with no members, so attaching it adds no behavior.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
    
}
