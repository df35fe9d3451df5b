/*
 * Holds a table of rank rows as a Unity ScriptableObject asset and looks a row up by its integer
 * id. DYTowerPvp_Rank owns one serialized array of DYTowerPvp_RankItem and exposes it read-only.
 * Get binary-searches that array, so it must be stored in ascending id order for lookups to work.
 * Each row is a plain serializable record: Unity's serializer fills its private fields, and
 * callers read them through getter-only properties. ToString prints every field for logging, and
 * an implicit bool conversion lets callers test a Get result directly for presence.
 */
namespace MELVILIX {
    using System;
    using UnityEngine;
    
    
    public class DYTowerPvp_Rank : ScriptableObject {
        
        /// <summary>
        /// Nothing in this class assigns the array; its content comes from Unity serialization of
        /// the asset. SerializeField stores it while HideInInspector keeps it out of the Inspector.
        /// Get assumes it is sorted by id ascending.
        /// </summary>
        [SerializeField()]
        [HideInInspector()]
        private DYTowerPvp_RankItem[] _Items;
        
        /// <summary>
        /// Returns the stored array itself, not a copy, so writing to an element or reordering the
        /// array changes what Get later finds.
        /// </summary>
        public DYTowerPvp_RankItem[] items {
            get {
                return this._Items;
            }
        }
        
        /// <summary>
        /// Binary search over the window [num, num2): each pass compares the middle row and
        /// discards the half that cannot hold id. For ids {2, 5, 9, 14} and id 6, mid 2 holds 9, so
        /// num2 becomes 2; mid 1 holds 5, so num becomes 2; the window is empty and null is
        /// returned. With duplicate ids, whichever copy a probe lands on first is returned.
        /// </summary>
        public DYTowerPvp_RankItem Get(int id) {
            int num = 0;
            // num2 is an exclusive upper bound. Reading Length throws NullReferenceException if
            // the array was never assigned, and an empty array skips the loop and returns null.
            int num2 = this.items.Length;
            while ((num < num2)) {
                // Shifting right by one halves the sum, giving the middle index of the remaining
                // window.
                int num3 = ((num + num2) 
                            >> 1);
                DYTowerPvp_RankItem dYTowerPvp_RankItem = this._Items[num3];
                if ((dYTowerPvp_RankItem.id == id)) {
                    return dYTowerPvp_RankItem;
                }
                // A smaller id can only lie left of the middle, so the middle becomes the new
                // exclusive end.
                if ((id < dYTowerPvp_RankItem.id)) {
                    num2 = num3;
                    continue;
                }
                // Otherwise id is larger, so the search resumes just past the middle.
                num = (num3 + 1);
            }
            return null;
        }
    }
    
    /// <summary>
    /// Serializable lets Unity store each row inline inside the parent asset's array; the class is
    /// not a UnityEngine.Object.
    /// </summary>
    [Serializable()]
    public class DYTowerPvp_RankItem {
        
        [SerializeField()]
        [HideInInspector()]
        private int _Id;
        
        [SerializeField()]
        [HideInInspector()]
        private int _GroupId;
        
        [SerializeField()]
        [HideInInspector()]
        private int _Rank;
        
        [SerializeField()]
        [HideInInspector()]
        private int _NameTips;
        
        [SerializeField()]
        [HideInInspector()]
        private int _PassId;
        
        [SerializeField()]
        [HideInInspector()]
        private int _StandardAttBase;
        
        [SerializeField()]
        [HideInInspector()]
        private int _StandardAttGrow;
        
        [SerializeField()]
        [HideInInspector()]
        private int _PlayerNum;
        
        [SerializeField()]
        [HideInInspector()]
        private int _PromotionNum;
        
        [SerializeField()]
        [HideInInspector()]
        private int _DemoteNum;
        
        [SerializeField()]
        [HideInInspector()]
        private int _InitialRank;
        
        /// <summary>
        /// Array fields are returned by reference through their properties, so callers share the
        /// stored instance.
        /// </summary>
        [SerializeField()]
        [HideInInspector()]
        private int[] _DailyReward;
        
        [SerializeField()]
        [HideInInspector()]
        private int[] _Privilege;
        
        [SerializeField()]
        [HideInInspector()]
        private string _Icon;
        
        [SerializeField()]
        [HideInInspector()]
        private int _Number1;
        
        [SerializeField()]
        [HideInInspector()]
        private int _ScoreMax1;
        
        [SerializeField()]
        [HideInInspector()]
        private double[] _InitialPara1;
        
        [SerializeField()]
        [HideInInspector()]
        private double[] _EndPara1;
        
