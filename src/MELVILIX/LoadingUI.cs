/*
 * Loading screen that, on setup, shows one random tip for the next usable pass, or hides the tip
 * text when that pass has no tips.
 */
using UnityEngine.UI;
using UnityEngine;

namespace MELVILIX
{
    public class LoadingUI : DYBaseUI
    {
        #region 需要在Unity编辑器中挂载的成员

        [SerializeField]
        RectTransform_Text_Container txt_Tips;

        #endregion

        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);

            int passId = Global.gApp.gSystemMgr.gPassMgr.GetNextUsablePassId();
            DYPassItem _passItem = Global.gApp.gGameData.PassDataN.Get(passId);
            if (_passItem != null && _passItem.loadingTips.Length != 0)
            {
                // Random.Range with ints excludes 10000, so the roll is 0 to 9999, then wrapped by
                // the tip count. With 3 tips, a roll of 5002 picks index 1.
                int _passTipsId = _passItem.loadingTips[Random.Range(0, 10000) % _passItem.loadingTips.Length];
                string _ppp = Global.gApp.gGameData.GetTipsInCurLanguage(100);
                // Tip 100 serves as the format string, with the chosen tip's text placed at {0}.
                txt_Tips.text.text = string.Format(_ppp, Global.gApp.gGameData.GetTipsInCurLanguage(_passTipsId));
                txt_Tips.gameObject.SetActive(true);
            }
            else
            {
                txt_Tips.gameObject.SetActive(false);
            }
            
            ChangeLanguage();
        }

        public void HidTips()
        {
            txt_Tips.gameObject.SetActive(false);
        }

        protected override void OnReleaseList()
        {
        }


    }
}
