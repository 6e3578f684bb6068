/*
 * Serializable record for one composition recipe: a result item and amount, up to three ingredient
 * IDs with names and counts, a rate that defaults to 100, and unlock-condition fields.
 */
using System;
[Serializable]
public class ItemCompositonInData
{
	public int SuccessItemID;

	public string SuccessItemName = string.Empty;

	public int amount;

	public int ItemID1;

	public string ItemName1 = string.Empty;

	public int ItemCount1;

	public int ItemId2;

	public string ItemName2 = string.Empty;

	public int ItemCount2;

	public int ItemId3;

	public string itemName3 = string.Empty;

	public int ItemCount3;

	public float Successrate = 100f;

	public int addedItem;

	public float addedProbability;

	public int OpenConditionsType = 4;

	public string OpenConditionsMaterials = string.Empty;
}
