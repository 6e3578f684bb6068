/*
 * Update-notice page with tab buttons, two link labels and a back callback. Start routes
 * MyHttpHandler responses to HtttpResult, and Open binds the controls and sends the request.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class UIUpdateNotice : MonoBehaviour
{
    [SerializeField]
    GameObject btnBack;
    [SerializeField]
    List<UIUpdateNoticeButton> btns = new List<UIUpdateNoticeButton>();
    [SerializeField]
    List<GameObject> pages = new List<GameObject>();
    [SerializeField] private UILabel lable_url1;
    [SerializeField] private UILabel lable_url2;
    int selected;
    System.Action onBack;

    private void Start() {
        MyHttpHandler.GetInstance.init();
        MyHttpHandler.GetInstance.httpRecMsg = HtttpResult;
    }


    /// <summary>
    /// Binds each non-null tab button to ClickBtnTab. Link labels are optional. The HTTP request is
    /// sent last, after Start has set the handler.
    /// </summary>
    public virtual void Open(System.Action callback)
    {
        onBack = callback;

        for (int i = 0, max = btns.Count; i < max; i++)
        {
            if (btns[i] != null)
                btns[i].BindEvent(ClickBtnTab);
        }

        UIEventListener.Get(btnBack).onClick = ClickBtnBack;
        if (lable_url1!=null)
            UIEventListener.Get(lable_url1.gameObject).onClick = ClickBtnURL1;
        if (lable_url2 != null)
            UIEventListener.Get(lable_url2.gameObject).onClick = ClickBtnURL2;

        MyHttpHandler.GetInstance.HttpGetRequest_fix();

    }

    private void ClickBtnURL1(GameObject go) {
        Application.OpenURL(Localization.Get("k50235"));
    }

    private void ClickBtnURL2(GameObject go)
    {
        Application.OpenURL(Localization.Get("k50236"));
    }

    void ClickBtnBack(GameObject go)
    {
        if (onBack != null)
        {
            onBack();
        }
    }
    /// <summary>
    /// Passes the raw response to PokemonAreaSettings.GetStampTime.
    /// </summary>
    void HtttpResult(string result)
    {
        PokemonAreaSettings settings = new PokemonAreaSettings();
        settings.GetStampTime(result);
    }

    void ClickBtnTab(UIUpdateNoticeButton btn)
    {
        // selected starts at 0, so tab 0 and page 0 are taken as shown at first. A switch hides
        // the old pair and then shows the new one.
        int index = btns.IndexOf(btn);
        if (index != selected)
        {
            btns[selected].SetState(false);
            pages[selected].SetActive(false);
            btns[index].SetState(true);
            pages[index].SetActive(true);
            selected = index;
        }
    }

    private void OnDestroy()
    {
        this.onBack = null;
        // Unloads the GiftScript image only when its name is set and the texture manager still
        // exists.
        if (GiftScript.monster_image != string.Empty && ResourceMgr<Texture, TextureMgr>.Instance != null)
        {
            ResourceMgr<Texture, TextureMgr>.Instance.UnLoad(GiftScript.monster_image, GiftScript.TexGroupId);
        }
    }
}
