/*
 * Sets this object's tk2d sprite to the "Collect1" frame once, when it starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class Monsterballs : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		tk2dSprite ts = gameObject.GetComponent<tk2dSprite>();
		ts.SetSprite("Collect1");
	}
}
