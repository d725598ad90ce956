/*
 * Holds a list of materials assigned in the inspector; it has no behaviour of its own.
 */
using UnityEngine;

public class ShowCarMat : MonoBehaviour {

	public Material[] mats;

}
