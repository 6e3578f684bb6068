/*
 * Component with an explicit empty constructor; it holds no state and has no behaviour of its own.
 */
using UnityEngine;

public class BridgeTile : MonoBehaviour {

	public BridgeTile()
	{
		
	}
}
