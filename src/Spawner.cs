/*
 * Declares a component whose Start and Update are empty.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
	private void Start ()
	{
	}

	private void Update ()
	{
	}
}