        [SerializeField()]
        [HideInInspector()]
        private double[] _RectifyPara1;
        
        [SerializeField()]
        [HideInInspector()]
        private int _Number2;
        
        [SerializeField()]
        [HideInInspector()]
        private int _ScoreMax2;
        
        [SerializeField()]
        [HideInInspector()]
        private double[] _InitialPara2;
        
        [SerializeField()]
        [HideInInspector()]
        private double[] _EndPara2;
        
        [SerializeField()]
        [HideInInspector()]
        private int _PowerGroup;
        
        public int id {
            get {
                return this._Id;
            }
        }
        
        public int groupId {
            get {
                return this._GroupId;
            }
        }
        
        public int rank {
            get {
                return this._Rank;
            }
        }
        
        public int nameTips {
            get {
                return this._NameTips;
            }
        }
        
        public int passId {
            get {
                return this._PassId;
            }
        }
        
        public int standardAttBase {
            get {
                return this._StandardAttBase;
            }
        }
        
        public int standardAttGrow {
            get {
                return this._StandardAttGrow;
            }
        }
        
        public int playerNum {
            get {
                return this._PlayerNum;
            }
        }
        
        public int promotionNum {
            get {
                return this._PromotionNum;
            }
        }
        
        public int demoteNum {
            get {
                return this._DemoteNum;
            }
        }
        
        public int initialRank {
            get {
                return this._InitialRank;
            }
        }
        
        public int[] dailyReward {
            get {
                return this._DailyReward;
            }
        }
        
        public int[] privilege {
            get {
                return this._Privilege;
            }
        }
        
        public string icon {
            get {
                return this._Icon;
            }
        }
        
        public int number1 {
            get {
                return this._Number1;
            }
        }
        
        public int scoreMax1 {
            get {
                return this._ScoreMax1;
            }
        }
        
        public double[] initialPara1 {
            get {
                return this._InitialPara1;
            }
        }
        
        public double[] endPara1 {
            get {
                return this._EndPara1;
            }
        }
        
        public double[] rectifyPara1 {
            get {
                return this._RectifyPara1;
            }
        }
        
        public int number2 {
            get {
                return this._Number2;
            }
        }
        
        public int scoreMax2 {
            get {
                return this._ScoreMax2;
            }
        }
        
        public double[] initialPara2 {
            get {
                return this._InitialPara2;
            }
        }
        
        public double[] endPara2 {
            get {
                return this._EndPara2;
            }
        }
        
        public int powerGroup {
            get {
                return this._PowerGroup;
            }
        }
        
        public override string ToString() {
            // Doubled braces produce literal { and } around the field list. dailyReward and
            // privilege go through array2string, which throws if either is null. Scalar numbers
            // are formatted with the current culture.
            return string.Format("[DYTowerPvp_RankItem]{{id:{0}, groupId:{1}, rank:{2}, nameTips:{3}, passId:{4}, standardAttBase:{5}, standardAttGrow:{6}, playerNum:{7}, promotionNum:{8}, demoteNum:{9}, initialRank:{10}, dailyReward:{11}, privilege:{12}, icon:{13}, number1:{14}, scoreMax1:{15}, initialPara1:{16}, endPara1:{17}, rectifyPara1:{18}, number2:{19}, scoreMax2:{20}, initialPara2:{21}, endPara2:{22}, powerGroup:{23}}}", this.id, this.groupId, this.rank, this.nameTips, this.passId, this.standardAttBase, this.standardAttGrow, this.playerNum, this.promotionNum, this.demoteNum, this.initialRank, this.array2string(this.dailyReward), this.array2string(this.privilege), this.icon, this.number1, this.scoreMax1, this.initialPara1, this.endPara1, this.rectifyPara1, this.number2, this.scoreMax2, this.initialPara2, this.endPara2, this.powerGroup);
        }
        
        /// <summary>
        /// Formats each element with "{0}" and joins the results inside brackets, so {3, 7} gives
        /// "[3, 7]" and an empty array gives "[]". Passing null throws on array.Length.
        /// </summary>
        private string array2string(System.Array array) {
            int length = array.Length;
            string[] values = new string[length];
            for (int i = 0; (i < length); i = (i + 1)) {
                values[i] = string.Format("{0}", array.GetValue(i));
            }
            return ("[" + (string.Join(", ", values) + "]"));
        }
        
        /// <summary>
        /// Lets a row be used as a condition, as in if (rank.Get(id)), which is true only for a
        /// non-null reference; ReferenceEquals is a pure reference test.
        /// </summary>
        public static implicit operator bool(DYTowerPvp_RankItem item) {
            return !(object.ReferenceEquals(item, null));
        }
    }
}
