// Stand-in for the OpenIAB (OnePF) billing plugin's event manager: TO BE WRITTEN (start issue).
using UnityEngine;

public class OpenIABEventManager : MonoBehaviour
{
}
