/*
 * Builds an item icon for a challenge reward tip when initialized, fills it from a PropInfo on
 * show, and releases it on release.
 */
using UnityEngine;


namespace MELVILIX
{
	// UIType{ name:ChallengeUI_itemNode, layer:None, tween:None, resident:False, type:DYBaseResUI, ani:TopScaleAni}$
	public class ChallengeUI_itemNode : DYBaseResUI
	{
        #region 用户自定义代码  请增加用户代码！请不要删除本文件！
		private ItemIconNode mIcon = null;

		//初始化回调
		protected override void OnInit()
		{
			// OnShow and OnRelease use mIcon, so this must run first.
			mIcon = DYUIResCfg.GetItemIconNode(this.transform);
		}

		public void OnShow(PropInfo reward)
		{
			ViewHelper.UpdateProp(mIcon, reward);
		}
        #endregion
        //释放回调
		protected override void OnRelease()
		{
			mIcon.ReleaseNode();
		}
	}
}
