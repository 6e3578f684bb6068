using UnityEngine;

/// <summary>
/// The bag panel: the items in the bag with their amounts.
/// </summary>
public class Panel_Backpack : MonoBehaviour
{
    /// <summary>
    /// Opened for the blending (tiaohe) recipes rather than the plain bag.
    /// </summary>
    public static bool OpenBPrec;

    [SerializeField]
    private UITable table;
    /// <summary>
    /// A row: "name" and "num" labels.
    /// </summary>
    [SerializeField]
    private GameObject prefab;
    /// <summary>
    /// The recipes' part, shown in the OpenBPrec mode.
    /// </summary>
    [SerializeField]
    private GameObject recRoot;
    [SerializeField]
    private GameObject btnBack;

    void Awake()
    {
        prefab.SetActive(false);
        UIEventListener.Get(btnBack).onClick = go =>
        {
            GameUIControl.Instance.DeletePanel(gameObject);
            UISingleton<Panel_Money>.Instance.Show(false, 0f);
        };
    }

    void OnEnable()
    {
        UpdatePanel();
    }

    void Update()
    {
        // the opener sets the mode after the panel is built
        recRoot.SetActive(OpenBPrec);
    }

    public void UpdatePanel()
    {
        foreach (Transform row in table.transform)
        {
            if (row.gameObject != prefab)
            {
                Destroy(row.gameObject);
            }
        }
        foreach (ItemData item in DataManager.I.currData.items)
        {
            if (item.amount <= 0)
            {
                continue;
            }
            GameObject row = NGUITools.AddChild(table.gameObject, prefab);
            row.name = item.hashId.ToString();
            row.SetActive(true);
            row.transform.Find("name").GetComponent<UILabel>().text = item.Get().GetName();
            row.transform.Find("num").GetComponent<UILabel>().text = item.amount.ToString();
        }
        table.Reposition();
    }
}
