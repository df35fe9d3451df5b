/*
 * Carries one bullet's owner references, damage multipliers, runtime hit buffs and numeric flags.
 * Damage reads the product of the four Param values through DamageParam. Per-hit values are reset
 * by ClearTempVal, and the whole object by Clear when a pooled bullet is reused. ExtendFlag hands
 * flags on to spawned child bullets.
 */
using System.Collections.Generic;

namespace MELVILIX
{
    /// <summary>
    /// Flag keys for mFlags. CrossMagicCrystal counts crystal crossings, and the two 1000x keys
    /// hold the damage and scale parameters that TryModifyByMagicCrystal reads.
    /// </summary>
    public class BulletFlag
    {
        public const int CrossMagicCrystal = 1;
        public const int CrossMagicCrystalDamageParam = 10001;
        public const int CrossMagicCrystalScaleParam = 10002;
    }

    public class DYBulletData
    {
        public HeroPlayer HeroPlayer;
        public DYAIMonster AIPlayer;
        public DYBasePet Pet;
        public DYLockObj Sender;
        public bool IsSceneBullet;
        /// <summary>
        /// The setters are public but only the class itself reads these values; callers see them
        /// through DamageParam and BulletAtk.
        /// </summary>
        public double AtkVal{ private get; set; }
        public double Param_BulletItem{ private get; set; }
        public double Param_BulletType{ private get; set; }
        public double Param_Extern{ private get; set; }
        public double Param_ExternTemp{ private get; set; }
        public double FinalDamageVal { get; set; }

        public DamageType DamageType { get; set; }

        public void AddExternParam(double param)
        {
            this.Param_Extern += param;
        }

        public void MulExternParam(double param)
        {
            this.Param_Extern *= param;
        }

        public void AddExternParamTemp(double param)
        {
            this.Param_ExternTemp  += param;
        }

        public void MulExternParamTemp(double param)
        {
            this.Param_ExternTemp  *= param;
        }
		

        public void MulAtk(double param)
        {
            this.AtkVal *= param;
        }
		
        public void AddAtk(double param)
        {
            this.AtkVal += param;
        }

        /// <summary>
        /// Adds one [buffId, probability] pair, matching the stride-2 reading in TryAddHitBuff.
        /// </summary>
        public void AddHitBuffInfo(float buffId, float probability)
        {
            HitBuff.Add(buffId);
            HitBuff.Add(probability);
        }
		

        public readonly Dictionary<int, double> mFlags = new Dictionary<int, double>();
        public List<float> HitBuff = new List<float>(4);
        
        
        
        public void MarkFlag(int flag)
        {
            if (!mFlags.ContainsKey(flag))
            {
                mFlags.Add(flag, 1);
            }
        }
        
        public void ClearFlag(int flag)
        {
            if (mFlags.ContainsKey(flag))
            {
                mFlags.Remove(flag);
            }
        }

        public void SetFlag(int flag, double val)
        {
            mFlags[flag] = val;
        }

        /// <summary>
        /// A missing flag reads as 0, which TryModifyByMagicCrystal treats as no crossing.
        /// </summary>
        public double GetFlag(int flag)
        {
            double val;
            if (!mFlags.TryGetValue(flag, out val))
            {
                return 0;
            }

            return val;
        }

        public bool HasFlag(int flag)
        {
            return mFlags.ContainsKey(flag);
        }

        /// <summary>
        /// Replaces the child's flags with this bullet's flags, but sets CrossMagicCrystal to 1 so
        /// the child can apply the crystal upgrade once. It then empties this bullet's flags, so a
        /// later call passes nothing on.
        /// </summary>
        public void ExtendFlag(DYBulletData bulletData)
        {
            bulletData.mFlags.Clear();
            foreach (var keyValuePair in mFlags)
            {
                if (keyValuePair.Key == BulletFlag.CrossMagicCrystal)
                {
                    bulletData.mFlags.Add(keyValuePair.Key, 1);
                }
                else
                {
                    bulletData.mFlags.Add(keyValuePair.Key, keyValuePair.Value);
                }
                
            }
            mFlags.Clear();
        }

        /// <summary>
        /// Example: Param_Extern 1.4, Param_BulletItem 1.2, Param_BulletType 1 and Param_ExternTemp
        /// 1 give 1.68.
        /// </summary>
        public double DamageParam
        {
            get
            {
                return Param_ExternTemp * Param_Extern * Param_BulletItem * Param_BulletType;
            }
        }
        
        public double BulletAtk
        {
            get
            {
                return AtkVal;
            }
        }
        

        public bool TiggerBulletBuff { get; set; }
        public bool TiggerMagicCrystal { get; set; }

        
        
        /// <summary>
        /// Per-hit reset. OnHittedObj calls it before each non-crystal hit, so temporary
        /// multipliers last only until the next target.
        /// </summary>
        public void ClearTempVal()
        {
            this.FinalDamageVal = 0;
            this.Param_ExternTemp = 1;
            DamageType = DamageType.Type1;
        }

        /// <summary>
        /// Restores every value for pool reuse. Param_ExternTemp also goes back to 1 through the
        /// final ClearTempVal.
        /// </summary>
        public void Clear()
        {
            this.HeroPlayer = null;
            this.AIPlayer = null;
            this.Pet = null;
            this.Sender = null;
            this.IsSceneBullet = false;
            this.TiggerBulletBuff = false;
            this.TiggerMagicCrystal = false;
            this.Param_BulletType = 1;
            this.Param_BulletItem = 1;
            this.Param_Extern = 1;
            this.FinalDamageVal = 0;
            DamageType = DamageType.Type1;
            HitBuff.Clear();
            mFlags.Clear();
            this.ClearTempVal();
        }
    }
}
