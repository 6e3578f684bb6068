/*
 * Foldable header for a group of missions. A click flips foldOut, rotates the icon 90 degrees when
 * folded, shows or hides every row, and notifies the menu. UpdatePanel rebuilds items from the
 * table's child UIMissionItem components, so the list follows the current children.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMissionTable : MonoBehaviour 
{
	public UITable tab;

	[SerializeField]
	private Transform icon;


	[HideInInspector]
	public List<UIMissionItem> items = new List<UIMissionItem>();


	private bool foldOut = true;


	public void UpdatePanel()
	{
		icon.localRotation = foldOut ? Quaternion.identity : Quaternion.Euler(0, 0, 90);

		items.Clear();

		Transform trans = tab.transform;

		for (int i = 0, imax = trans.childCount; i < imax; ++i)
		{
			UIMissionItem item = trans.GetChild(i).GetComponent<UIMissionItem>();
			if (item != null)
			{
				items.Add(item);
			}
		}

		for (int i = 0, imax = items.Count; i < imax; ++i)
		{
			items[i].gameObject.SetActive(foldOut);
		}

		tab.Reposition();
	}

	void OnClick()
	{
		foldOut = !foldOut;

		UpdatePanel();

		UISingleton<UIMissionMenu>.Instance.ClickMissionTab(this);
	}

	void OnDestroy()
	{
		items.Clear();
		items = null;
	}
}
