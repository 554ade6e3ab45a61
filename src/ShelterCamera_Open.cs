/*
 * Enables the referenced Shelter_Camera when this object starts.
 */
using UnityEngine;

public class ShelterCamera_Open : MonoBehaviour {
   public Shelter_Camera Target;

	void Start () {
        Target.enabled = true;
	}
}
