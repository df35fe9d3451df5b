using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// Shows floating game tips on request. The constructor subscribes to three message ids, and
    /// each handler instantiates the GameTipsUi prefab on the top canvas and passes it a string, a
    /// tip id, or an id with a parameter. Each received message therefore instantiates its own tips
    /// object.
    /// </summary>
    public class PribeLorTipsMgr
    {
        public PribeLorTipsMgr()
        {
            RegisterListener();
        }

        private void ShowGameTips(string text)
        {
            var go = Global.gApp.gResMgr.InstantiateObj(DYUICfg.GameTipsUi);
            // worldPositionStays is false, so the prefab keeps its local layout under the canvas.
            go.transform.SetParent(Global.gApp.gUiMgr.GetTopCanvasTsf(), false);
            go.GetComponent<GameTipsUi>().ShowText(text);
        }

        private void ShowGameTips(int id)
        {
            var go = Global.gApp.gResMgr.InstantiateObj(DYUICfg.GameTipsUi);
            go.transform.SetParent(Global.gApp.gUiMgr.GetTopCanvasTsf(), false);
            go.GetComponent<GameTipsUi>().ShowText(id);
        }

		private void ShowGameTips(int id, string param)
        {
            var go = Global.gApp.gResMgr.InstantiateObj(DYUICfg.GameTipsUi);
            go.transform.SetParent(Global.gApp.gUiMgr.GetTopCanvasTsf(), false);
            go.GetComponent<GameTipsUi>().ShowText(id, param);
        }

        /// <summary>
        /// The method group binds to the ShowGameTips overload whose parameters match each
        /// AddListener's type arguments. The three ids are then flagged with MarkAsAlwayKeep.
        /// </summary>
        private void RegisterListener()
        {
            Global.gApp.gMsgDispatcher.AddListener<int>(MsgIds.ShowGameTipsByID, ShowGameTips);
			Global.gApp.gMsgDispatcher.AddListener<int, string>(MsgIds.ShowGameTipsByIDAndParam, ShowGameTips);
			Global.gApp.gMsgDispatcher.AddListener<string>(MsgIds.ShowGameTipsByStr, ShowGameTips);

			Global.gApp.gMsgDispatcher.MarkAsAlwayKeep(MsgIds.ShowGameTipsByID);
			Global.gApp.gMsgDispatcher.MarkAsAlwayKeep(MsgIds.ShowGameTipsByIDAndParam);
			Global.gApp.gMsgDispatcher.MarkAsAlwayKeep(MsgIds.ShowGameTipsByStr);
        }
    }
	
	
}
