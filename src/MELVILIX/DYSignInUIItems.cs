/*
 * Shows one day's slot in a sign-in reward list. Init stores the per-day data, looks up that day's
 * config row and fills the slot. The row's special value picks one of two backgrounds, "BG" or
 * "BG_S". FreshUI reads the sign-in manager to show either the collect marker or the collected
 * mark, and draws the reward icon and amount. The query methods let the owning UI ask whether this
 * day can be signed in today, is open, or still has an ad-doubled claim left.
 */
using UnityEngine;
using MELVILIX.DataMgr;
using UnityEngine.UI;

namespace MELVILIX
{
    public class DYSignInUIItems:DYBaseResUI
    {
        /// <summary>
        /// Per-player state for this slot: day ids, reward amount and ad-claim count. Set only by
        /// Init, which must run before FreshUI or any query method.
        /// </summary>
        public DYSignInItemDTO SignInItemDTO;
        /// <summary>
        /// Config row found by the DTO's DayId; supplies background, icon, title tip, reward pair
        /// and doubleType.
        /// </summary>
        public DYSignInCfgItem SigninItem;
        SignInUI m_SigninUI;
        /// <summary>
        /// Also caches the config row, wires the click handler to whichever background is shown,
        /// and ends with FreshUI so the slot is drawn at once.
        /// </summary>
        public void Init(SignInUI sevenDaysRewardUI,DYSignInItemDTO  signInItemDTO)
        {
            SignInItemDTO = signInItemDTO;
            m_SigninUI = sevenDaysRewardUI;
            SigninItem = Global.gApp.gGameData.SignInDataCfg.Get(SignInItemDTO.DayId);
            // special == 0 uses the plain "BG" node; any other value uses "BG_S". Only the chosen
            // node is made active and gets the click handler.
            if (SigninItem.special == 0)
            {
                // Removing before adding keeps a reused slot at one OnItemClick handler when Init
                // runs again.
                base.transform.Find("BG").GetComponent<Button>().onClick.RemoveListener(OnItemClick);
                base.transform.Find("BG").GetComponent<Button>().onClick.AddListener(OnItemClick);

                base.transform.Find("BG_S").gameObject.SetActive(false);
                base.transform.Find("BG").gameObject.SetActive(true);
                base.transform.Find("BG").GetComponent<Image>().sprite = LoadSprite(SigninItem.BG);
            }
            else
            {
                base.transform.Find("BG_S").GetComponent<Button>().onClick.RemoveListener(OnItemClick);
                base.transform.Find("BG_S").GetComponent<Button>().onClick.AddListener(OnItemClick);
                base.transform.Find("BG_S").GetComponent<Image>().sprite = LoadSprite(SigninItem.BG);
                base.transform.Find("BG").gameObject.SetActive(false);
                base.transform.Find("BG_S").gameObject.SetActive(true);
            }
            // Fills tip 1008 with the DTO's Day value through string.Format.
            base.transform.Find("daysTxt").GetComponent<Text>().text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1008),SignInItemDTO.Day);
            FreshUI();

        }

        /// <summary>
        /// Opens item details for the config's reward item; a negative stored Reward means the
        /// amount is computed from Rewards[0] and Rewards[1].
        /// </summary>
        void OnItemClick()
        {
            var dropId = SigninItem.Rewards[0];
            var num = (double)SignInItemDTO.Reward;
            if (SignInItemDTO.Reward < 0)
            {
                num = DYDropMgr.DropGoldCount(dropId, (double) SigninItem.Rewards[1]);
            }
            else
            {
                num = SignInItemDTO.Reward;
            }
            Global.gApp.gUiMgr.ShowItemDetails(dropId, num);
        }

        public void SetUnSelect()
        {
        }

        public void SetSelect()
        {
            FreshUI();
        }

        public void FreshUI()
        {
            // Both collect markers are hidden first, so only the branch taken below can turn them
            // back on.
            var collectedTemp = base.transform.Find("collected");
            base.transform.Find("BG/itemBG/collect").gameObject.SetActive(false);
            base.transform.Find("BG_S/itemBG_S/collect_S").gameObject.SetActive(false);
            // Can-sign-in wins over has-signed-in; if neither holds, no marker is shown.
            if (Global.gApp.gSystemMgr.gSignInMgr.CurDayCanSignIn(SignInItemDTO.TotalDay))
            {
                collectedTemp.gameObject.SetActive(false);
                base.transform.Find("BG/itemBG/collect").gameObject.SetActive(true);
                base.transform.Find("BG_S/itemBG_S/collect_S").gameObject.SetActive(true);
            }
            else if (Global.gApp.gSystemMgr.gSignInMgr.CurDayHasSignIn(SignInItemDTO.TotalDay))
            {
                collectedTemp.gameObject.SetActive(true);
            }
            else
            {
               collectedTemp.gameObject.SetActive(false);
            }
           

            
            var itemIcon = base.transform.Find("BG/itemBG/item");
            if (itemIcon != null )
            {
                itemIcon.GetComponent<Image>().sprite = this.LoadSprite(SigninItem.itemIcon);
            }

            var itemIconS = base.transform.Find("BG_S/itemBG_S/item_S");
            if (itemIconS != null )
            {
                itemIconS.GetComponent<Image>().sprite = this.LoadSprite(SigninItem.itemIcon);
                
            }

            var numTxt = base.transform.Find("img_numBG/num");
            if (numTxt != null )
            {
                // Matches OnItemClick: Reward below zero means the shown amount comes from the
                // drop table with Rewards[0] and Rewards[1], so Rewards needs at least two
                // entries.
                if (SignInItemDTO.Reward < 0)
                {
                    numTxt.GetComponent<Text>().text = UiTools.FormateMoneyUP(DYDropMgr.DropGoldCount(SigninItem.Rewards[0], SigninItem.Rewards[1]));
                }
                else
                {
                    numTxt.GetComponent<Text>().text = UiTools.FormateMoneyUP(SignInItemDTO.Reward);
                }
            }

            var titleTxt = base.transform.Find("titleTxt");
            if (titleTxt != null )
            {
                if (SigninItem.special > 0)
                {
                    titleTxt.gameObject.SetActive(true);

                    titleTxt.GetComponent<Text>().text = Global.gApp.gGameData.GetTipsInCurLanguage(SigninItem.titleTips);
                }
                else
                {
                    titleTxt.gameObject.SetActive(false);
                }
                
            }
            
            var doubleTips = base.transform.Find("doubleTips");
            if (doubleTips != null )
            {
                doubleTips.gameObject.SetActive(SigninItem.doubleType > 0);    
            }
            
        }

        public bool CanSignin()
        {
            return Global.gApp.gSystemMgr.gSignInMgr.CurDayCanSignIn(this.SignInItemDTO.TotalDay);
        }

        public bool IsAdItem()
        {
            return SigninItem.doubleType > 0;
        }
        /// <summary>
        /// Open once the login-day count reaches this slot's TotalDay; TotalDay 3 with login day 3
        /// is open, with login day 2 it is not.
        /// </summary>
        public bool IsOpen()
        {
            if (SignInItemDTO.TotalDay <= Global.gApp.gSystemMgr.gSignInMgr.GetLoginDay())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True only for an open slot whose config has doubleType above zero and whose AdTimes is
        /// still 0.
        /// </summary>
        public bool CanSigninAd()
        {
            if (IsOpen() && SigninItem.doubleType > 0 && SignInItemDTO.AdTimes == 0 ) 
            {
                return true;
            }
            return false;
        }
    }
}
