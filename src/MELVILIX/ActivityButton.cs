/*
 * Ties a UI element to one activity. After InitListener, an ActivityClosed broadcast carrying this
 * activity's id rewires the first child Button, inactive ones included, so that a click only
 * broadcasts a fixed game-tip message. The listener is removed again when the component is
 * destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    public class ActivityButton : MonoBehaviour
    {
        private int m_ActivityID { get; set; }

        /// <summary>
        /// 给活动按钮开始监听活动关闭事件
        /// </summary>
        /// <param name="activityID"></param>
        public void InitListener(int activityID)
        {
            //先注销之前注册的
            Global.gApp.gMsgDispatcher.RemoveListener<List<int>>(MsgIds.ActivityClosed, OnActivityClosed);
            //开始监听活动关闭事件

            m_ActivityID = activityID;
            Global.gApp.gMsgDispatcher.AddListener<List<int>>(MsgIds.ActivityClosed, OnActivityClosed);
        }

        /// <summary>
        /// The message carries a list of ids and other ids are ignored; a matching id listed twice
        /// just rewires the same button again.
        /// </summary>
        private void OnActivityClosed(List<int> activityIds)
        {
            foreach (var activityId in activityIds)
            {
                if (activityId == m_ActivityID)
                {
                    //收到活动本身关闭的事件，则按钮点击改为提示活动结束
                    var button = this.gameObject.GetComponentInChildren<UnityEngine.UI.Button>(true);
                    if (button != null)
                    {
                        button.onClick.RemoveAllListeners();
                        button.AddOnClick(ShowActivityCloseTips);
                    }
                }

            }
        }

        //点击界面提示活动结束
        private void ShowActivityCloseTips()
        {
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 3145);
        }

        /// <summary>
        /// Unregisters so that later closed-activity broadcasts stop reaching this component once
        /// it is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            Global.gApp.gMsgDispatcher.RemoveListener<List<int>>(MsgIds.ActivityClosed, OnActivityClosed);
        }
    }
}
