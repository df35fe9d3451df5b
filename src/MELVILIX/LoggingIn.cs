/*
 * Window with no controls of its own; setup runs the base initialisation, then applies the current
 * language.
 */
using UnityEngine.UI;
using UnityEngine;

namespace MELVILIX
{
    public class LoggingIn : DYBaseUI
    {

        #region 需要在Unity编辑器中挂载的成员
        #endregion

        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);

            ChangeLanguage();
        }

        #region 需要在Unity编辑器中绑定的成员
        #endregion

    }
}
