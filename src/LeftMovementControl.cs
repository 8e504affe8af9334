/*
 * Slides Thing left along its local x axis at 6 units per second.
 */
using UnityEngine;

public class LeftMovementControl : MonoBehaviour {
	public Transform Thing;
    void Update () {
		Thing.localPosition += Vector3.right * Time.deltaTime * -6;
	}
}
