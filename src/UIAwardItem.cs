/*
 * Shows one mission award: looks up the award by ID in MissionManager and shows its icon and the
 * given amount, or blanks both when the lookup returns null.
 */
using UnityEngine;

public class UIAwardItem : MonoBehaviour 
{
	[SerializeField]
	private UILabel labAmount;

	[SerializeField]
	private UISprite spIcon;


	public void UpdatePanel(int awardId, int amount)
	{
		MissionAward award = MonoSingleton<MissionManager>.Instance.GetAward(awardId);
		if (award == null)
		{
			spIcon.spriteName = string.Empty;
			labAmount.text = string.Empty;
		}
		else
		{
			spIcon.spriteName = award.icon;
			labAmount.text = amount.ToString();
		}
	}
}
