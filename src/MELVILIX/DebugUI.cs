/*
 * A debug panel that turns button clicks into direct calls on the game's managers. Button handlers
 * are registered in Init only when debug mode is on. Handlers read text from input fields, parse
 * it with the Global.gApp number helpers and call into items, mail, passes, weapons, the charge
 * and account SDK managers, campsite quests and tower PVP, mostly reporting results as
 * ShowGameTipsByStr broadcasts. The update-info view builds rows from one template through the
 * nested pooling container, and OnReleaseList destroys the rows it handed out. The robot test
 * splits a shared robot list into batches of 50, each run by its own coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;
using DG.Tweening;
using MELVILIX.DataMgr;
using UnityEngine.UI;


namespace MELVILIX
{
    /// <summary>
    /// Panel class; every handler below is private and only reachable through the listeners Init
    /// attaches.
    /// </summary>
    public class DebugUI : DYBaseUI
    {
        /// <summary>
        /// The mask and bg buttons both call TouchClose, so tapping the backdrop closes the panel.
        /// </summary>
        [SerializeField] private RectTransform_Button_Image_Container m_mask;
        [SerializeField] private RectTransform_Button_Image_Container m_bg;
        [SerializeField] private RectTransform_Text_Container m_Nation;

        [SerializeField] private RectTransform_Button_Image_Container m_ClearData;
        [SerializeField] private RectTransform_InputField_Image_Container m_ItemId;
        [SerializeField] private RectTransform_InputField_Image_Container m_ItemNum;
        [SerializeField] private RectTransform_Button_Image_Container m_ItemAddBtn;
        [SerializeField] private RectTransform_Button_Image_Container m_ItemAddByMailBtn;
        [SerializeField] private RectTransform_Button_Image_Container m_ItemReduceBtn;
        [SerializeField] private RectTransform_InputField_Image_Container m_PassId;
        [SerializeField] private RectTransform_Button_Image_Container m_PassBtn;
        [SerializeField] private RectTransform_InputField_Image_Container m_PassIdForBattle;
        [SerializeField] private RectTransform_Button_Image_Container m_PassBtnForBattle;
        [SerializeField] private RectTransform_Button_Image_Container m_TestAD;
        [SerializeField] private RectTransform_Button_Image_Container m_TestCharge;
        [SerializeField] private RectTransform_Button_Image_Container m_LogOut;
        [SerializeField] private RectTransform_Button_Image_Container m_Login;
        [SerializeField] private RectTransform_Button_Image_Container m_PackA;
        /// <summary>
        /// Displays the current PassVersionType value; Init, OnPackA and OnPackB refresh it from
        /// the misc manager after reading or writing it.
        /// </summary>
        [SerializeField] private RectTransform_Text_Container m_PackTxt;
        [SerializeField] private RectTransform_Button_Image_Container m_PackB;
        [SerializeField] private RectTransform_Button_Image_Container m_MaxAd;
        [SerializeField] private RectTransform_Button_Image_Container m_AdmobAd;
        [SerializeField] private RectTransform_InputField_Image_Container m_ProductId;
        [SerializeField] private RectTransform_Button_Image_Container m_ChargeBtn;
        [SerializeField] private RectTransform_InputField_Image_Container m_GameVersion;
        [SerializeField] private RectTransform_Button_Image_Container m_GameVersionBtn;

        [SerializeField] private RectTransform_Button_Image_Container m_PassCheck;
        [SerializeField] private RectTransform_InputField_Image_Container m_Citiao;
        [SerializeField] private RectTransform_Button_Image_Container m_CiTiaoBtn;

        [SerializeField] private RectTransform_InputField_Image_Container m_WpnId;
        [SerializeField] private RectTransform_Button_Image_Container m_ChangeWepn;
        [SerializeField] private RectTransform_Button_Image_Container m_CampsiteTaskOk;
        [SerializeField] private RectTransform_Button_Image_Container m_ShowUpdateInfo;
        [SerializeField] private RectTransform_Button_Image_Container m_ClearPurchaseActivityData;
        
        [SerializeField] private RectTransform_Button_Image_Container m_HidUpdateInfo;
        [SerializeField] private RectTransform_Image_Container m_UpdteView;
        [SerializeField] private RectTransform_Container m_UpdateContiner;
        /// <summary>
        /// Row template for the update-info list; clones are placed next to it under the same
        /// parent by GetInstance.
        /// </summary>
        [SerializeField] private RectTransform_DebugUI_UptateInfoItemI_Container m_UptateInfoItemI = null;

        [SerializeField] private RectTransform_Button_Image_Container m_PvpBtn;
        [SerializeField] private RectTransform_Button_Image_Container m_RobotBtn;
        /// <summary>
        /// One input field serves two buttons: OnPvpBtn reads it as a score and OnRobotBtn reads it
        /// as a robot count.
        /// </summary>
        [SerializeField] private RectTransform_InputField_Image_Container m_RobotBtnIndex;
        
        [SerializeField] private RectTransform_Button_Image_Container m_ShockPlayBtn;
        public override void Init(string name, WndUICfg info)
        {
            // Base initialisation runs first so the panel is set up before any listeners or texts
            // are touched.
            base.Init(name, info);
            // Only in debug mode are handlers attached and the pack and nation texts filled;
            // otherwise the buttons stay inert.
            if (MainApp.MainUtils.IsDebugOpen())
            {
                m_ClearData.button.onClick.AddListener(OnClearData);
                ItemAddBtn.button.onClick.AddListener(OnItemAddBtn);
                ItemAddByMailBtn.button.onClick.AddListener(OnItemMailAddBtn);
                ItemReduceBtn.button.onClick.AddListener(OnItemReduceBtn);
                PassBtn.button.onClick.AddListener(OnPassBtn);
                m_TestAD.button.onClick.AddListener(OnTestAD);
                m_TestCharge.button.onClick.AddListener(OnTestCharge);
                m_LogOut.button.onClick.AddListener(OnTestLogOut);
                m_Login.button.onClick.AddListener(OnTestLogIn);
                m_PackA.button.onClick.AddListener(OnPackA);
                m_PackB.button.onClick.AddListener(OnPackB);
                m_MaxAd.button.onClick.AddListener(OnMaxAd);
                m_AdmobAd.button.onClick.AddListener(OnAdmobAd);
                m_CiTiaoBtn.button.onClick.AddListener(OnCitiaoChange);
                m_ChangeWepn.button.onClick.AddListener(OnChangeWpn);

                m_bg.button.onClick.AddListener(TouchClose);
                m_mask.button.onClick.AddListener(TouchClose);
                PassBtnForBattle.button.onClick.AddListener(OnClickPassBtnForBattle);

                ChargeBtn.button.onClick.AddListener(OnClickCharge);
                GameVersionBtn.button.onClick.AddListener(OnClickGameVersion);
                m_PassCheck.button.onClick.AddListener(OnCheckPass);
                m_CampsiteTaskOk.SetOnClick(OnCampsiteTaskOk);
                m_ShowUpdateInfo.button.onClick.AddListener(OnShowUpdateInfo);
                m_HidUpdateInfo.button.onClick.AddListener(OnUnShowUpdateInfo);
                m_ClearPurchaseActivityData.SetOnClick(OnClearPurchaseActData);

                m_PvpBtn.SetOnClick(OnPvpBtn);
                m_RobotBtn.SetOnClick(OnRobotBtn);

                m_ShockPlayBtn.SetOnClick(OnShockPlayBtn);
                m_PackTxt.text.text = Global.gApp.gSystemMgr.gMiscMgr.GetVal(GameConstVal.PassVersionType);
                m_Nation.text.text = Global.gApp.gSystemMgr.gMiscMgr.GetVal(GameConstVal.Nation);
            }
            
            // Runs whether or not debug is open, so the hide button always starts hidden until
            // OnShowUpdateInfo turns it on.
            m_HidUpdateInfo.gameObject.SetActive(false);
            ChangeLanguage();
        }

        void OnClearData()
        {
            Global.gApp.ClearData();
        }

        void OnTestAD()
        {
            com.zw.sdk.CPSSDK_Ads.ValidateIntegration(com.zw.sdk.CPSSDK.Instance);
        }

        void OnTestADSucess(bool result)
        {
            if (result)
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByStr, "广告成功");
            }
            else
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByStr, "广告失败");
            }
        }

        void OnTestCharge()
        {
            Global.Log("======OnTestCharge buy=============");
            Global.gApp.gSdkMgr.ChargeSDKMgr.BuyProduct(10000);
        }

        void OnTestLogOut()
        {
            Global.Log("======OnTestLogOut buy=============");
            Global.gApp.gSdkMgr.AccountSdkMgr.LogOut();
        }

        void OnTestLogIn()
        {
            Global.Log("======OnTestLogIn buy=============");
            Global.gApp.gSdkMgr.AccountSdkMgr.Login();
        }

        void OnPackA()
        {
            // Stores version A in the misc manager, then reads it back into the label so the label
            // shows the stored value rather than the constant.
            Global.gApp.gSystemMgr.gMiscMgr.SetVal(GameConstVal.PassVersionType, GameConstVal.VersionA);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByStr, "AAAAAAAAAAA");
            m_PackTxt.text.text = Global.gApp.gSystemMgr.gMiscMgr.GetVal(GameConstVal.PassVersionType);
        }

        void OnPackB()
        {
            Global.gApp.gSystemMgr.gMiscMgr.SetVal(GameConstVal.PassVersionType, GameConstVal.VersionB);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByStr, "BBBBBBBBBBBBBBBBBB");
            m_PackTxt.text.text = Global.gApp.gSystemMgr.gMiscMgr.GetVal(GameConstVal.PassVersionType);
        }

        void OnMaxAd()
        {
            // The two ad buttons only write 1 or -1 under the "maxad" PlayerPrefs key; whatever
            // reads that key decides what it means.
            PlayerPrefs.SetInt("maxad", 1);
        }
        
        void OnAdmobAd()
        {
            PlayerPrefs.SetInt("maxad", -1);
        }

        void OnChangeWpn()
        {
            // Input is a weapon id; nothing happens if it does not parse or if EquipWeapon reports
            // failure.
            var txt = m_WpnId.inputField.text;
            int id = -1;
            if (Global.gApp.TryIntParse(txt, out id))
            {
                if (Global.gApp.gSystemMgr.gWeaponMgr.EquipWeapon(id))
                {
                    // After equipping, the equipped weapon and its attached entries are read back
                    // so the live battle matches the new loadout.
                    var wpn = Global.gApp.gSystemMgr.gWeaponMgr.GetEquipWeapon();

                    var inCitiaos = Global.gApp.gSystemMgr.gWeaponMgr.GetEquipWeaponCiTiao();
                    foreach (var citiao in inCitiaos)
                    {
                        // Each entry of the newly equipped weapon is marked used or added in the
                        // current battle scene, so this path assumes a battle scene is active.
                        Global.gApp.CurBattleScene.CiTiaoMgr.SetCitiaoUsedOrAdd(citiao);
                    }

                    // Re-initialises the hero's battle weapon with the equipped weapon's id and
                    // level so the change takes effect without restarting the battle.
                    Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BattleWpnMgr.InitWeapon(wpn.Id, wpn.Lv);
                }
            }
        }

        void OnCitiaoChange()
        {
            // Expects "id,p1,p2,...". Example: "101,0.5,2" splits into 3 parts, so entry 101 must
            // have exactly 2 params, which become 0.5 and 2. Input without a comma does nothing
            // and shows no tip.
            var txt = m_Citiao.inputField.text;
            var strs = txt.Split(",");
            if (strs.Length > 1)
            {
                int id = Global.gApp.IntParse(strs[0]);
                var cityiao = Global.gApp.gGameData.CitiaoDataN.Get(id);
                if (cityiao != null)
                {
                    // The param count must match exactly; a shorter or longer list is rejected
                    // rather than partly applied.
                    if (cityiao.citiaoParam.Length == strs.Length - 1)
                    {
                        for (int i = 1; i < strs.Length; i++)
                        {
                            // Overwrites the loaded config entry in memory, so every later reader
                            // of this entry sees the new values for the rest of the session.
                            cityiao.citiaoParam[i - 1] = Global.gApp.DoubleParse(strs[i]);
                        }

                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByStr, "修改词条数据成功");
                    }
                    else
                    {
                        Debug.LogError("citiaod 数据长度 " + cityiao.citiaoParam.Length + "修改长度 " + (strs.Length - 1));
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByStr, "修改词条数据失败 失败");
                    }
                }
                else
                {
                    Debug.LogError("citiaod id not exit " + id);
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByStr, "修改词条数据失败 失败");
                }
            }
        }

        void OnClickCharge()
        {
            var txt = m_ProductId.inputField.text;
            if (string.IsNullOrEmpty(txt))
            {
                txt = (m_PassIdForBattle.inputField.placeholder as Text)?.text;
            }

            int id = -1;
            // Nothing is bought when the text does not parse as an integer.
            if (Global.gApp.TryIntParse(txt, out id))
            {
                Global.gApp.gSdkMgr.ChargeSDKMgr.TesBuyProduct(id);
            }
        }

        void OnClickGameVersion()
        {
            var txt = m_GameVersion.inputField.text;
            if (string.IsNullOrEmpty(txt))
            {
                txt = (m_PassIdForBattle.inputField.placeholder as Text)?.text;
            }

            int id = -1;
            if (Global.gApp.TryIntParse(txt, out id))
            {
                // The parsed integer goes straight to TestSetGameVersion; unparsable text is
                // ignored.
                Global.gApp.gSystemMgr.TestSetGameVersion(id);
            }
        }

        void OnCheckPass()
        {
            ExcelDataCheck.ExcelDataCheckFun();
        }

        void OnCampsiteTaskOk()
        {
            var campsiteData = Global.gApp.gSystemMgr.gCampsiteMgr;
            // Only the building currently being levelled up is affected.
            var buildingDto = campsiteData.GetCurLvlUpBuildingDto();

            if (buildingDto == null)
            {
                return;
            }

            // A building already in the Building state is left alone, so its quests are not
            // force-completed.
            if (buildingDto.State == CampsiteBuildingState.Building)
            {
                return;
            }

            for (int i = 0; i < buildingDto.Condition.Count; i++)
            {
                // Conditions whose id has no quest config are skipped, and only UnFinished ones
                // change, so already finished quests do not trigger another broadcast.
                if (Global.gApp.gGameData.CampsiteQuestsCfg.Get(buildingDto.Condition[i].Id) != null)
                {
                    if (buildingDto.Condition[i].State == CampsiteQuestState.UnFinished)
                    {
                        buildingDto.Condition[i].ChangeState(CampsiteQuestState.Finished);
                        // One broadcast is sent per quest changed, not one for the whole batch.
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.CampsiteQuestsStateChange);
                    }
                }
            }

            // Saves even when no condition changed.
            campsiteData.SaveLocalData();
        }

        void OnClickPassBtnForBattle()
        {
            var txt = m_PassIdForBattle.inputField.text;
            if (string.IsNullOrEmpty(txt))
            {
                txt = (m_PassIdForBattle.inputField.placeholder as Text)?.text;
            }

            int id = -1;
            if (Global.gApp.TryIntParse(txt, out id))
            {
                var passCfg = Global.gApp.gGameData.PassDataN.Get(id);
                // Starts the battle with the config looked up for the parsed id and 0 as the
                // second argument; the lookup result is passed on without a check here.
                Global.gApp.gSystemMgr.gPassMgr.StartBattleImpl(passCfg,0);
            }
        }
		void OnItemAddBtn()
		{
			int itemId = 0;
			// The parse result is not checked; itemId is whatever TryIntParse leaves, and an id
			// with no item config falls into the "not supported" tip below.
			Global.gApp.TryIntParse(m_ItemId.inputField.text, out itemId);

			var item = Global.gApp.gGameData.ItemDataN.Get(itemId);
			if (item != null)
			{			  
				double num = 0;

				// A count that does not parse defaults to 1, e.g. "abc" adds one item.
				if (!Global.gApp.TryDoubleParse(m_ItemNum.inputField.text, out num))
				{
					num = 1;
				}

				var dto = DYItemDTO.GetItemDto(item.id, num);
				// The tip quotes dto.num and the localised item name before the item is actually
				// added.
				Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByStr, string.Format("成功添加{0}个\"{1}\"", dto.num, UiTools.Localize(item.name)));
				Global.gApp.gGameItemFactory.AddItem(dto);
				
				//增加奖励飘动效果
				Global.gApp.gUiMgr.AddRewardEffect(item.id, num);
				// The reward effect is locked to the open CommonUI panel and flies from this
				// button's position, so it plays on top of the debug panel.
				DYBaseUI obj =Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.CommonUI);
				CommonUI commUI = obj as CommonUI;
				Global.gApp.gUiMgr.LockRewardEffect(commUI);
				Global.gApp.gUiMgr.ShowRewardEffect(ItemAddBtn.rectTransform.position, commUI);
				
			}
			else
			{
				Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByStr, string.Format("不支持添加\"{0}\"", itemId.ToString()));
			}
		}
		void OnItemMailAddBtn()
		{
			int itemId = 0;
			Global.gApp.TryIntParse(m_ItemId.inputField.text, out itemId);

			var item = Global.gApp.gGameData.ItemDataN.Get(itemId);
			if (item != null)
			{
				double num = 0;
                if (!Global.gApp.TryDoubleParse(m_ItemNum.inputField.text, out num))
                {
                    num = 1;
                }
                // Wraps the single item and count in a dictionary and sends them as a local mail
                // instead of adding them directly; 605 and 606 are passed on unchanged.
                DYMailMgr mailMgr = Global.gApp.gSystemMgr.gMailMgr;
                Dictionary<int, double> addItemDto = new Dictionary<int, double>();
                addItemDto.Add(itemId, num);
                mailMgr.AddMailByLocal(addItemDto, 605, 606);
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByStr, "成功发送本地邮件 ");
			}
			else
			{
				Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByStr, string.Format("不支持添加\"{0}\"", itemId.ToString()));
			}
		}
		void OnItemReduceBtn()
		{
			int itemId = 0;
			Global.gApp.TryIntParse(m_ItemId.inputField.text, out itemId);

			var item = Global.gApp.gGameData.ItemDataN.Get(itemId);
			if (item != null)
			{
				double num = 0;

				// Unlike the add paths there is no default of 1 here; a count that does not parse
				// is passed on as whatever TryDoubleParse left.
				Global.gApp.TryDoubleParse(m_ItemNum.inputField.text, out num);
						
				var dto = DYItemDTO.GetItemDto(item.id, num);
				Global.gApp.gGameItemFactory.ReduceItem(dto);

				// ReduceItem reports success through dto.result, so the tip is chosen after the
				// call.
				if (dto.result)
				{
					// The shown amount is the negation of dto.num, which displays the removed
					// count as a positive number.
					Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByStr, string.Format("成功扣除{0}个\"{1}\"", -dto.num, UiTools.Localize(item.name)));
				}
				else
				{
					Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByStr, string.Format("\"{0}\"数量不足", UiTools.Localize(item.name)));
				}
			}
			else
			{
				Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByStr, string.Format("不支持扣除\"{0}\"", itemId.ToString()));
			}
		}
		
	    void OnShowUpdateInfo()
	    {
		    // Shows the hide button; the rows created below are not removed by OnUnShowUpdateInfo,
		    // which only hides that button.
		    m_HidUpdateInfo.gameObject.SetActive(true);
		    string text = "debug open\n";
		    // The header row shows whether the release or QA update channel is active, followed by
		    // the resource version.
		    if (MainApp.MainUtils.IsReleaseUpdate())
		    {
			    text += "Realse Version " + Global.GetResVerition();
		    }
		    else
		    {
			    text += "QA Version " + Global.GetResVerition();
		    }
		    
		    var item = UptateInfoItemI.GetInstance();
		    item.gameObject.SetActive(true);
		    item.Text.text.text = text;
		    // GetInstance inserts each new row right after the template, which would push earlier
		    // rows down, so rows that must keep their order are moved to the end.
		    item.transform.SetAsLastSibling();

		    text = string.Empty;
		    // The file list and totals appear only when the update record file exists on disk.
		    if(File.Exists(MainApp.MainIoUtils.UpdateRecordPath))
		    {
			    var uitemI = UptateInfoItemI.GetInstance();
			    uitemI.gameObject.SetActive(true);
			    // The record is JSON parsed with LitJson into MainFileDTO; its Files map gives one
			    // entry per file name with a size.
			    var data = JsonMapper.ToObject<MainApp.MainFileDTO>(File.ReadAllText(MainApp.MainIoUtils.UpdateRecordPath));
			    text += "File Count  " + data.Files.Count + "\n";
			    
			    // This file-count row is not moved, so it stays directly after the template, ahead
			    // of the file-name rows sent to the end.
			    uitemI.Text.text.text = text;
			    long totalSize = 0;
			    foreach (var keyValuePair in data.Files)
			    {
				    var fileName = keyValuePair.Key;
				    var fileData = keyValuePair.Value;
				    // Sizes are summed into a long. Example: files of 100 and 250 give a total row
				    // of "file size 350".
				    totalSize += fileData.size;
				    uitemI = UptateInfoItemI.GetInstance();
				    uitemI.gameObject.SetActive(true);
				    uitemI.Text.text.text = fileName;
				    uitemI.transform.SetAsLastSibling();
			    }
			    var dtoall = UptateInfoItemI.GetInstance();
			    dtoall.gameObject.SetActive(true);
			    dtoall.Text.text.text = "file size " + totalSize;
			    // The total row goes to the very first sibling slot under the template's parent,
			    // above the header.
			    dtoall.transform.SetAsFirstSibling();
		    }
	    }

	    void OnUnShowUpdateInfo()
	    {
		    m_HidUpdateInfo.gameObject.SetActive(false);
	    }
	    
		
		void OnPassBtn()	
		{
			int passId = 0;
			Global.gApp.TryIntParse(m_PassId.inputField.text, out passId);
			var pass = Global.gApp.gGameData.PassDataN.Get(passId);

			// Only passes with passType 1 can be set as the main pass; unknown ids and other types
			// return silently.
			if (pass == null || pass.passType != 1)
			{
				return;
			}
                
			Global.gApp.gSystemMgr.gPassMgr.SetMainPassId(passId);
		}
		
		
		void OnClearPurchaseActData()
		{
		}
        
        /// <summary>
        /// Robots shared between OnRobotBtn, which fills it, and the StartRobot coroutines, which
        /// read it by index.
        /// </summary>
        List<PvpRobot> allRobot = new List<PvpRobot>();
		void OnPvpBtn()
		{
			int score = 0;
			// The parsed value is sent as the player's tower PVP season score.
			Global.gApp.TryIntParse(m_RobotBtnIndex.inputField.text, out score);
			Global.gApp.gSystemMgr.gTowerPvpSeasonMgr.UpdatePlayerScore(score);
		}
		void OnRobotBtn()
		{
			// The list is emptied and rebuilt on each click, named "Robot0", "Robot1" and so on.
			allRobot.Clear();
			int count = 0;
			Global.gApp.TryIntParse(m_RobotBtnIndex.inputField.text, out count);
			Debug.LogError(count);
			for (int i = 0; i < count; i++)
			{
				
				allRobot.Add(new PvpRobot("Robot"+i,"Robot"+i));
			}

			int index = 1;
			// One coroutine per block of 50. Example: count 120 starts batches [0,50), [50,100)
			// and [100,150) with index 1, 2 and 3; the bounds check in StartRobot stops the last
			// at 120. A count of 0 or less starts none.
			for (int i = 0; i < allRobot.Count; i+=50)
			{
				StartCoroutine(StartRobot(index,i,i+50));
				index++;
			}
		}

		void OnShockPlayBtn()
		{
			// Starts a battle with the fixed pass id 300001 and 0 as the second argument.
			Global.gApp.gSystemMgr.gPassMgr.StarBattle(300001,0);
		}

		IEnumerator StartRobot(int index, int startIndex, int endIndex)
		{
			
			// Robots in a batch run one after another because each StartRobot is yielded, while
			// different batches run side by side.
			for (int i = startIndex; i < endIndex; i++)
			{
				// Guards the last batch, whose end index can pass the list's length.
				if (i < allRobot.Count)
				{
					var v = allRobot[i];
					Debug.LogError(v.name);
					yield return v.StartRobot();
					// A robot that finishes without a score is logged with its list position.
					if (!v.isScore)
					{
						Debug.LogError(v.name +" 没有分数 "+ i);
					}
				}

			}

			Debug.LogError("结束" + index);
			yield return true;
		}


        #region Getters 

		/// <summary>
		/// Read-only accessors for the serialized fields; Init uses some of them, such as
		/// ItemAddBtn and PassBtn, in place of the fields.
		/// </summary>
		public RectTransform_Button_Image_Container mask
		{ 
			get{ return m_mask; }		
		}
		
		public RectTransform_Button_Image_Container bg
		{ 
			get{ return m_bg; }		
		}
		public RectTransform_Text_Container Nation
		{ 
			get{ return m_Nation; }		
		}
		public RectTransform_Button_Image_Container ClearData
		{ 
			get{ return m_ClearData; }		
		}
		
		public RectTransform_InputField_Image_Container ItemId
		{
			get
			{
				return m_ItemId;
			}
		}
		
		public RectTransform_InputField_Image_Container ItemNum
		{
			get
			{
				return m_ItemNum;
			}
		}
		public RectTransform_Button_Image_Container ItemAddBtn
		{ 
			get{ return m_ItemAddBtn; }		
		}
		
		public RectTransform_Button_Image_Container ItemAddByMailBtn
		{ 
			get{ return m_ItemAddByMailBtn; }		
		}
		
		public RectTransform_Button_Image_Container ItemReduceBtn
		{ 
			get{ return m_ItemReduceBtn; }
		}
		
		public RectTransform_InputField_Image_Container PassId
		{
			get
			{
				return m_PassId;
			}
		}
		
		public RectTransform_Button_Image_Container PassBtn
		{ 
			get{ return m_PassBtn; }		
		}		
		 
		
		public RectTransform_InputField_Image_Container PassIdForBattle
		{
			get
			{
				return m_PassIdForBattle;
			}
		}
		
		public RectTransform_Button_Image_Container PassBtnForBattle
		{ 
			get{ return m_PassBtnForBattle; }		
		}

		public RectTransform_Button_Image_Container TestAD
		{
			get
			{
				return m_TestAD;
			}
		}
		public RectTransform_Button_Image_Container TestCharge
		{
			get
			{
				return m_TestCharge;
			}
		}

		public RectTransform_Button_Image_Container LogOut
		{
			get
			{
				return m_LogOut;
			}
		}

		public RectTransform_Button_Image_Container Login
		{
			get
			{
				return m_Login;
			}
		}

		public RectTransform_Button_Image_Container PackA
		{
			get
			{
				return m_PackA;
			}
		}
		public RectTransform_Text_Container PackTxt
		{
			get
			{
				return m_PackTxt;
			}
		}
		public RectTransform_Button_Image_Container PackB
		{
			get
			{
				return m_PackB;
			}
		}

		public RectTransform_Button_Image_Container MaxAd
		{
			get
			{
				return m_MaxAd;
			}
		}
		
		public RectTransform_Button_Image_Container AdmobAd
		{
			get
			{
				return m_AdmobAd;
			}
		}

		public RectTransform_InputField_Image_Container ProductId
		{
			get
			{
				return m_ProductId;
			}
		}

		public RectTransform_Button_Image_Container ChargeBtn
		{
			get
			{
				return m_ChargeBtn;
			}
		}

		public RectTransform_InputField_Image_Container GameVersion
		{
			get
			{
				return m_GameVersion;
			}
		}

		public RectTransform_Button_Image_Container GameVersionBtn
		{
			get
			{
				return m_GameVersionBtn;
			}
		}

		public RectTransform_Button_Image_Container PassCheck
		{
			get
			{
				return m_PassCheck;
			}
		}

		public RectTransform_InputField_Image_Container Citiao
		{
			get { return m_Citiao; }
		}

		public RectTransform_Button_Image_Container CiTiaoBtn
		{
			get { return m_CiTiaoBtn; }
		}

		public RectTransform_InputField_Image_Container WpnId
		{
			get
			{
				return m_WpnId;
			}
		}

		public RectTransform_Button_Image_Container ChangeWepn
		{
			get { return m_ChangeWepn; }
		}

		public RectTransform_Button_Image_Container CampsiteTaskOk
		{
			get
			{
				return m_CampsiteTaskOk;
			}
		}
		
		public RectTransform_Button_Image_Container ShowUpdateInfo
		{
			get
			{
				return m_ShowUpdateInfo;
			}
		}
		
		public RectTransform_Button_Image_Container ClearPurchaseActivityData
		{
			get
			{
				return m_ClearPurchaseActivityData;
			}
		}
		public RectTransform_Button_Image_Container HidUpdateInfo
		{
			get
			{
				return m_HidUpdateInfo;
			}
		}
		public RectTransform_Image_Container UpdteView
		{
			get
			{
				return m_UpdteView;
			}
		}
		
		public RectTransform_Container UpdateContiner
		{
			get
			{
				return m_UpdateContiner;
			}
		}
		public RectTransform_DebugUI_UptateInfoItemI_Container UptateInfoItemI
		{
			get
			{
				return m_UptateInfoItemI;
			}
		}

		public RectTransform_Button_Image_Container PvpBtn
		{
			get
			{
				return m_PvpBtn;
			}
		}
		
		public RectTransform_Button_Image_Container RobotBtn
		{
			get
			{
				return m_RobotBtn;
			}
		}
		public RectTransform_InputField_Image_Container RobotBtnIndex
		{
			get
			{
				return m_RobotBtnIndex;
			}
		}

		public RectTransform_Button_Image_Container ShockPlayBtn
		{
			get
			{
				return m_ShockPlayBtn;
			}
		}
		#endregion
/// <summary>
/// Pool for update-info rows. GetInstance hands out clones of the template and records them in
/// mCachedList. CacheInstance hides rows and queues them for reuse. ReleaseList destroys the rows
/// still listed.
/// </summary>
[System.Serializable]		public class RectTransform_DebugUI_UptateInfoItemI_Container
		{
			/// <summary>
			/// GameObject.
			/// </summary>
			[SerializeField]
			private GameObject m_GameObject;

			/// <summary>
			/// RectTransform.
			/// </summary>
			[SerializeField]
			private RectTransform m_rectTransform;

			[SerializeField]
			private DebugUI_UptateInfoItemI m_UptateInfoItemI;
			
			/// <summary>
			/// Rows handed out by GetInstance and not yet cached or released; ReleaseList destroys
			/// only these.
			/// </summary>
			[NonSerialized]
			public List<DebugUI_UptateInfoItemI> mCachedList = new List<DebugUI_UptateInfoItemI>();

			/// <summary>
			/// Created on the first CacheInstance call; until then GetInstance always instantiates
			/// a new clone.
			/// </summary>
			private Queue<DebugUI_UptateInfoItemI> mCachedInstances = null;

			/// <summary>
			/// GameObject.
			/// </summary>
			public GameObject gameObject
			{
				get
				{
					return m_GameObject;
				}
			}

			/// <summary>
			/// RectTransform.
			/// </summary>
			public RectTransform rectTransform
			{
				get
				{
					return m_rectTransform;
				}
			}

			public DebugUI_UptateInfoItemI UptateInfoItemI{
				get{
					return m_UptateInfoItemI;
				}
			}		

			/// <summary>
			/// 获取实例.
			/// </summary>
			public DebugUI_UptateInfoItemI GetInstance(bool ignoreSibling = false)
			{
				// Instances taken from the queue are checked with Equals(null) as well as == null,
				// because a destroyed Unity object compares equal to null while its reference
				// stays non-null.
				DebugUI_UptateInfoItemI instance = null;
				if (mCachedInstances != null)
				{
					// Destroyed entries are dequeued and dropped until a live one is found or the
					// queue is empty.
					while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
					{
						instance = mCachedInstances.Dequeue();
					}
				}

				if (instance == null || instance.Equals(null))
				{
					// With no reusable instance, the template is cloned and InternalInit runs once
					// for the new clone; reused ones skip InternalInit.
					instance = UnityEngine.Object.Instantiate<DebugUI_UptateInfoItemI>(m_UptateInfoItemI);
					instance.InternalInit();
				}

				var referenceTransform = m_UptateInfoItemI.transform;
				var cachedTransform = instance.transform;
				// The clone takes the template's parent and local position, rotation and scale, so
				// it lays out as if it were the template.
				cachedTransform.SetParent(referenceTransform.parent);
				cachedTransform.localPosition = referenceTransform.localPosition;
				cachedTransform.localRotation = referenceTransform.localRotation;
				cachedTransform.localScale = referenceTransform.localScale;
				if (!ignoreSibling)
				{
					// Default placement is right after the template, so each call lands above the
					// rows created before it.
					cachedTransform.SetSiblingIndex(referenceTransform.GetSiblingIndex() + 1);
				}
				else
				{
					cachedTransform.SetAsLastSibling();
				}

				instance.gameObject.SetActive(true);

				// Reused instances are added to mCachedList again as well.
				mCachedList.Add(instance);

				return instance;
			}

			public bool CacheInstance(DebugUI_UptateInfoItemI instance)
			{
				// Null or destroyed instances are refused and false is returned.
				if (instance == null || instance.Equals(null))
				{
					return false;
				}

				if (mCachedInstances == null)
				{
					mCachedInstances = new Queue<DebugUI_UptateInfoItemI>();
				}

				// Refuses an instance already in the queue so one object cannot be handed out
				// twice; the check scans the whole queue.
				if (mCachedInstances.Contains(instance))
				{
					return false;
				}

				// Hidden before queuing, and it stays in place in the hierarchy until GetInstance
				// reuses it.
				instance.gameObject.SetActive(false);
				mCachedInstances.Enqueue(instance);
				return true;
			}

			public void CacheInstanceList(List<DebugUI_UptateInfoItemI> instanceList)
			{
				// Hides the container's own GameObject, not just the rows, before caching them.
				gameObject.SetActive(false);

				foreach (var instance in instanceList)
				{
					CacheInstance(instance);
				}

				// Clears the list passed in. When that list is not mCachedList, mCachedList still
				// holds the same rows, so a later ReleaseList would still destroy them.
				instanceList.Clear();
			}

			public void CacheInstanceList()
			{
				// Same as the overload but over mCachedList. After this runs, queued rows are no
				// longer listed and ReleaseList leaves them alone.
				gameObject.SetActive(false); 
				foreach (var instance in mCachedList)
				{
					CacheInstance(instance);
				}

				mCachedList.Clear();
			}

			public void ReleaseList()
			{
				foreach (var instance in mCachedList)
				{
					// Entries that are plain null are skipped; any other entry has InternalRelease
					// run before its GameObject is destroyed.
					if (instance != null)
					{
						instance.InternalRelease();
						UnityEngine.Object.Destroy(instance.gameObject);
					}
				}

				// Destroyed rows may still sit in the reuse queue; GetInstance's Equals(null) loop
				// discards them later.
				mCachedList.Clear();
			}
			
		}

        #region Unity  
	
		/// <summary>
		/// Destroys every update-info row still handed out by the row pool.
		/// </summary>
		protected override void OnReleaseList()
		{
			UptateInfoItemI.ReleaseList();
		}
		#endregion
    }
}
