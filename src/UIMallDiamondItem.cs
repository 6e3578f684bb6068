/*
 * Diamond pack entry in the shop. It shows the price as a dollar string and lets callers read back
 * the shown price, title, description and texture.
 */
using UnityEngine;

public class UIMallDiamondItem : MonoBehaviour {

	public GameObject btn_BuyDiamond;

	public float payCountForBuy;

	public UILabel lab_payCount;

	public UILabel lab_titleName;

	public UILabel lab_Des;

	public UITexture goodsTex;

	public void SetPanelCount()
	{
		// The float uses the current culture's format, so 4.99 shows as "$4.99" where the decimal
		// separator is a dot.
		this.lab_payCount.text = "$" + payCountForBuy.ToString();
	}

	public string GetPayCount()
	{
		return this.lab_payCount.text;
	}

    public string GetTitleName()
    {
        return this.lab_titleName.text;
    }

    public string GetDes()
    {
        return this.lab_Des.text;
    }

    public Texture GetTex()
    {
        return goodsTex.mainTexture;
    }
}
