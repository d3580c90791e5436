/*
 * An empty component whose constructor does nothing.
 */
using UnityEngine;

public class StatsManager : MonoBehaviour {

public StatsManager()
	{
		
	}
}
