/*
 * List row for one item. UpdatePanel stores the ID and fills the icon, name, count and
 * description. The use button passes this row to UILanSystem.UseItem, which can read the stored
 * id. The icon texture reference is cleared when the row is destroyed.
 */
using UnityEngine;

public class UIItemNode : MonoBehaviour 
{
	[SerializeField]
	private GameObject btnUse;

	[SerializeField]
	private UITexture texIcon;

	[SerializeField]
	private UILabel labNum;

	[SerializeField]
	private UILabel labName;

	[SerializeField]
	private UILabel labDesc;


	public int id
	{
		get;
		private set;
	}


	void Awake()
	{
		UIEventListener.Get(btnUse).onClick = ClickBtnUse;
	}

	void OnDestroy()
	{
		texIcon.mainTexture = null;
	}

	public void UpdatePanel(int id, Texture icon, string name, int num, string desc)
	{
		this.id = id;
		texIcon.mainTexture = icon;
		labName.text = name;
		labNum.text = num.ToString();
		labDesc.text = desc;
	}

	void ClickBtnUse(GameObject go)
	{
		UISingleton<UILanSystem>.Instance.UseItem(this);
	}
}
