/*
 * Drives the main menu's fold-out button ring and the panels its buttons open. Start records each
 * vertical and horizontal button's position, stacks the buttons invisibly on the show button, and
 * attaches handlers that load their panel only while the menu is unfolded. HandleShowBtn flips
 * bShow and tweens the buttons out or back with staggered timings. bPlaying blocks further toggles
 * until PlayFinish runs. The activities and diamond buttons are hidden when the menu unfolds and
 * reappear after a fold finishes. A one-shot tutorialEvent lets tutorial code react to the next
 * toggle or to the character panel opening.
 */
using UnityEngine;
using System.Collections.Generic;

public class Panel_Main : MonoBehaviour {
	public GameObject btnShow;	//展示用按钮
	public static Panel_Main Instance { get; private set; }

	public UISprite showIcon;

	public List<GameObject> verList;	//竖向的按钮
	public List<GameObject> horList;	//横向的按钮
	public GameObject panelBG;	//背景板
	[SerializeField]
	private GameObject achiMark;	//任务达成标记
	[SerializeField]
	private GameObject btnActivities;//活动领取按钮
	[SerializeField]
	private GameObject btnDiamond;//钻石常驻按钮
	private List<Vector3> vposs;
	private List<Vector3> hposs;
	private bool bShow;		//是否显示按钮

	private bool bPlaying;	//是否正在播放动画
	private AudioManager audioMgr;

	private float stepTime = 0.1f;

	private System.Action tutorialEvent;

	/// <summary>
	/// panelBG is switched on and off together with bShow, so an inactive panelBG means the menu is
	/// folded.
	/// </summary>
	public bool IsFolding() {
		return !panelBG.activeSelf;
	}

	public bool IsHide() {
		return !gameObject.activeSelf;
	}

	/// <summary>
	/// A click is simulated only when the current state differs from the one requested, so repeated
	/// calls with the same value never toggle the menu back.
	/// </summary>
	public void TryFolding( bool folding ) {
		if (IsFolding() == folding)
			return;
		OnClickBtnShow();
	}

