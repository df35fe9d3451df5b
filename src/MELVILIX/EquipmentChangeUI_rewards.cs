/*
 * Fills one reward row's item icon: OnInit looks up the icon node under the row's transform, and
 * OnShow draws the given equipment into it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MELVILIX
{
	public class EquipmentChangeUI_rewards : DYBaseResUI
	{
        ItemIconNode mEquipIcon;
		protected override void OnInit()
		{
            mEquipIcon = DYUIResCfg.GetItemIconNode(transform);
        }

	    public void OnShow(EquipInfo equipInfo)
	    {
            ViewHelper.UpdateEquipIcon(mEquipIcon, equipInfo);
	    }
	}
}
