/*
 * Builds the ordered entry list for one configured group. Init clears the list, looks the group up
 * in game data, and creates one CiTiaoInfo for each id the group lists, giving each its position.
 * Each CiTiaoInfo loads its data row once in Init. It then serves the icon, localized text, the x3
 * flag and a point count taken from its position. Every getter reads the row Init loaded, so Init
 * must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MELVILIX
{
    public class CiTiaoGroup
    {
        /// <summary>
        /// Entries in the same order as the group's citiaoitems, so a list position equals the
        /// index stored in that entry.
        /// </summary>
        private readonly List<CiTiaoInfo> mCiTiaoAll = new List<CiTiaoInfo>();

        /// <summary>
        /// 初始化
        /// </summary>
        public void Init(int groupId)
        {
            // Clearing first means a repeated Init, or an Init with an unknown group id, never
            // leaves entries from an earlier group.
            mCiTiaoAll.Clear();
            DYCitiaoGroupItem group = Global.gApp.gGameData.CitiaoGroupDataN.Get(groupId);
            // The lookup result converts to bool; a false result leaves the list empty, and
            // GetCiTiao then returns null for index 0 and above.
            if (!group)
            {
                return;
            }

            // Positions start at 0 and rise by one per id, so the fourth id in the group gets
            // index 3 and three points.
            int index = 0;
            foreach (int ciTiaoId in group.citiaoitems)
            {
                CiTiaoInfo info = new CiTiaoInfo();
                info.Init(ciTiaoId);
                info.SetIndex(index++);
                mCiTiaoAll.Add(info);
            }
        }

        /// <summary>
        /// 获得词条
        /// </summary>
        public CiTiaoInfo GetCiTiao(int index)
        {
            // Only indices at or past the end are caught here; for example, with three entries
            // GetCiTiao(3) returns null.
            if (index >= mCiTiaoAll.Count)
            {
                return null;
            }
            return mCiTiaoAll[index];
        }
        
        /// <summary>
        /// 获得词条index
        /// </summary>
        public int GetIndex(int ciTiaoId)
        {
            // Linear search in group order; if an id appears twice, the first occurrence's index
            // is returned.
            foreach (CiTiaoInfo info in mCiTiaoAll)
            {
                if (ciTiaoId == info.GetCiTiaoId())
                {
                    return info.GetIndex();
                }
            }
            // An id not in the group also yields 0, which is the first entry's index, so the two
            // cases cannot be told apart here.
            return 0;
        }
    }

    public class CiTiaoInfo
    {
        private DYCitiaoItem mTab;
        //几个点表示
        private int pointCount;
        
        /// <summary>
        /// Position in the owning group, set by SetIndex, starting at 0.
        /// </summary>
        private int mIndex;
        public void Init(int ciTiaoId)
        {
            // Every other getter reads this row, so they depend on Init having run.
            mTab = Global.gApp.gGameData.CitiaoDataN.Get(ciTiaoId);
        }
        
        public int GetCiTiaoId()
        {
            return mTab.id;
        }
        
        public void SetIndex(int index)
        {
            this.mIndex = index;
            
            // Maps position to points: index 0 gives 1, indices 1 and 2 give 2, index 3 gives 3,
            // and any other index, including 4 and above, gives 0.
            switch (index)
            {
                case 0:
                    this.pointCount = 1;
                    break;
                case 1:
                case 2:
                    this.pointCount = 2;
                    break;
                case 3:
                    this.pointCount = 3;
                    break;
                default:
                    this.pointCount = 0;
                    break;
            }
        }

        /// <summary>
        /// 获得图标
        /// </summary>
        public string GetIcon()
        {
            return mTab.citiaoIcon;
        }

        /// <summary>
        /// 格式化名称词条-词条组1-描述
        /// </summary>
        public string GetNameFormat()
        {
            return mTab.citiaoTips.Localize();
        }
        
        /// <summary>
        /// 格式化效果词条-词条组2-标题
        /// </summary>
        public string GetDesc()
        {
            return DYDataReplaceUtils.GetReplaceTips(mTab.citiaoDesc);
        }
        
        /// <summary>
        /// 获得词条下标，0开始
        /// </summary>
        public int GetIndex()
        {
            return mIndex;
        }
        
        /// <summary>
        /// 判断当前词条是否是UI上设置的词条
        /// </summary>
        public bool IsUpCiTiao()
        {
            // Asks the campsite manager on every call, so the answer follows the current selection
            // instead of a cached one.
            return Global.gApp.gSystemMgr.gCampsiteMgr.GetChallengeCitiao().Contains(mTab.id);
        }

        /// <summary>
        /// 是否x3高级词条
        /// </summary>
        public bool IsX3()
        {
            // Any positive logo value in the row counts as x3; 0 or a negative value does not.
            return mTab.logo > 0;
        }
        
        /// <summary>
        /// 获得词条几个点表示
        /// </summary>
        public int GetPoint()
        {
            return pointCount;
        }
    }
}
