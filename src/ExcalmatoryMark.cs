/*
 * Shows a mark above a role. It plays a sound, attaches to the role at the role's height and
 * bounces up 3.5 units and back in 0.1 seconds each way. After contTime seconds it destroys itself
 * and runs the callback.
 */
using UnityEngine;
using System;
using System.Collections;
using DG.Tweening;

public class ExcalmatoryMark : MonoBehaviour {

	public float contTime = 1f;

	public void Play(RoleBase role, Action fl)
	{
        ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.ExcalamationMark);

		// Parenting first makes the local position below relative to the role, so the mark follows
		// it.
		this.transform.parent = role.transform;
		Vector3 pos = Vector3.zero;
        pos.y += role.GetRoleHeight();
		this.transform.localPosition = pos;
		this.transform.localScale = Vector3.one;
        // target keeps the resting height before pos is raised for the upward step.
        Vector3 target = pos;
        pos.y += 3.5f;
        this.transform.DOLocalMove(pos, 0.1f).SetEase(Ease.Linear).OnComplete(() => { this.transform.DOLocalMove(target, 0.1f).SetEase(Ease.Linear); });
		StartCoroutine(CheckDestroy(fl));
	}

	IEnumerator CheckDestroy(Action fl)
	{
		yield return new WaitForSeconds(contTime);
		// Destroy takes effect at the end of the frame, so fl still runs after this call; a null
		// fl is skipped.
		GameObject.Destroy(this.gameObject);
        if (fl != null)
        {
            fl();
        }
	}
}
