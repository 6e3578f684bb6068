/*
 * Builds a shop grid from a template item. Start wires the back, refresh and description-close
 * buttons, then calls RefreshContent, which rebuilds six copies of the template in three columns
 * under the template's parent. Clicking a copy opens the shared description panel. A copy's Buy
 * child greys itself out and stops responding after its first click.
 */
using UnityEngine;

/// <summary>
/// 精鹭等运势商店
/// </summary>
public class Panel_LuckShop : UISingleton<Panel_LuckShop> {
	//返回按钮
	[SerializeField] private GameObject btnBack;
	//商品的Item
	[SerializeField] private GameObject ItemPreIcon;
	[SerializeField] private GameObject btnRefresh;
	[SerializeField] private GameObject Obj_ItemDescUI;
	[SerializeField] private GameObject btnCloseItemDescUI;

	#region 生命周期函数
	// Use this for initialization
	void Start () {
		UIEventListener.Get (btnBack).onClick = OnClick_btnBack;
		UIEventListener.Get(btnRefresh).onClick = OnClick_btnRefresh;
		UIEventListener.Get(btnCloseItemDescUI).onClick = OnClick_CloseItemDescUI;
		RefreshContent ();
	}
	#endregion

	#region 辅助函数
	/// <summary>
	/// 刷新界面
	/// </summary>
	void RefreshContent() {
		//显示参考模板
		ItemPreIcon.SetActive(true);

		//销毁之前创建的Icon
		Transform parents = ItemPreIcon.transform.parent;
		// Destroy takes effect at the end of the frame, so children can be removed while the
		// parent is being enumerated. A child named Item is kept, but Instantiate gives clones a
		// (Clone) suffix, so they are removed.
		foreach (Transform child in parents) {
			string name = child.gameObject.name;
			if (name != "Item") {
				Destroy(child.gameObject);
			}
		}

		//创建对应数量的Icon，从上往下创建，3个换行
		Vector3 pos_ = ItemPreIcon.transform.localPosition;
		int width_ = ItemPreIcon.GetComponent<UISprite>().width + 8;
		int height_ = ItemPreIcon.GetComponent<UISprite>().height + 8;
		int startH_ = -1;
		// mode is the column and startH_ is the row. For i = 4, mode is 1 and startH_ is 1, so
		// that copy sits one width (sprite width plus 8) to the right of the template and one
		// height below it.
		for(int i=0; i<6; i++) {
			Vector3 newPos = pos_;
			int mode = i % 3;
			if(mode == 0) {
				startH_ += 1;
			}
			newPos.x += width_ * mode;
			newPos.y -= height_ * startH_;
			GameObject newIcon = GameObject.Instantiate(ItemPreIcon, parents);
			newIcon.transform.localPosition = newPos;
			UIEventListener.Get(newIcon).onClick = OnClick_ItemDescUI;
			//购买按钮
			UIEventListener.Get((newIcon.transform.Find("Buy").gameObject)).onClick = OnClick_btnBuyItem;
		}

		//隐藏参考模板
		ItemPreIcon.SetActive(false);
		parents.gameObject.transform.parent.GetComponent<UIScrollView>().ResetPosition();
	}
	#endregion

	#region 按钮事件
	//刷新
	void OnClick_btnRefresh(GameObject go) {
		RefreshContent();
	}
	//购买
	void OnClick_btnBuyItem(GameObject go) {
		Debug.Log("oh yeah");
		go.GetComponent<UISprite>().spriteName = "button_hui";
		UIEventListener uie = go.GetComponent<UIEventListener>();
		Destroy(uie);
	}
	//返回
	void OnClick_btnBack(GameObject go) {
		GameUIControl.Instance.DeletePanel(this.gameObject);
		UISingleton<Panel_Money>.Instance.Show(false, 0.0f);
	}
	//打开详情面板
	void OnClick_ItemDescUI(GameObject gb) {
		Obj_ItemDescUI.SetActive(true);
	}
	//关闭详情面板
	void OnClick_CloseItemDescUI(GameObject go) {
		Obj_ItemDescUI.SetActive(false);
	}
	#endregion
}
