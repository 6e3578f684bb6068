/*
 * Drives the screen shown before one elemental boss challenge. InitChallangePanel must run first
 * with a monster name. It stores the name in a static field and uses it to choose art, labels, the
 * particle effect and the saved inspire count from DataManager.I.currData. Each inspire costs 20
 * diamonds, up to ten times per monster, and each adds five percent to the player's strength
 * factor; the count is written back per monster. The begin button maps the name and version flag
 * to an AI id, and BattleStart saves the game before starting the battle. The static BattleEnd
 * then records the result against the same static name, after the panel has been deleted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Much of the challenge state is static, so the battle-end callback can read it without a live
/// panel instance.
/// </summary>
public class Panel_CelestialMonstersChallange : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, and cleared both by OnDestroy and by ReleaseResource, so it is already null
	/// once the battle-start callback has run.
	/// </summary>
	public static Panel_CelestialMonstersChallange Instance { get; private set; }

	/// <summary>
	/// Caches the data manager and version flag before any handler can run, then binds each button
	/// through NGUI's UIEventListener. Assigning onClick replaces any delegate already on that
	/// object rather than adding to it.
	/// </summary>
	private void Awake()
	{
		Instance = this;
		this.dataMgr = DataManager.I;
		// The flag is read once here for display choices; ClickBtnBeginChallange asks
		// InstanceHolder again on each click.
		this.isVersion2 = InstanceHolder.IsVersion2();
		UIEventListener.Get(this.beginChallange).onClick = new UIEventListener.VoidDelegate(this.ClickBtnBeginChallange);
		UIEventListener.Get(this.inspireBtn).onClick = new UIEventListener.VoidDelegate(this.ClickBtnInspire);
		UIEventListener.Get(this.pokeBackpackBtn).onClick = new UIEventListener.VoidDelegate(this.ClickBtnBackpack);
		UIEventListener.Get(this.recoverBtn).onClick = new UIEventListener.VoidDelegate(this.ClickBtnRecover);
		UIEventListener.Get(this.pokeStoreBtn).onClick = new UIEventListener.VoidDelegate(this.ClickBtnPkmStore);
		UIEventListener.Get(this.closeBtn).onClick = new UIEventListener.VoidDelegate(this.ClickBtnClose);
	}

	/// <summary>
	/// ReleaseResource can already have run from the battle-start callback, so the work here may be
	/// a repeat.
	/// </summary>
	private void OnDestroy()
	{
		this.ReleaseResource();
		Instance = null;
	}

	/// <summary>
	/// Buys one inspire level for 20 diamonds. The diamond check comes before the cap check. A
	/// player short of diamonds therefore gets the shop prompt even when all levels are used, and a
	/// player at the cap with enough diamonds hears only the UnClick sound. canClick stays false
	/// until Inspire's 0.1 second coroutine ends, so fast repeated taps cannot spend twice.
	/// </summary>
	private void ClickBtnInspire(GameObject go)
	{
		if (!this.canClick)
		{
			return;
		}
		// The balance goes into a static field that only this method reads.
		Panel_CelestialMonstersChallange.haveDiamond = DataManager.I.currData.GetDiamond();
		if (Panel_CelestialMonstersChallange.haveDiamond >= 20)
		{
			if (Panel_CelestialMonstersChallange.inspiredCount < Panel_CelestialMonstersChallange.inspireTotal)
			{
				ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.Click);
				this.canClick = false;
				// Diamonds are taken before the count rises. For example, 45 diamonds and 2 levels
				// become 25 diamonds and 3 levels, shown as 15% with 7 left.
				DataManager.I.currData.ChangeDiamond(-20);
				Panel_CelestialMonstersChallange.inspiredCount++;
				this.Inspire();
				if (Panel_CelestialMonstersChallange.inspiredCount >= Panel_CelestialMonstersChallange.inspireTotal)
				{
					Panel_CelestialMonstersChallange.inspiredCount = Panel_CelestialMonstersChallange.inspireTotal;
				}
				// Writes the new count to the save field of this monster, so InitChallangePanel
				// restores it next time. A name with no matching field keeps the count only in the
				// static.
				if (this.logCeleMonsterName == "Wood")
				{
					this.dataMgr.currData.woodInspire = Panel_CelestialMonstersChallange.inspiredCount;
				}
				else if (this.logCeleMonsterName == "Water")
				{
					this.dataMgr.currData.waterInspire = Panel_CelestialMonstersChallange.inspiredCount;
				}
				else if (this.logCeleMonsterName == "Wind")
				{
					this.dataMgr.currData.windInspire = Panel_CelestialMonstersChallange.inspiredCount;
				}
				else if (this.logCeleMonsterName == "Fire")
				{
					this.dataMgr.currData.fireInspire = Panel_CelestialMonstersChallange.inspiredCount;
				}
				else if (this.logCeleMonsterName == "Machine")
				{
					this.dataMgr.currData.machineInspire = Panel_CelestialMonstersChallange.inspiredCount;
				}
				else if (this.logCeleMonsterName == "Thunder")
				{
					this.dataMgr.currData.thunderInspire = Panel_CelestialMonstersChallange.inspiredCount;
				}
				else if (this.logCeleMonsterName == "Soil")
				{
					this.dataMgr.currData.soilInspire = Panel_CelestialMonstersChallange.inspiredCount;
				}
				else if (this.logCeleMonsterName == "Wrestle")
				{
					this.dataMgr.currData.WrestleInspire = Panel_CelestialMonstersChallange.inspiredCount;
				}
				else if (this.logCeleMonsterName == "TimeSpace")
				{
					this.dataMgr.currData.timeSpaceInspire = Panel_CelestialMonstersChallange.inspiredCount;
				}
				// Reaching the cap activates inspireMask; nothing in this class deactivates it
				// again.
				if (Panel_CelestialMonstersChallange.inspiredCount == Panel_CelestialMonstersChallange.inspireTotal)
				{
					this.inspireMask.SetActive(true);
				}
			}
			else
			{
				ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.UnClick);
			}
		}
		else
		{
			// Not enough diamonds: the confirm action shows the money bar and loads the mall
			// panel. Once the mall is loaded, it deletes this panel and opens the gift package
			// group.
			UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k8009"), Localization.Get("k8062"), Localization.Get("k8007"), delegate()
			{
				UISingleton<Panel_Money>.Instance.Show(true, 0f);
				GameUIControl.Instance.LoadUIToPoolNP(GameUIType.panel_Mall, delegate(GameObject gu)
				{
					GameUIControl.Instance.DeletePanel(base.gameObject);
					Panel_Mall.Instance.Show(Mall.GroupType.GiftPackage, true);
				});
			}, null);
		}
	}

	/// <summary>
	/// Hides the panel instead of deleting it, so its state and loaded textures survive while the
	/// monster menu is open. The return callback hides the money bar, shows this panel again and
	/// replays the element effect.
	/// </summary>
	private void ClickBtnBackpack(GameObject go)
	{
		if (!this.canClick)
		{
			return;
		}
		ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.Click);
		base.gameObject.SetActive(false);
		GameUIControl.Instance.LoadUIToPoolNP(GameUIType.pnl_elves, delegate(GameObject gu)
		{
			UISingleton<Panel_Money>.Instance.Show(true, 0f);
			gu.GetComponent<UIPokemonMenu>().OpenMenu();
			gu.GetComponent<UIPokemonMenu>().SetReturnBtnCallBack(delegate()
			{
				UISingleton<Panel_Money>.Instance.Show(false, 0f);
				base.gameObject.SetActive(true);
				this.PlayEffect();
			});
		});
	}

	/// <summary>
	/// Restores HP and PP for the party only when something is missing, and shows a different
	/// message in each case.
	/// </summary>
	private void ClickBtnRecover(GameObject go)
	{
		if (!this.canClick)
		{
			return;
		}
		ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.Click);
		if (this.dataMgr.currData.IsFullHpAndPP())
		{
			UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k8011"), null);
		}
		else
		{
			this.dataMgr.currData.ResetAllHpAndPP();
			UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k8012"), null);
		}
	}

	/// <summary>
	/// Opens the store only when currData.store has at least one entry; otherwise only a message
	/// appears. Like the backpack button, it hides this panel and brings it back with its effect
	/// when the store's return button fires.
	/// </summary>
	private void ClickBtnPkmStore(GameObject go)
	{
		if (!this.canClick)
		{
			return;
		}
		ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.Click);
		int count = this.dataMgr.currData.store.Count;
		if (count > 0)
		{
			base.gameObject.SetActive(false);
			GameUIControl.Instance.LoadUIToPoolNP(GameUIType.pnl_store, delegate(GameObject gu)
			{
				UISingleton<Panel_Money>.Instance.Show(true, 0f);
				gu.GetComponent<UIStoreSelectPkmInStore>().UpdatePanel(0);
				gu.GetComponent<UIStoreMain>().SetReturnBtnCallBack(delegate()
				{
					UISingleton<Panel_Money>.Instance.Show(false, 0f);
					base.gameObject.SetActive(true);
					this.PlayEffect();
				});
			});
		}
		else
		{
			UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k8244"), null);
		}
	}

	/// <summary>
	/// Deletes the panel through GameUIControl, without saving or starting anything.
	/// </summary>
	private void ClickBtnClose(GameObject go)
	{
		if (!this.canClick)
		{
			return;
		}
		ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.Click);
		GameUIControl.Instance.DeletePanel(base.gameObject);
	}

	/// <summary>
	/// Must be called after the panel is created and before any button is used, because the begin,
	/// effect and battle-end code all branch on the name stored here. The count is zeroed first and
	/// then replaced by the saved value for known names. A null or unknown name therefore leaves
	/// zero inspires, unchanged art and labels, and no effect. The name is kept twice:
	/// ClickBtnInspire uses the instance copy, and everything else uses the static copy.
	/// </summary>
	public void InitChallangePanel(string celeMonsterName)
	{
		this.logCeleMonsterName = celeMonsterName;
		Panel_CelestialMonstersChallange.logChallangeName = celeMonsterName;
		Panel_CelestialMonstersChallange.inspiredCount = 0;
		this.haveDiamondLab.text = DataManager.I.currData.GetDiamond().ToString();
		// The nested string checks act as a switch on the name. Each branch loads the head image,
		// stage and title background, picks its title key by isVersion2, sets sprites and labels,
		// and plays the matching effect.
		string text = Panel_CelestialMonstersChallange.logChallangeName;
		if (text != null)
		{
			if (!(text == "Fire"))
			{
				if (!(text == "Wood"))
				{
					if (!(text == "Water"))
					{
						if (!(text == "Wind"))
						{
							if (!(text == "Machine"))
							{
								if (!(text == "Thunder"))
								{
									if (!(text == "Soil"))
									{
										if (!(text == "Wrestle"))
										{
											if (text == "TimeSpace")
											{
												int timeSpaceId = CeleMonCahllange.TimeSpaceId;
												string pkmName = PokemonMgr.Instance.GetPkmName(timeSpaceId);
												string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(timeSpaceId);
												this.LoadTexture(pkmHeadImage, "ThunderStage", "NuleixiTitleLab", "ThunderTitleBg");
												this.labTitle.text = Localization.Get((!this.isVersion2) ? "k524" : "k516");
												Panel_CelestialMonstersChallange.inspiredCount = this.dataMgr.currData.timeSpaceInspire;
												this.bigBg.spriteName = "ThunderBigBg";
												this.smallBg.spriteName = "ThunderSmallBg";
												// Every monster except Water shows a fixed level of
												// 100.
												this.celestialMonsterLevelLab.text = string.Format("[b]{0}[/b]", 100);
												this.celestialMonsterAttribute.spriteName = "icon_lei";
												// TimeSpace is the only entry with a second
												// attribute icon; every other branch clears it with
												// an empty sprite name.
												this.celestialMonsterAttribute2.spriteName = "icon_gedou";
												this.celestialMonsterNameLab.text = pkmName;
												// TimeSpace leaves challangedGetNameLab empty. The
												// other branches format a localized string with the
												// monster name, and Water uses its own key.
												this.challangedGetNameLab.text = string.Empty;
												this.celestialMonsterDes.text = string.Format(Localization.Get("k6046"), new object[0]);
												this.SetBeginChallangeLab(true, false);
												this.PlayEffect(this.Thunder);
											}
										}
										else
										{
											int wrestleId = CeleMonCahllange.WrestleId;
											string pkmName = PokemonMgr.Instance.GetPkmName(wrestleId);
											string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(wrestleId);
											this.LoadTexture(pkmHeadImage, "ThunderStage", "SoilTileBG", "ThunderTitleBg");
											this.labTitle.text = Localization.Get((!this.isVersion2) ? "k527" : "k527");
											Panel_CelestialMonstersChallange.inspiredCount = this.dataMgr.currData.WrestleInspire;
											this.bigBg.spriteName = "ThunderBigBg";
											this.smallBg.spriteName = "ThunderSmallBg";
											this.celestialMonsterLevelLab.text = string.Format("[b]{0}[/b]", 100);
											this.celestialMonsterAttribute.spriteName = "icon_gedou";
											this.celestialMonsterAttribute2.spriteName = string.Empty;
											this.celestialMonsterNameLab.text = pkmName;
											this.challangedGetNameLab.text = string.Format(Localization.Get("k6041"), pkmName);
											this.celestialMonsterDes.text = string.Format(Localization.Get("k6166"), new object[0]);
											this.SetBeginChallangeLab(true, false);
											this.PlayEffect(this.Gedou);
										}
									}
									else
									{
										int soilId = CeleMonCahllange.SoilId;
										string pkmName = PokemonMgr.Instance.GetPkmName(soilId);
										string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(soilId);
										this.LoadTexture(pkmHeadImage, "ThunderStage", "SoilTileBG", "ThunderTitleBg");
										this.labTitle.text = Localization.Get((!this.isVersion2) ? "k525" : "k517");
										Panel_CelestialMonstersChallange.inspiredCount = this.dataMgr.currData.soilInspire;
										this.bigBg.spriteName = "ThunderBigBg";
										this.smallBg.spriteName = "ThunderSmallBg";
										this.celestialMonsterLevelLab.text = string.Format("[b]{0}[/b]", 100);
										this.celestialMonsterAttribute.spriteName = "icon_tu";
										this.celestialMonsterAttribute2.spriteName = string.Empty;
										this.celestialMonsterNameLab.text = pkmName;
										this.challangedGetNameLab.text = string.Format(Localization.Get("k6041"), pkmName);
										this.celestialMonsterDes.text = string.Format(Localization.Get("k6044"), new object[0]);
										this.SetBeginChallangeLab(true, false);
										this.PlayEffect(this.Soil);
									}
								}
								else
								{
									int thunderId = CeleMonCahllange.ThunderId;
									string pkmName = PokemonMgr.Instance.GetPkmName(thunderId);
									string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(thunderId);
									this.LoadTexture(pkmHeadImage, "ThunderStage", "ThunderTitleLab", "ThunderTitleBg");
									this.labTitle.text = Localization.Get((!this.isVersion2) ? "k526" : "k518");
									Panel_CelestialMonstersChallange.inspiredCount = this.dataMgr.currData.thunderInspire;
									this.bigBg.spriteName = "ThunderBigBg";
									this.smallBg.spriteName = "ThunderSmallBg";
									this.celestialMonsterLevelLab.text = string.Format("[b]{0}[/b]", 100);
									this.celestialMonsterAttribute.spriteName = "icon_lei";
									this.celestialMonsterAttribute2.spriteName = string.Empty;
									this.celestialMonsterNameLab.text = pkmName;
									this.challangedGetNameLab.text = string.Format(Localization.Get("k6041"), pkmName);
									this.celestialMonsterDes.text = string.Format(Localization.Get("k6147"), new object[0]);
									this.SetBeginChallangeLab(true, false);
									this.PlayEffect(this.Thunder);
								}
							}
							else
							{
								int machineId = CeleMonCahllange.MachineId;
								string pkmName = PokemonMgr.Instance.GetPkmName(machineId);
								string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(machineId);
								this.LoadTexture(pkmHeadImage, "MachineStage", "MachineTitleLab", "MachineTitleBg");
								this.labTitle.text = Localization.Get((!this.isVersion2) ? "k523" : "k515");
								Panel_CelestialMonstersChallange.inspiredCount = this.dataMgr.currData.machineInspire;
								this.bigBg.spriteName = "MachineBigBg";
								this.smallBg.spriteName = "MachineSmallBg";
								this.celestialMonsterLevelLab.text = string.Format("[b]{0}[/b]", 100);
								this.celestialMonsterAttribute.spriteName = "icon_jixie";
								this.celestialMonsterAttribute2.spriteName = string.Empty;
								this.celestialMonsterNameLab.text = pkmName;
								this.challangedGetNameLab.text = string.Format(Localization.Get("k6041"), pkmName);
								this.celestialMonsterDes.text = string.Format(Localization.Get("k6047"), new object[0]);
								this.SetBeginChallangeLab(true, false);
								// In version 2, Machine plays no particle effect; PlayEffect()
								// makes the same choice.
								if (!this.isVersion2)
								{
									this.PlayEffect(this.Machine);
								}
							}
						}
						else
						{
							int windId = CeleMonCahllange.WindId;
							string pkmName = PokemonMgr.Instance.GetPkmName(windId);
							string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(windId);
							this.LoadTexture(pkmHeadImage, "WindStage", "WindTitleLab", "WindTitleBg");
							this.labTitle.text = Localization.Get((!this.isVersion2) ? "k522" : "k514");
							Panel_CelestialMonstersChallange.inspiredCount = this.dataMgr.currData.windInspire;
							this.bigBg.spriteName = "WindBigBg";
							this.smallBg.spriteName = "WindSmallBg";
							this.celestialMonsterLevelLab.text = string.Format("[b]{0}[/b]", 100);
							this.celestialMonsterAttribute.spriteName = "icon_feng";
							this.celestialMonsterAttribute2.spriteName = string.Empty;
							this.celestialMonsterNameLab.text = pkmName;
							this.challangedGetNameLab.text = string.Format(Localization.Get("k6041"), pkmName);
							this.celestialMonsterDes.text = string.Format(Localization.Get("k6046"), new object[0]);
							this.SetBeginChallangeLab(true, false);
							this.PlayEffect(this.Wind);
						}
					}
					else
					{
						int waterId = CeleMonCahllange.WaterId;
						string pkmName = PokemonMgr.Instance.GetPkmName(waterId);
						// Water is staged. The saved success count picks the displayed level (1
						// gives 60, 2 gives 80, 3 or more gives 100) and is also shown in
						// challangeCountLab.
						int successChallangeWaterCelestialMonsterCount = this.dataMgr.currData.successChallangeWaterCelestialMonsterCount;
						string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(waterId);
						this.LoadTexture(pkmHeadImage, "WaterStage", "WaterTitleLab", "WaterTitleBg");
						Panel_CelestialMonstersChallange.inspiredCount = this.dataMgr.currData.waterInspire;
						this.bigBg.spriteName = "WaterBigBg";
						this.smallBg.spriteName = "WaterSmallBg";
						if (successChallangeWaterCelestialMonsterCount == 1)
						{
							this.celestialMonsterLevelLab.text = string.Format("[b]{0}[/b]", 60);
						}
						else if (successChallangeWaterCelestialMonsterCount == 2)
						{
							this.celestialMonsterLevelLab.text = string.Format("[b]{0}[/b]", 80);
						}
						else if (successChallangeWaterCelestialMonsterCount >= 3)
						{
							this.celestialMonsterLevelLab.text = string.Format("[b]{0}[/b]", 100);
						}
						this.labTitle.text = Localization.Get((!this.isVersion2) ? "k521" : "k513");
						this.celestialMonsterAttribute.spriteName = "icon_shui";
						this.celestialMonsterAttribute2.spriteName = string.Empty;
						this.celestialMonsterNameLab.text = pkmName;
						this.challangedGetNameLab.text = string.Format(Localization.Get("k6042"), pkmName);
						this.celestialMonsterDes.text = string.Format(Localization.Get("k6044"), new object[0]);
						// The begin labels follow the completion flag: lab2 while Water is
						// unfinished, and lab1 once isChallangeWaterCelestialMonster is true.
						this.SetBeginChallangeLab(false, true);
						if (!this.dataMgr.currData.isChallangeWaterCelestialMonster)
						{
							this.SetBeginChallangeLab(false, true);
						}
						else
						{
							this.SetBeginChallangeLab(true, false);
						}
						this.challangeCountLab.text = successChallangeWaterCelestialMonsterCount.ToString();
						// Fire, Water and Wood each have a separate version 2 effect.
						this.PlayEffect(this.isVersion2 ? this.Water2 : this.Water);
					}
				}
				else
				{
					int woodId = CeleMonCahllange.WoodId;
					string pkmName = PokemonMgr.Instance.GetPkmName(woodId);
					string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(woodId);
					this.LoadTexture(pkmHeadImage, "WoodStage", "WoodTitleLab", "WoodTitleBg");
					Panel_CelestialMonstersChallange.inspiredCount = this.dataMgr.currData.woodInspire;
					this.labTitle.text = Localization.Get((!this.isVersion2) ? "k520" : "k512");
					this.bigBg.spriteName = "WoodBigBg";
					this.smallBg.spriteName = "WoodSmallBg";
					this.celestialMonsterLevelLab.text = string.Format("[b]{0}[/b]", 100);
					this.celestialMonsterAttribute.spriteName = "icon_mu";
					this.celestialMonsterAttribute2.spriteName = string.Empty;
					this.celestialMonsterNameLab.text = pkmName;
					this.challangedGetNameLab.text = string.Format(Localization.Get("k6041"), pkmName);
					this.celestialMonsterDes.text = string.Format(Localization.Get("k6044"), new object[0]);
					this.SetBeginChallangeLab(true, false);
					this.PlayEffect(this.isVersion2 ? this.Wood2 : this.Wood);
				}
			}
			else
			{
				int fireId = CeleMonCahllange.FireId;
				string pkmName = PokemonMgr.Instance.GetPkmName(fireId);
				string pkmHeadImage = PokemonMgr.Instance.GetPkmHeadImage(fireId);
				this.LoadTexture(pkmHeadImage, "FireStage", "FireTitleLab", "FireTitleBg");
				this.labTitle.text = Localization.Get((!this.isVersion2) ? "k519" : "k511");
				Panel_CelestialMonstersChallange.inspiredCount = this.dataMgr.currData.fireInspire;
				this.bigBg.spriteName = "FireBigBg";
				this.smallBg.spriteName = "FireSmallBg";
				this.celestialMonsterLevelLab.text = string.Format("[b]{0}[/b]", 100);
				this.celestialMonsterAttribute.spriteName = "icon_huo";
				this.celestialMonsterAttribute2.spriteName = string.Empty;
				this.celestialMonsterNameLab.text = pkmName;
				this.challangedGetNameLab.text = string.Format(Localization.Get("k6041"), pkmName);
				this.celestialMonsterDes.text = string.Format(Localization.Get("k6043"), new object[0]);
				this.SetBeginChallangeLab(true, false);
				this.PlayEffect(this.isVersion2 ? this.Fire2 : this.Fire);
			}
		}
		// The labels derive from the count. The bonus is count times 5 percent, and the remaining
		// inspires are inspireTotal minus count; a saved count of 4 shows 20% and 6.
		this.currentUpAttributeLab.text = string.Format("[b]{0}[/b]", (Panel_CelestialMonstersChallange.inspiredCount * 5).ToString() + "%");
		this.remainderInpserCountLab.text = string.Format("[b]{0}[/b]", (Panel_CelestialMonstersChallange.inspireTotal - Panel_CelestialMonstersChallange.inspiredCount).ToString());
		this.haveDiamondLab.text = string.Format("[b]{0}[/b]", DataManager.I.currData.GetDiamond().ToString());
		if (Panel_CelestialMonstersChallange.inspiredCount == Panel_CelestialMonstersChallange.inspireTotal)
		{
			this.inspireMask.SetActive(true);
		}
	}

	/// <summary>
	/// Maps the static name to an AI id, asks InstanceHolder for the version on each click, and
	/// hands the id to BattleStart. The panel is deleted afterwards in every case, even for a null
	/// or unknown name that starts no battle.
	/// </summary>
	private void ClickBtnBeginChallange(GameObject go)
	{
		if (!this.canClick)
		{
			return;
		}
		ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.Click);
		string text = Panel_CelestialMonstersChallange.logChallangeName;
		if (text != null)
		{
			if (!(text == "Fire"))
			{
				if (!(text == "Wood"))
				{
					if (!(text == "Water"))
					{
						if (!(text == "Wind"))
						{
							if (!(text == "Machine"))
							{
								if (!(text == "Thunder"))
								{
									if (!(text == "Soil"))
									{
										if (!(text == "Wrestle"))
										{
											if (text == "TimeSpace")
											{
												// TimeSpace and Wrestle use the same id in both
												// versions; every other monster switches to a
												// different id under version 2.
												this.challangeCelestialMonsterId = 3010;
												this.BattleStart(this.challangeCelestialMonsterId);
											}
										}
										else
										{
											this.challangeCelestialMonsterId = 3020;
											this.BattleStart(this.challangeCelestialMonsterId);
										}
									}
									else
									{
										this.challangeCelestialMonsterId = 3009;
										if (InstanceHolder.IsVersion2())
										{
											this.challangeCelestialMonsterId = 3019;
										}
										this.BattleStart(this.challangeCelestialMonsterId);
									}
								}
								else
								{
									this.challangeCelestialMonsterId = 3008;
									if (InstanceHolder.IsVersion2())
									{
										this.challangeCelestialMonsterId = 3018;
									}
									this.BattleStart(this.challangeCelestialMonsterId);
								}
							}
							else
							{
								this.challangeCelestialMonsterId = 3007;
								if (InstanceHolder.IsVersion2())
								{
									this.challangeCelestialMonsterId = 3017;
								}
								this.BattleStart(this.challangeCelestialMonsterId);
							}
						}
						else
						{
							this.challangeCelestialMonsterId = 3005;
							if (InstanceHolder.IsVersion2())
							{
								this.challangeCelestialMonsterId = 3015;
							}
							this.BattleStart(this.challangeCelestialMonsterId);
						}
					}
					else
					{
						// Water's id follows the same success count as its level label: 1, 2, and
						// 3 or more select three different ids per version.
						int successChallangeWaterCelestialMonsterCount = this.dataMgr.currData.successChallangeWaterCelestialMonsterCount;
						if (successChallangeWaterCelestialMonsterCount == 1)
						{
							this.challangeCelestialMonsterId = 3002;
							if (InstanceHolder.IsVersion2())
							{
								this.challangeCelestialMonsterId = 3012;
							}
						}
						else if (successChallangeWaterCelestialMonsterCount == 2)
						{
							this.challangeCelestialMonsterId = 3003;
							if (InstanceHolder.IsVersion2())
							{
								this.challangeCelestialMonsterId = 3013;
							}
						}
						else if (successChallangeWaterCelestialMonsterCount >= 3)
						{
							this.challangeCelestialMonsterId = 3004;
							if (InstanceHolder.IsVersion2())
							{
								this.challangeCelestialMonsterId = 3014;
							}
						}
						this.BattleStart(this.challangeCelestialMonsterId);
					}
				}
				else
				{
					this.challangeCelestialMonsterId = 3001;
					if (InstanceHolder.IsVersion2())
					{
						this.challangeCelestialMonsterId = 3011;
					}
					this.BattleStart(this.challangeCelestialMonsterId);
				}
			}
			else
			{
				this.challangeCelestialMonsterId = 3006;
				if (InstanceHolder.IsVersion2())
				{
					this.challangeCelestialMonsterId = 3016;
				}
				this.BattleStart(this.challangeCelestialMonsterId);
			}
		}
		GameUIControl.Instance.DeletePanel(base.gameObject);
	}

	/// <summary>
	/// Adds the player's side first, scaled by 1 + inspiredCount × 0.05 (for example, 10 inspires
	/// give 1.5 and 3 give 1.15). It then adds one AI opponent built from a single-element id list.
	/// </summary>
	private void BattleStart(int aiId)
	{
		BattleMgr mgr = global::MonoSingleton<BattleMgr>.Instance;
		mgr.AddPlayer(BattlePlayer.GenerateCelestialMonsterChallangeSelfPlayer(1f + Panel_CelestialMonstersChallange.inspiredCount * 0.05f, Panel_CelestialMonstersChallange.logChallangeName));
		mgr.AddPlayer(BattlePlayer.GenerateCelestialMonsterPlayer(new List<int>
		{
			aiId
		}, false));
		// The fight scene comes from the name, and any name not listed keeps Default. Wood, Soil
		// and Wrestle share Caves, and Thunder and TimeSpace share Indoor.
		FightSceneType fst = FightSceneType.Default;
		string text = Panel_CelestialMonstersChallange.logChallangeName;
		switch (text)
		{
		case "Wood":
			fst = FightSceneType.Caves;
			break;
		case "Water":
			fst = FightSceneType.Water;
			break;
		case "Wind":
			fst = FightSceneType.MountainTop;
			break;
		case "Fire":
			fst = FightSceneType.Fire;
			break;
		case "Machine":
			fst = FightSceneType.Forest;
			break;
		case "Thunder":
			fst = FightSceneType.Indoor;
			break;
		case "Soil":
			fst = FightSceneType.Caves;
			break;
		case "Wrestle":
			fst = FightSceneType.Caves;
			break;
		case "TimeSpace":
			fst = FightSceneType.Indoor;
			break;
		}
		// This callback is handed to TrySaveGameData. It hides the loading tip, starts a
		// GodMonster battle that reports to the static BattleEnd, then releases this panel's
		// textures and clears Instance.
		Action startBattle = delegate()
		{
			GameUIControl.Instance.ShowTips(false, string.Empty);
			mgr.StartBattle(BattleMode.GodMonster, fst, new Action<BattleResult>(Panel_CelestialMonstersChallange.BattleEnd));
			this.ReleaseResource();
		};
		// The tip is shown before the save so it covers that step; startBattle hides it again.
		GameUIControl.Instance.ShowTips(true, Localization.Get("k5016"));
		DataManager.I.TrySaveGameData(startBattle);
	}

	/// <summary>
	/// Null means no effect is assigned for that element. Otherwise the object is activated, its
	/// shaders are reset through UnifiedChange, and the system plays.
	/// </summary>
	private void PlayEffect(ParticleSystem ps)
	{
		if (ps == null)
		{
			return;
		}
		ps.gameObject.SetActive(true);
		UnifiedChange.ResetShader(ps.transform);
		ps.Play();
	}

	/// <summary>
	/// Replays the current monster's effect from the static name, with the same version choices as
	/// InitChallangePanel. The backpack and store return callbacks use it after the panel has been
	/// hidden.
	/// </summary>
	public void PlayEffect()
	{
		string text = Panel_CelestialMonstersChallange.logChallangeName;
		if (text != null)
		{
			if (!(text == "Fire"))
			{
				if (!(text == "Wood"))
				{
					if (!(text == "Water"))
					{
						if (!(text == "Wind"))
						{
							if (!(text == "Machine"))
							{
								if (!(text == "Thunder"))
								{
									if (!(text == "Soil"))
									{
										if (text == "Wrestle")
										{
											this.PlayEffect(this.Gedou);
										}
									}
									else
									{
										this.PlayEffect(this.Soil);
									}
								}
								else
								{
									this.PlayEffect(this.Thunder);
								}
							}
							else if (!this.isVersion2)
							{
								this.PlayEffect(this.Machine);
							}
						}
						else
						{
							this.PlayEffect(this.Wind);
						}
					}
					else
					{
						this.PlayEffect(this.isVersion2 ? this.Water2 : this.Water);
					}
				}
				else
				{
					this.PlayEffect(this.isVersion2 ? this.Wood2 : this.Wood);
				}
			}
			else
			{
				this.PlayEffect(this.isVersion2 ? this.Fire2 : this.Fire);
			}
		}
	}

	/// <summary>
	/// Static, so it depends only on the static name and the save data. HP and PP are restored
	/// whatever the result. On a win, each monster's completion flag is set once, and the shared
	/// challangeCelestialMonsterCount rises only on that first win. LightM and DarkM names are
	/// handled here as well.
	/// </summary>
	private static void BattleEnd(BattleResult br)
	{
		DataManager.I.currData.ResetAllHpAndPP();
		if (br.leftWinner)
		{
			string text = Panel_CelestialMonstersChallange.logChallangeName;
			if (text != null)
			{
				if (!(text == "Fire"))
				{
					if (!(text == "Wood"))
					{
						if (!(text == "Water"))
						{
							if (!(text == "Wind"))
							{
								if (!(text == "Machine"))
								{
									if (!(text == "Thunder"))
									{
										if (!(text == "Soil"))
										{
											if (!(text == "Wrestle"))
											{
												if (!(text == "LightM"))
												{
													if (text == "DarkM")
													{
														if (!DataManager.I.currData.isChallangeDarkMonster)
														{
															DataManager.I.currData.isChallangeDarkMonster = true;
															DataManager.I.currData.challangeCelestialMonsterCount++;
														}
													}
												}
												else if (!DataManager.I.currData.isChallangeLightMonster)
												{
													DataManager.I.currData.isChallangeLightMonster = true;
													DataManager.I.currData.challangeCelestialMonsterCount++;
												}
											}
											else if (!DataManager.I.currData.isChallangeWrestleCelestialMonster)
											{
												DataManager.I.currData.isChallangeWrestleCelestialMonster = true;
												DataManager.I.currData.challangeCelestialMonsterCount++;
											}
										}
										else if (!DataManager.I.currData.isChallangeSoilCelestialMonster)
										{
											DataManager.I.currData.isChallangeSoilCelestialMonster = true;
											DataManager.I.currData.challangeCelestialMonsterCount++;
										}
									}
									else if (!DataManager.I.currData.isChallangeThunderCelestialMonster)
									{
										DataManager.I.currData.isChallangeThunderCelestialMonster = true;
										DataManager.I.currData.challangeCelestialMonsterCount++;
									}
								}
								else if (!DataManager.I.currData.isChallangeMachineCelestialMonster)
								{
									DataManager.I.currData.isChallangeMachineCelestialMonster = true;
									DataManager.I.currData.challangeCelestialMonsterCount++;
								}
							}
							else if (!DataManager.I.currData.isChallangeWindCelestialMonster)
							{
								DataManager.I.currData.isChallangeWindCelestialMonster = true;
								DataManager.I.currData.challangeCelestialMonsterCount++;
							}
						}
						else if (!DataManager.I.currData.isChallangeWaterCelestialMonster)
						{
							DataManager.I.currData.challangeWaterCelestialMonsterCount++;
							DataManager.I.currData.successChallangeWaterCelestialMonsterCount++;
							if (DataManager.I.currData.successChallangeWaterCelestialMonsterCount == 4)
							{
								DataManager.I.currData.isChallangeWaterCelestialMonster = true;
								DataManager.I.currData.challangeCelestialMonsterCount++;
							}
						}
						else
						{
							DataManager.I.currData.challangeWaterCelestialMonsterCount++;
						}
					}
					else if (!DataManager.I.currData.isChallangeWoodCelestialMonster)
					{
						DataManager.I.currData.isChallangeWoodCelestialMonster = true;
						DataManager.I.currData.challangeCelestialMonsterCount++;
					}
				}
				else if (!DataManager.I.currData.isChallangeFireCelestialMonster)
				{
					DataManager.I.currData.isChallangeFireCelestialMonster = true;
					DataManager.I.currData.challangeCelestialMonsterCount++;
				}
			}
		}
		else if (Panel_CelestialMonstersChallange.logChallangeName == "Water" && !DataManager.I.currData.isChallangeWaterCelestialMonster)
		{
			DataManager.I.currData.challangeWaterCelestialMonsterCount++;
			DataManager.I.currData.successChallangeWaterCelestialMonsterCount = 1;
		}
	}

	/// <summary>
	/// Requests three textures under group iconGroup1, so ReleaseResource can unload them together.
	/// Each callback assigns its texture, and only the icon and stage are resized to pixel size.
	/// </summary>
	private void LoadTexture(string celMonName, string stageName, string labName, string titleBgName)
	{
		ResourceMgr<Texture, TextureMgr>.Instance.LoadUncompressed(celMonName, Panel_CelestialMonstersChallange.iconGroup1, delegate(Texture tex)
		{
			this.celestialMonsterIcon.mainTexture = tex;
			this.celestialMonsterIcon.MakePixelPerfect();
		});
		ResourceMgr<Texture, TextureMgr>.Instance.LoadUncompressed(stageName, Panel_CelestialMonstersChallange.iconGroup1, delegate(Texture tex)
		{
			this.stage.mainTexture = tex;
			this.stage.MakePixelPerfect();
		});
		ResourceMgr<Texture, TextureMgr>.Instance.LoadUncompressed(titleBgName, Panel_CelestialMonstersChallange.iconGroup1, delegate(Texture tex)
		{
			this.challangeTitleBg.mainTexture = tex;
		});
	}

	/// <summary>
	/// Refreshes the bonus, remaining and diamond labels with the same formulas as
	/// InitChallangePanel. Clicks are re-enabled only after PlayInspireAnimation's wait.
	/// </summary>
	private void Inspire()
	{
		this.currentUpAttributeLab.text = string.Format("[b]{0}[/b]", (Panel_CelestialMonstersChallange.inspiredCount * 5).ToString() + "%");
		this.remainderInpserCountLab.text = string.Format("[b]{0}[/b]", (Panel_CelestialMonstersChallange.inspireTotal - Panel_CelestialMonstersChallange.inspiredCount).ToString());
		this.haveDiamondLab.text = string.Format("[b]{0}[/b]", DataManager.I.currData.GetDiamond().ToString());
		base.StartCoroutine(this.PlayInspireAnimation(delegate
		{
			this.canClick = true;
		}));
	}

	private void SetInspireState()
	{
		if (Panel_CelestialMonstersChallange.inspiredCount == Panel_CelestialMonstersChallange.inspireTotal)
		{
			this.inspireMask.SetActive(true);
		}
	}

	/// <summary>
	/// Toggles the two begin-button labels; every caller passes opposite values.
	/// </summary>
	private void SetBeginChallangeLab(bool lab1, bool lab2)
	{
		this.beginChallangeLab1.SetActive(lab1);
		this.beginChallangeLab2.SetActive(lab2);
	}

	/// <summary>
	/// Waits 0.1 seconds of scaled game time, then runs the callback. If the coroutine is stopped
	/// first, for example because the panel is disabled, the callback never runs and canClick stays
	/// false.
	/// </summary>
	private IEnumerator PlayInspireAnimation(Action callback)
	{
		yield return new WaitForSeconds(0.1f);
		callback();
		yield break;
	}

	/// <summary>
	/// Clears the texture references before unloading group iconGroup1, and skips the unload when
	/// the texture manager instance is null. It then drops the cached data manager and Instance.
	/// The battle-start callback and OnDestroy both call it.
	/// </summary>
	private void ReleaseResource()
	{
		this.celestialMonsterIcon.mainTexture = null;
		this.stage.mainTexture = null;
		this.challangeTitleBg.mainTexture = null;
		if (ResourceMgr<Texture, TextureMgr>.Instance != null)
		{
			ResourceMgr<Texture, TextureMgr>.Instance.UnLoad(Panel_CelestialMonstersChallange.iconGroup1);
		}
		this.dataMgr = null;
		Panel_CelestialMonstersChallange.Instance = null;
	}

	/// <summary>
	/// Serialized NGUI references set in the Unity editor. LoadTexture fills challangeTitleBg,
	/// celestialMonsterIcon and stage, and ReleaseResource clears them.
	/// </summary>
	[SerializeField]
	private UITexture challangeTitleBg;

	[SerializeField]
	private UISprite bigBg;

	[SerializeField]
	private UISprite smallBg;

	[SerializeField]
	private UILabel labTitle;

	[SerializeField]
	private UITexture celestialMonsterIcon;

	[SerializeField]
	private UITexture stage;

	[SerializeField]
	private UILabel celestialMonsterLevelLab;

	[SerializeField]
	private UISprite celestialMonsterAttribute;

	[SerializeField]
	private UISprite celestialMonsterAttribute2;

	[SerializeField]
	private UILabel celestialMonsterNameLab;

	[SerializeField]
	private UILabel challangedGetNameLab;

	[SerializeField]
	private UILabel challangeCountLab;

	[SerializeField]
	private GameObject beginChallangeLab1;

	[SerializeField]
	private GameObject beginChallangeLab2;

	[SerializeField]
	private UILabel currentUpAttributeLab;

	[SerializeField]
	private UILabel remainderInpserCountLab;

	[SerializeField]
	private UILabel inspireCountLab;

	[SerializeField]
	private UILabel haveDiamondLab;

	/// <summary>
	/// Button objects whose click handlers are bound in Awake.
	/// </summary>
	[SerializeField]
	private GameObject beginChallange;

	[SerializeField]
	private GameObject inspireBtn;

	[SerializeField]
	private GameObject pokeBackpackBtn;

	[SerializeField]
	private GameObject recoverBtn;

	[SerializeField]
	private GameObject pokeStoreBtn;

	[SerializeField]
	private GameObject closeBtn;

	[SerializeField]
	private UILabel celestialMonsterDes;

	/// <summary>
	/// Gates every button handler; it is false only between an inspire purchase and the end of its
	/// coroutine.
	/// </summary>
	private bool canClick = true;

	private DataManager dataMgr;

	/// <summary>
	/// Static, so the labels and BattleStart's strength factor share one value; InitChallangePanel
	/// reloads it from the save for each monster.
	/// </summary>
	private static int inspiredCount;

	private static int haveDiamond;

	/// <summary>
	/// Cap on inspires; at 5% each, the largest bonus is 50%.
	/// </summary>
	private static int inspireTotal = 10;

	/// <summary>
	/// Resource group id under which LoadTexture loads, and ReleaseResource unloads, the panel's
	/// textures.
	/// </summary>
	private const int iconGroup1 = 111;

	/// <summary>
	/// Static copy of the monster name. BattleEnd reads it after the panel is deleted, so it must
	/// still hold the challenged name when the battle ends.
	/// </summary>
	private static string logChallangeName;

	private int challangeCelestialMonsterId;

	/// <summary>
	/// Per-element effects; any left unassigned are skipped by PlayEffect(ParticleSystem).
	/// </summary>
	[SerializeField]
	private ParticleSystem Fire;

	[SerializeField]
	private ParticleSystem Water;

	[SerializeField]
	private ParticleSystem Wind;

	[SerializeField]
	private ParticleSystem Wood;

	[SerializeField]
	private ParticleSystem Machine;

	[SerializeField]
	private ParticleSystem Thunder;

	[SerializeField]
	private ParticleSystem Soil;

	/// <summary>
	/// Version 2 alternatives chosen for Fire, Water and Wood.
	/// </summary>
	[SerializeField]
	private ParticleSystem Fire2;

	[SerializeField]
	private ParticleSystem Water2;

	[SerializeField]
	private ParticleSystem Wood2;

	[SerializeField]
	private ParticleSystem Gedou;

	/// <summary>
	/// Activated once the inspire count reaches inspireTotal.
	/// </summary>
	[SerializeField]
	private GameObject inspireMask;

	/// <summary>
	/// Instance copy of the name, read only by ClickBtnInspire to choose the save field.
	/// </summary>
	private string logCeleMonsterName;

	private static int woodInspireCount;

	private static int waterInspireCount;

	private static int windInspireCount;

	private static int fireInspireCount;

	private const string LabFormat = "[b]{0}[/b]";

	private bool isVersion2;
}