	//用于教程指导按钮生成
	public void OnClickBtnShow() {
		// Sends the button an OnClick message as a real click would, which reaches the
		// HandleShowBtn listener set in Start. DontRequireReceiver avoids an error if nothing
		// answers.
		btnShow.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver );
	}

	//点击存取档按钮，用于新手引导
	public void OnClickBtnSaveOrLoad() {
		// Index 3 is the save/load button wired in Start, so this path goes through the same bShow
		// check and panel load as a real click.
		verList[3].SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver );
	}

	public void OnClickBtnMall() {
		verList[0].SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver );
	}

	public void SetTutorialEvent(System.Action callback) {
		tutorialEvent = callback;
	}

	#region 生命周期函数
	/// <summary>
	/// Awake runs before any Start, so Instance is already available to other scripts during their
	/// Start. The two side buttons stay hidden until Start has wired them.
	/// </summary>
	void Awake () {
		Instance = this;
		audioMgr = ResourceMgr<AudioClip, AudioManager>.Instance;
		btnActivities.SetActive(false);
		btnDiamond.SetActive(false);
	}
	
	void OnDestroy () {
		Instance = null;
		tutorialEvent = null;
	}

	// Use this for initialization
	void Start () {
		if(DataManager.I.currData.isCanClickTiaoheBtn){
			verList[6].transform.Find("mask").gameObject.SetActive(false);
		}
		if (DataManager.I.currData.HasItem (3915)) {
			horList[3].transform.Find("mask").gameObject.SetActive( false );
		}
		UISprite sprite = horList[0].transform.Find("Sprite").GetComponent<UISprite>();
		if( sprite != null ){
			if (DataManager.I.currData.mType == PlayerType.Boy) {
				sprite.spriteName = "Character";
			} else {
				sprite.spriteName = "Character2";
			}
			sprite.MakePixelPerfect();
		}

		// Each button's local position is saved before the button is moved onto the show button at
		// alpha 0. The unfold tweens read vposs and hposs by the same index as verList and
		// horList.
		panelBG.SetActive (bShow);
		vposs = new List<Vector3>();
		foreach (GameObject go in verList) {
			vposs.Add(go.transform.localPosition);
			go.transform.position = btnShow.transform.position;
			go.GetComponent<UISprite>().alpha = 0;
		}
		hposs = new List<Vector3>();
		foreach (GameObject go in horList) {
			hposs.Add(go.transform.localPosition);
			go.transform.position = btnShow.transform.position;
			go.GetComponent<UISprite>().alpha = 0; 
		}

		UIEventListener.Get(btnShow).onClick = HandleShowBtn;

		// Every menu handler returns at once while bShow is false, so clicks on the stacked,
		// invisible buttons do nothing until the menu is unfolded.
		UIEventListener.Get (verList[0]).onClick = (GameObject go)=>{
			if (!bShow) {
				return;
			}
			audioMgr.ClickPlay (SoundType.Click);
			GameUIControl.Instance.LoadUIToPoolNP (GameUIType.panel_Mall, (GameObject gu) => {
				if (UISingleton<Panel_Money>.Instance != null) {
					UISingleton<Panel_Money>.Instance.Show (true, 0.0f);
				}
			});
		};
		
		UIEventListener.Get(verList[1]).onClick = (GameObject go)=>{
			if( ! bShow ){
				return;
			}
			audioMgr.ClickPlay( SoundType.Click );
			//ヘルプ
			GameUIControl.Instance.LoadUINP( GameUIType.pnl_help, (GameObject gu)=>{
				gu.GetComponent<UIUpdateNotice>().Open(() => GameUIControl.Instance.DeletePanel(gu));
				if( UISingleton<Panel_Money>.Instance != null )
				{
					UISingleton<Panel_Money>.Instance.Show( true, 0.0f );
				}
			});
		};
		
		UIEventListener.Get (verList[2]).onClick = (GameObject go)=>{
			if (!bShow) {
				return;
			}
			audioMgr.ClickPlay (SoundType.Click);
			//実績
			GameUIControl.Instance.LoadUIToPoolNP (GameUIType.Panel_Achievement, (GameObject gu) => {
			});
		};
		
		UIEventListener.Get (verList[3]).onClick = (GameObject go)=>{
			if (!bShow) {
				return;
			}
			audioMgr.ClickPlay (SoundType.Click);
			GameUIControl.Instance.LoadUIToPoolNP (GameUIType.Panel_SaveOrLoad, (GameObject gu)=>{
				gu.GetComponent<Panel_SaveOrLoad>().UpdatePanel();
				gu.GetComponent<Panel_SaveOrLoad>().loadOk = HandleLoadedSav;
			});
		};
		
		UIEventListener.Get(verList[4]).onClick = (GameObject go)=>{
			if( ! bShow ){
				return;
			}
			audioMgr.ClickPlay( SoundType.Click );
			GameUIControl.Instance.LoadUIToPoolNP( GameUIType.Panel_lottery, (GameObject gu)=>{
				gu.GetComponent<Panel_lottery> ().Show ();
			});
		};

		//秘伝ショップ
		UIEventListener.Get(verList[5]).onClick = (GameObject go)=>{
			if( ! bShow ){
				return;
			}
			audioMgr.ClickPlay(SoundType.Click);
			GameUIControl.Instance.LoadUIToPoolNP(GameUIType.panel_Mall, (GameObject gu)=>{
				UISingleton<Panel_Money>.Instance.Show(true, 0.0f);
				Panel_Mall.Instance.Show(Mall.GroupType.SkillBook, true);
			});
		};

		UIEventListener.Get(verList[6]).onClick = (GameObject go)=>{
			if( ! bShow ){
				return;
			}
			audioMgr.ClickPlay(SoundType.Click);
			// Without item 3920, a confirmation box is shown and nothing loads. OpenBPrec is set
			// to true before this backpack load, while the horList[2] handler sets it to false
			// after its own load.
			if(!DataManager.I.currData.HasItem(3920)){
				UISingleton<UIConfirmationBox>.Instance.Show( Localization.Get("k1816"), Localization.Get("k8008"), null);
				return ;
			}
			Panel_Backpack.OpenBPrec = true;
			GameUIControl.Instance.LoadUINP(GameUIType.Panel_Backpack,  (GameObject gu) => {
				UISingleton<Panel_Money>.Instance.Show(true, 0.0f);
			});
		};
		
		UIEventListener.Get(horList[0]).onClick = (GameObject go)=>{
			if( ! bShow ){
				return;
			}
			audioMgr.ClickPlay(SoundType.Click);
			Panel_Mall.openbg=false;
			GameUIControl.Instance.LoadUIToPoolNP( GameUIType.Panel_PersonalInformation, ( GameObject gu )=>{
				gu.GetComponent<Panel_PersonalInformation>().GetData();
				if(UISingleton<Panel_Money>.Instance != null)
				{
					UISingleton<Panel_Money>.Instance.Show(true, 0.0f);
				}
			});
		};
		
		UIEventListener.Get(horList[1]).onClick = (GameObject go)=>{
			if( ! bShow ){
				return;
			}
			audioMgr.ClickPlay( SoundType.Click );
			GameUIControl.Instance.LoadUIToPoolNP( GameUIType.pnl_elves, ( GameObject gu )=>{
				if(UISingleton<Panel_Money>.Instance != null){
					UISingleton<Panel_Money>.Instance.Show(true, 0.0f);
				}
				UISingleton<UIPokemonMenu>.Instance.OpenMenu();
				// Fired only after the character panel and its menu are open, then cleared so
				// reopening does not repeat it.
				if( tutorialEvent != null ){
					tutorialEvent();
					tutorialEvent = null;
				}
			});
		};
		
		UIEventListener.Get (horList[2]).onClick = (GameObject go)=>{
			if (!bShow) {
				return;
			}
			audioMgr.ClickPlay (SoundType.Click);
			GameUIControl.Instance.LoadUIToPoolNP (GameUIType.Panel_Backpack, (GameObject gu) => {
				if( UISingleton<Panel_Money>.Instance != null )
				{
					UISingleton<Panel_Money>.Instance.Show( true, 0.0f );
				}
				Panel_Backpack.OpenBPrec = false;
			});
		};

		UIEventListener.Get(horList[3]).onClick = (GameObject go)=>{
			if( ! bShow ){
				return;
			}
		audioMgr.ClickPlay(SoundType.Click);
		// The same item 3915 decides in Start whether this button's mask is removed.
		if(!DataManager.I.currData.HasItem(3915)){
				UISingleton<UIConfirmationBox>.Instance.Show( Localization.Get("k1896"), Localization.Get("k8008"), null);
				return ;
			}
			GameUIControl.Instance.LoadUIToPoolNP(GameUIType.Panel_Map, ( GameObject gu )=>{
			});
		};

		if (btnActivities != null) {
			btnActivities.SetActive(true);
			// Sprite3 is shown while GiftID holds fewer than three entries.
			if(DataManager.I.currData.GiftID.Count < 3){
				btnActivities.transform.Find("Sprite3").gameObject.SetActive( true );
			}else{
				btnActivities.transform.Find("Sprite3").gameObject.SetActive( false );
			}
			UIEventListener.Get(btnActivities).onClick = (GameObject go) => {
				audioMgr.ClickPlay (SoundType.Click);
				GameUIControl.Instance.LoadUIToPoolNP( GameUIType.pnl_activities, ( GameObject obj )=>{
					obj.GetComponent<UIActivities>().Open( () => {
                        GameUIControl.Instance.DeletePanel(GameUIType.pnl_activities);
                    });
				});
			};
		}

		//钻石常驻按钮
		if (btnDiamond != null) {
			btnDiamond.SetActive(true);
			UIEventListener.Get(btnDiamond).onClick = (GameObject go) => {
				audioMgr.ClickPlay (SoundType.Click);
				GameUIControl.Instance.LoadUIToPoolNP (GameUIType.panel_Mall, (GameObject gu) => {
					UISingleton<Panel_Money>.Instance.Show (true, 0.0f);
					Panel_Mall.Instance.Show (Mall.GroupType.DiamondRecharge, true);
				});
			};
		}
	}
	#endregion

	//有没成就完成
	public void SetAchiMarkState() {
		// The mark is hidden first, then CheckAchievementState is tried on the four groups in
		// order. The first group that returns true shows the mark and ends the scan.
		System.Func<List<List<Achievement>>, bool> achiIsDone = MonoSingleton<AchievementTool>.Instance.CheckAchievementState;
		AchievementMan ach = AchievementMan.Instance;
		List<List<List<Achievement>>> achiLists = new List<List<List<Achievement>>>()
    {
      ach.pmList, ach.eventList, ach.fightList,ach.missionList,
    };

		achiMark.gameObject.SetActive(false);
		for (int i = 0; i < achiLists.Count; i++) {
			if (achiIsDone(achiLists[i])) {
				achiMark.gameObject.SetActive(true);
				return;
			}
		}
	}
	#region 按钮事件
	//按下按show按钮
	void HandleShowBtn (GameObject go) {
		// Toggles are ignored while an earlier fold or unfold is still animating. PlayFinish
		// clears bPlaying.
		if( bPlaying ){
			return;
		}
		
		// A pending tutorial callback runs before the state flips and is then cleared, so it fires
		// at most once.
		if( tutorialEvent != null ){
			tutorialEvent();
			tutorialEvent = null;
		}

		bShow = ! bShow;
		panelBG.SetActive (bShow);
		Panel_Control.Instance.ShowUI( ! bShow );

		float time;
		int cnt;
		GameObject btn;
		Vector3 foldPos = btnShow.transform.localPosition;

		if (bShow) {
			if (btnActivities != null) {
				btnActivities.SetActive(false);
			}
			//钻石按钮状态
			if (btnDiamond != null) {
				btnDiamond.SetActive(false);
			}
			SetAchiMarkState();
			// Buttons start one stepTime apart. With four horizontal buttons, the tween durations
			// are 0.1, 0.2, 0.3 and 0.4 seconds. The last button is tweened separately so that
			// only its tween calls PlayFinish.
			time = stepTime;
			cnt = horList.Count-1;
			for (int i = 0; i < cnt; ++i) {
				btn = horList[i];
				TweenPosition.Begin(btn, time,hposs[i]);
				TweenAlpha.Begin(btn, time, 1);
				time+=stepTime;
			}
			btn = horList[cnt];
			TweenPosition.Begin(btn, time,hposs[cnt]).SetOnFinished(PlayFinish);
			TweenAlpha.Begin(btn, time, 1);
			bPlaying = true;
			// Vertical timings restart at stepTime and no vertical tween calls PlayFinish, so
			// bPlaying follows the horizontal row alone.
			time = stepTime;
			cnt = verList.Count;
			for (int i = 0; i < cnt; ++i) {
				btn = verList[i];
				TweenPosition.Begin(btn, time,vposs[i]);
				TweenAlpha.Begin(btn, time, 1);
				time+=stepTime;
			}
			showIcon.spriteName = "Minus";
			showIcon.MakePixelPerfect();
		}else {
			// Folding mirrors unfolding, but sends every button to the show button's local
			// position at alpha 0. The side buttons stay as they are until PlayFinish runs.
			time = stepTime;
			cnt = horList.Count-1;
			for (int i = 0; i < cnt; ++i) {
				btn = horList[i];
				TweenPosition.Begin(btn, time,foldPos);
				TweenAlpha.Begin(btn, time, 0);
				time+=stepTime;
			}
			btn = horList[cnt];
			TweenPosition.Begin(btn, time,foldPos).SetOnFinished(PlayFinish);
			TweenAlpha.Begin(btn, time, 0);
			bPlaying = true;
            time = stepTime;
			cnt = verList.Count;
			for (int i = 0; i < cnt; ++i) {
				btn = verList[i];
				TweenPosition.Begin(btn, time,foldPos);
				TweenAlpha.Begin(btn, time, 0);
				time+=stepTime;
			}
			showIcon.spriteName = "Plus";
			showIcon.MakePixelPerfect();
		}
	}
	#endregion

	#region 辅助函数
	/// <summary>
	/// Runs when the last horizontal tween ends. The side buttons return only if the menu finished
	/// in the folded state.
	/// </summary>
	void PlayFinish() {
		if (btnActivities != null) {
			if( bShow == false ){
				btnActivities.SetActive(true);
			}
		}
		//钻石按钮状态
		if (btnDiamond != null) {
			if( bShow == false ){
				btnDiamond.SetActive(true);
			}
		}
		bPlaying = false;
	}

	/// <summary>
	/// Folds instantly, with no tweens and no PlayFinish call, so bPlaying and the side buttons are
	/// left untouched. bShowCtrl decides whether the control UI is shown again.
	/// </summary>
	public void HideMenuQuick( bool bShowCtrl ) {
		bShow = false;
		panelBG.SetActive (bShow);
		if (bShowCtrl) {
			Panel_Control.Instance.ShowUI( ! bShow );
		}
		Vector3 foldPos = btnShow.transform.localPosition;
		foreach( GameObject go in horList ){
			go.transform.localPosition = foldPos;
			go.GetComponent <UISprite>().alpha = 0;
		}
		foreach( GameObject go in verList ){
			go.transform.localPosition = foldPos;
			go.GetComponent <UISprite>().alpha = 0;
		}
		showIcon.spriteName = "Plus";
		showIcon.MakePixelPerfect();
	}

	/// <summary>
	/// Set as the save/load panel's loadOk callback, so the current area's objects and NPCs are
	/// destroyed after a save is loaded.
	/// </summary>
	private void HandleLoadedSav() {
		MapManager.Instance.DestroyAreaMutObj();
		RoleManager.Instance.DestroyCurrAreaNPC ();
	}
	#endregion

	//动画是否结束
	public bool PlayingFoldingAnim(){
		return bPlaying;
	}
	
	/// <summary>
	/// The parameter shadows the field. gameObject follows the argument, while the side buttons
	/// follow the menu's own bShow and are shown only when the menu is folded.
	/// </summary>
	public void ShowUI(bool bShow){
		gameObject.SetActive (bShow);
		if (btnActivities != null) {
			btnActivities.SetActive(!this.bShow);
		}
		if (btnDiamond != null) {
			btnDiamond.SetActive(!this.bShow);
		}
	}
}
