/*
 * Plays a grass effect at a role's position. Every 0.1 seconds it checks whether its MapAnim has
 * stopped and no role stands on the recorded tile, and removes itself once both are true.
 */
using UnityEngine;
using System.Collections;

public class GrassEFControl : MonoBehaviour
{
    MapPoint point;

    MapAnim anim;

    // Use this for initialization
    void Awake()
    {
        // Survives scene loads; only its own check in CheckDestroy removes it.
        DontDestroyOnLoad(this.gameObject);
    }

    public void PlayEF(RoleBase role)
    {
        Vector3 pos = role.transform.position;
        // Places the effect 0.05 lower on z than the role.
        pos.z -= 0.05f;
        this.transform.position = pos;
        this.point.x = role.tX;
        this.point.y = role.tY;
        // anim is fetched here, so CheckDestroy depends on PlayEF having run first.
        this.anim = GetComponent<MapAnim>();
        StartCoroutine(CheckDestroy());
    }

    IEnumerator CheckDestroy()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.1f);
            if (!this.anim.isPlaying && !RoleManager.Instance.CheckRoleInPoint(point.x, point.y))
            {
                GameObject.Destroy(this.gameObject);
            }
        }

    }
	
}
