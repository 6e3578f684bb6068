/*
 * Mission menu window. The left side lists main and side missions in two foldable tables; the
 * right side shows the selected mission's target, pick-up NPC and award icons. UpdateAllPanel
 * rebuilds both tables from MissionManager, resets the scroll view and refreshes the right side.
 * When nothing is selected yet, it selects the first main mission, or else the first side mission.
 * Clicking a title moves the selection and redraws the right side. The back button releases
 * references, deletes the panel and hides the money panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIMissionMenu : UISingleton<UIMissionMenu> 
{
	[SerializeField]
	private UIScrollView sv;

	[SerializeField]
	private UITable tabMissions;

	[SerializeField]
	private UITable tabAwards;


	// right

	[SerializeField]
	private UILabel labTarget;

	[SerializeField]
	private UILabel labPickUpNPC;

	[SerializeField]
	private UISprite spPickUp;

	[SerializeField]
	private UITexture texPickUp;

	// end right


	[SerializeField]
	private UIMissionTable tabMain;

	[SerializeField]
	private UIMissionTable tabSide;

	[SerializeField]
	private GameObject btnBack;

	[SerializeField]
	private GameObject titlePrefab;

	[SerializeField]
	private GameObject awardPrefab;


	[SerializeField]
	private UIAtlas atlasNPC;


	private UIMissionItem selected;






	public void ClickMissionTab(UIMissionTable ui)
	{
        PanelLeftResetPosition();
    }

	public void ClickMissionTitle(UIMissionItem ui)
	{
        // Clicking the title that is already selected is ignored, so its award rows are not
        // rebuilt.
        if (selected == ui)
        {
            return;
        }

		if (selected != null && selected != ui)
		{
			selected.SetSelect(false);
		}

		selected = ui;
		selected.SetSelect(true);

		UpdatePanelRight();
	}

	private void UpdatePanelRight()
	{
		if (selected == null)
		{
			if (tabMain != null && tabMain.items.Count != 0)
			{
				selected = tabMain.items[0];
			}
			else if (tabSide != null && tabSide.items.Count != 0)
			{
				selected = tabSide.items[0];
			}
		}

		if (selected == null)
		{
			ResetMissionInfo();
			return;
		}

		// A default picked above has not been highlighted yet, so the highlight is set again here.
		selected.SetSelect(true);

		Mission mission = MonoSingleton<MissionManager>.Instance.GetMission(selected.missionId);
		if (mission == null)
		{
			ResetMissionInfo();
			Debug.LogWarning("[Error] id = " + selected.missionId);
			return;
		}

		// The previous mission's award rows are removed before new ones are added.
		ResetAwardInfo();

		if (labTarget != null)
		{
			labTarget.text = mission.GetTargetDesc();
		}

	    if (labPickUpNPC != null)
	    {
	        labPickUpNPC.text = mission.GetPickUpNPCName();
	    }

	    if (spPickUp != null)
	    {
	        spPickUp.atlas = atlasNPC;
	        spPickUp.spriteName = mission.GetPickUpIconName();
	    }

		// awards and awardsAmount are indexed in parallel, so awardsAmount needs at least as many
		// entries as awards.
		for (int i = 0, imax = mission.awards.Count; i < imax; ++i)
		{
			UIAwardItem item = NGUITools.AddChild(tabAwards.gameObject, awardPrefab).GetComponent<UIAwardItem>();
			if (item != null)
			{
				item.UpdatePanel(mission.awards[i], mission.awardsAmount[i]);
			}
		}

		tabAwards.Reposition();
		tabAwards.repositionNow = true;
	}

	private void PanelLeftResetPosition()
	{
		tabMissions.Reposition();
		sv.ResetPosition();
	}


	public void UpdateAllPanel()
	{
		UpdateTab(tabMain, MainType.Main);
		UpdateTab(tabSide, MainType.Side);
		PanelLeftResetPosition();
		UpdatePanelRight();
	}

	private void ClickBtnBack(GameObject go)
	{
		Release();
		GameUIControl.Instance.DeletePanel(gameObject);

		UISingleton<Panel_Money>.Instance.Show(false, 0f);
	}


	private void UpdateTab(UIMissionTable tab, MainType type)
	{
		if (tab == null)
		{
			return;
		}

		List<Mission> missions = MonoSingleton<MissionManager>.Instance.GetMissions(type, true);
		Mission m = null;
		// Walking backwards lets RemoveAt run without skipping entries. Child missions and
		// missions that are awarded or locked are dropped from the list.
		for (int i = missions.Count - 1; i >= 0; --i)
		{
			m = missions[i];
			if (m.HasParentMission() || m.state == (int)Mission.State.Awarded
				|| m.state == (int)Mission.State.Locked)
			{
				missions.RemoveAt(i);
			}
		}

		int count = missions.Count;

		ModifyListSize(count, tab.items, tab.tab.gameObject, titlePrefab, null, null, false);

		for (int i = 0; i < count; ++i)
		{
			// This loop needs tab.items to hold at least count rows after the resize above.
			tab.items[i].UpdatePanel(missions[i]);
		}

		// Rebuilds tab.items from the table's children and applies its fold state.
		tab.UpdatePanel();
	}

	private void ResetAwardInfo()
	{
		Transform trans = tabAwards.transform;
		for (int i = trans.childCount - 1; i >= 0; --i)
		{
			UIAwardItem item = trans.GetChild(i).GetComponent<UIAwardItem>();
			if (item != null)
			{
				Destroy(item.gameObject);
			}
		}
	}

	private void ResetMissionInfo()
	{
		ResetAwardInfo();

		if (labTarget != null)
		{
			labTarget.text = string.Empty;
		}
	}

	/// <summary>
	/// Deselects the current row, drops the NPC atlas and sprite references, and clears the target
	/// text and award rows. spPickUp is set to null, so later right-side updates skip the NPC icon.
	/// </summary>
	private void Release()
	{
		if (selected != null)
		{
			selected.SetSelect(false);
			selected = null;
		}

		atlasNPC = null;

		if (spPickUp != null)
		{
			if (spPickUp.atlas != null)
			{
				spPickUp.atlas = null;
			}
			spPickUp = null;
		}

		ResetMissionInfo();
	}


	void OnDestroy()
	{
		Release();
		_instance = null;
	}

	void Awake()
	{
		if (spPickUp != null)
		{
			spPickUp.spriteName = string.Empty;
		}
		UIEventListener.Get(btnBack).onClick = ClickBtnBack;
	}
}
