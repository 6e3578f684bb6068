/*
 * Fills the player's card from the current save when GetData is called; the back button closes the
 * card and hides the money bar.
 */
using UnityEngine;

/// <summary>
/// The player's card.
/// </summary>
public class Panel_PersonalInformation : MonoBehaviour
{
    [SerializeField]
    private UILabel labName;
    [SerializeField]
    private UILabel labPokemons;
    [SerializeField]
    private UILabel labAchiPoint;
    [SerializeField]
    private UISprite spPlayer;
    [SerializeField]
    private GameObject btnBack;

    void Awake()
    {
        UIEventListener.Get(btnBack).onClick = go =>
        {
            GameUIControl.Instance.DeletePanel(gameObject);
            UISingleton<Panel_Money>.Instance.Show(false, 0f);
        };
    }

    public void GetData()
    {
        GameData data = DataManager.I.currData;
        labName.text = data.playerName;
        spPlayer.spriteName = data.GetPlayerIconName();
        // The count adds party and storage pokemons, so 6 in the party and 20 stored shows 26.
        labPokemons.text = (data.pokemons.Count + data.store.Count).ToString();
        labAchiPoint.text = data.achiPoint.ToString();
    }
}
