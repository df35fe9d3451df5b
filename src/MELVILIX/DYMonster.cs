/*
 * Defines the monster table asset: DYMonster keeps DYMonsterItem rows sorted by their tag field,
 * and Get searches on tag rather than on an id. Each row bundles strings for name, path, icon,
 * layer and name id with integer codes, float and double stats, and two int arrays, skill and
 * deathsplit, all read through getters. ToString lists the twenty-five fields for logging and
 * expands both arrays. The bool conversion lets a failed Get be tested as false.
 */
using System;
using UnityEngine;

namespace MELVILIX
{
    public class DYMonster : ScriptableObject
    {
        /// <summary>
        /// Must be ordered by ascending tag, since tag is the key Get compares.
        /// </summary>
        [SerializeField, HideInInspector]
        DYMonsterItem[] _Items = null;
        public DYMonsterItem[] items
        {
            get { return _Items; }
        }

        /// <summary>
        /// Binary search keyed on tag. Example with tags 100, 200, 300, 400: Get(250) probes index
        /// 2 (300) and sets high to 2, then probes index 1 (200) and sets low to 2. The loop then
        /// stops and the method returns null.
        /// </summary>
        public DYMonsterItem Get(int tag)
        {
            int low = 0;
            int high = items.Length;
            while(low < high)
            {
                int mid = (low + high) >> 1;
                DYMonsterItem item = _Items[mid];
                if(item.tag == tag) return item;

                // Excluding mid on both sides shrinks the range on each pass, so the loop ends
                // even when tag is absent.
                if(tag < item.tag) high = mid;
                else low = mid + 1;
            }
            return null;
        }
    }

    [Serializable]
    public class DYMonsterItem
    {
        [SerializeField, HideInInspector] int _Tag;
        [SerializeField, HideInInspector] string _Name;
        [SerializeField, HideInInspector] string _Path;
        [SerializeField, HideInInspector] string _Icon;
        [SerializeField, HideInInspector] int _AiType;
        [SerializeField, HideInInspector] int _BodyBullet;
        [SerializeField, HideInInspector] string _LayerName;
        [SerializeField, HideInInspector] int _Warning;
        [SerializeField, HideInInspector] int _BattleProp;
        [SerializeField, HideInInspector] int _Pausetime;
        [SerializeField, HideInInspector] int _DeadthMonsterBullet;
        [SerializeField, HideInInspector] int _DeadtHeroBullet;
        /// <summary>
        /// Base hp is the only double in the row; the other numeric stats are float or int.
        /// </summary>
        [SerializeField, HideInInspector] double _BaseHp;
        [SerializeField, HideInInspector] string _NameID;
        [SerializeField, HideInInspector] int _BlockVal;
        [SerializeField, HideInInspector] int[] _Skill;
        [SerializeField, HideInInspector] float _BaseAtk;
        [SerializeField, HideInInspector] float _BaseSpeed;
        [SerializeField, HideInInspector] float _Deathtime;
        [SerializeField, HideInInspector] int _DeathEffect;
        [SerializeField, HideInInspector] int _BeatBack;
        [SerializeField, HideInInspector] int _ExpId;
        [SerializeField, HideInInspector] float _AniSpeed;
        [SerializeField, HideInInspector] int[] _Deathsplit;
        [SerializeField, HideInInspector] float _Selectscale;

        public int tag {
            get{ return _Tag; }
        }
        /// <summary>
        /// DYMonsterItem is a plain serializable class, not a UnityEngine.Object, so this name
        /// property returns the row's own string field.
        /// </summary>
        public string name {
            get{ return _Name; }
        }
        public string path {
            get{ return _Path; }
        }
        public string icon {
            get{ return _Icon; }
        }
        public int aiType {
            get{ return _AiType; }
        }
        public int bodyBullet {
            get{ return _BodyBullet; }
        }
        public string layerName {
            get{ return _LayerName; }
        }
        public int warning {
            get{ return _Warning; }
        }
        public int battleProp {
            get{ return _BattleProp; }
        }
        public int pausetime {
            get{ return _Pausetime; }
        }
        public int deadthMonsterBullet {
            get{ return _DeadthMonsterBullet; }
        }
        public int deadtHeroBullet {
            get{ return _DeadtHeroBullet; }
        }
        public double baseHp {
            get{ return _BaseHp; }
        }
        public string nameID {
            get{ return _NameID; }
        }
        public int blockVal {
            get{ return _BlockVal; }
        }
        public int[] skill {
            get{ return _Skill; }
        }
        public float baseAtk {
            get{ return _BaseAtk; }
        }
        public float baseSpeed {
            get{ return _BaseSpeed; }
        }
        public float deathtime {
            get{ return _Deathtime; }
        }
        public int deathEffect {
            get{ return _DeathEffect; }
        }
        public int beatBack {
            get{ return _BeatBack; }
        }
        public int expId {
            get{ return _ExpId; }
        }
        public float aniSpeed {
            get{ return _AniSpeed; }
        }
        public int[] deathsplit {
            get{ return _Deathsplit; }
        }
        public float selectscale {
            get{ return _Selectscale; }
        }

        public override string ToString()
        {
            return string.Format("[DYMonsterItem]{{tag:{0}, name:{1}, path:{2}, icon:{3}, aiType:{4}, bodyBullet:{5}, layerName:{6}, warning:{7}, battleProp:{8}, pausetime:{9}, deadthMonsterBullet:{10}, deadtHeroBullet:{11}, baseHp:{12}, nameID:{13}, blockVal:{14}, skill:{15}, baseAtk:{16}, baseSpeed:{17}, deathtime:{18}, deathEffect:{19}, beatBack:{20}, expId:{21}, aniSpeed:{22}, deathsplit:{23}, selectscale:{24}}}", tag, name, path, icon, aiType, bodyBullet, layerName, warning, battleProp, pausetime, deadthMonsterBullet, deadtHeroBullet, baseHp, nameID, blockVal, array2string(skill), baseAtk, baseSpeed, deathtime, deathEffect, beatBack, expId, aniSpeed, array2string(deathsplit), selectscale);
        }

        /// <summary>
        /// Shared formatter for skill and deathsplit; each element goes through string.Format, so
        /// ints print in their default form.
        /// </summary>
        string array2string(Array array)
        {
            int n = array.Length;
            string[] ss = new string[n];
            for(int i=0; i<n; ++i)
            {
                ss[i] = string.Format("{0}", array.GetValue(i));
            }
            return "[" + string.Join(", ", ss) + "]";
        }

        /// <summary>
        /// The comparison is by reference, so a returned row counts as true even if all its fields
        /// are zero or empty.
        /// </summary>
        public static implicit operator bool(DYMonsterItem item)
        {
            return item != null;
        }
    }
} // namespace MELVILIX
