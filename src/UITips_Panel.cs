/*
 * Floating tip that fades and moves in with two tweens and destroys itself when the position tween
 * finishes. SetContent sets the text, starts both tweens and adds a caller callback that also runs
 * on that finish.
 */
using UnityEngine;

public class UITips_panel : MonoBehaviour {

	public UILabel lab_content;

	public TweenAlpha ta;

	public TweenPosition tp;

	void Start()
	{
		ta.ResetToBeginning();
		tp.ResetToBeginning();
		tp.AddOnFinished(
			new EventDelegate(delegate() {
			GameObject.Destroy(this.gameObject);
		}));
	}

	public void SetContent(string text, EventDelegate ed)
	{
		this.lab_content.text = text;
		ta.PlayForward();
		tp.PlayForward();
		tp.AddOnFinished(ed);
	}
}
