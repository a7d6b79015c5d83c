/*
 * Holds an inspector-assigned object array and has no behaviour.
 */
using UnityEngine;

public class QuickSelect : MonoBehaviour {
	public GameObject[] sel;

}
