using System.Collections.Generic;
using UnityEngine;

public class DoorCheck : MonoBehaviour
{
    /// <summary>
    /// Hides the object before its first frame, so DataManager.I must already be loaded.
    /// </summary>
    void Awake()
    {
        List<MissionData> missions = DataManager.I.currData.missions;
        for (int i = 0; i < missions.Count; i++)
        {
            MissionData mission = missions[i];
            // States ordered after Finished also hide it.
            if (mission.hashId == 2175 && mission.state >= Mission.Finished)
            {
                gameObject.SetActive(false);
            }
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void Function(int n, int m)
    {
        n = n + m;
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
