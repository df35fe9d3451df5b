/*
 * One shared static DamageData instance: GetDamageData clears it and returns the same object each
 * time, so a caller's data lasts only until the next GetDamageData call. Clear resets every field
 * except Damage, which keeps the last value written.
 */
namespace MELVILIX
{
    public class DamageData
    {
        private static DamageData Data = new DamageData();

        public int BuffId = -1;

        public int CiTiaoId = -1;
        public double Damage = -1;
        public DYAtkBullet AtkBullet;

        public bool Deadth = false;

        public void Clear()
        {
            this.Deadth = false;
            this.BuffId = -1;
            this.CiTiaoId = -1;
            this.AtkBullet = null;
        }

        public static DamageData GetDamageData()
        {
            Data.Clear();
            return Data;
        }
    }
}
