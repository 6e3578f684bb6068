/*
 * Mission title row whose background sprite shows its selection and the mission's state. A
 * selected row uses the selected sprite; an unselected row shows picked-up once the mission state
 * reaches PickUped, and unlocked otherwise. UpdatePanel sets the title and mission ID and then
 * refreshes the background. Clicks are forwarded to UIMissionMenu.
 */
using UnityEngine;

public class UIMissionItem : MonoBehaviour 
{
	public const string SELECTED = "mission_selected";
	public const string PICKUPED = "mission_pickuped";
	public const string UNLOCKED = "mission_unlocked";


	[SerializeField]
	private UILabel labTitle;

	[SerializeField]
	private UISprite spBg;


	public int missionId
	{
		get;
		private set;
	}

	public bool selected
	{
		get;
		private set;
	}


	public void SetSelect(bool state)
	{
		selected = state;
		UpdateBgColor();
	}

	// change the bg sprite
	private void UpdateBgColor()
	{
		if (selected)
		{
			spBg.spriteName = SELECTED;
		}
		else
		{
			// With no MissionManager, the sprite of an unselected row is left as it was.
			if (MonoSingleton<MissionManager>.Instance == null)
			{
				return;
			}

			Mission m = MonoSingleton<MissionManager>.Instance.GetMission(missionId);
			if (m == null)
			{
				spBg.spriteName = UNLOCKED;
				return;
			}

			spBg.spriteName = m.state >= (int)Mission.State.PickUped ? PICKUPED : UNLOCKED;
		}
	}

	public void UpdatePanel(Mission mission)
	{
		labTitle.text = mission.GetTitleWithState(new Color(95f / 255f, 164f / 255f, 195f / 255f, 1) );
		missionId = mission.hashId;

		UpdateBgColor();
	}

	void OnClick()
	{
		UISingleton<UIMissionMenu>.Instance.ClickMissionTitle(this);
	}
}
