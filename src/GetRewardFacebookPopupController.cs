/*
 * A MonoBehaviour whose Start and Update callbacks both have empty bodies.
 */
using UnityEngine;

public class GetRewardFacebookPopupController : MonoBehaviour
{
	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}
}
