/*
 * Holds one grid cell's config entry and its item1Logo child. Init finds the logo and, unless the
 * entry's start value is 2, adds a Button whose click passes this cell to the caller's callback.
 * RefreshIcon reads both, so it needs Init to have run first; it then loads the icon path from the
 * global manager, or hides the logo when start is 2.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class FlyingChessUI_Grid_Logic : DYBaseResUI
    {
        public Transform Item1Logo { get; private set; }

        public DYEvent_FlyChessItemItem FlyChessItemItem { get; private set; }

        public void Init(DYEvent_FlyChessItemItem flyChessItemItem, System.Action<FlyingChessUI_Grid_Logic> action)
        {
            FlyChessItemItem = flyChessItemItem;
            Item1Logo = transform.Find("item1Logo");
            if (FlyChessItemItem.start != 2)
            {
                Item1Logo.gameObject.AddComponent<Button>().onClick.AddListener(() => {
                    action?.Invoke(this);
                });
            }
        }

        public void RefreshIcon()
        {
            if (FlyChessItemItem.start != 2)
            {
                Item1Logo.GetComponent<Image>().sprite =
                    LoadSprite(Global.gApp.gSystemMgr.gFlyingChessMgr.GetGridIconPath(FlyChessItemItem));
            }
            else
            {
                Item1Logo.gameObject.SetActive(false);
            }
        }
    }
}
