/*
 * Integer ids of tip texts, written in hex. Every wNNNN constant, and Challenge55015 and
 * Challenge55016, carries its own decimal value in its name, so a tip can be matched to its id
 * without conversion. The others are named by purpose.
 */
namespace MELVILIX
{
    public static class TipsId
    {
        /// <summary>
        /// 0xd6de is 55006; this constant and ChallengePassUnLock lack the decimal note the others
        /// carry.
        /// </summary>
        public const int ChallengeChapterUnLockContent = 0xd6de;
        /// <summary>
        /// 0xd6dd is 55005, one below ChallengeChapterUnLockContent.
        /// </summary>
        public const int ChallengePassUnLock = 0xd6dd;
        public const int Challenge55015 = 0xd6e7;//55015
        public const int Challenge55016 = 0xd6e8;//55016
        /// <summary>
        /// Divide, DiamondExchange and PayExchange sit in the 5000s.
        /// </summary>
        public const int Divide = 0x138c;//5004
        /// <summary>
        /// This is the only id above 0xFFFF, so it does not fit in 16 bits.
        /// </summary>
        public const int DamageBeheadedKill = 0x186ab;//100011
        public const int DiamondExchange = 0x139a;//5018
        public const int EquipLevelTotal = 0xcb87;//52103
        public const int LvFormat = 0x7d9;//2009
        public const int PayExchange = 0x139c;//5020
        /// <summary>
        /// The w-constants from here to w1282 lie in the 1000s; the rest sit in the 3000s, the
        /// 4000s and at 52102.
        /// </summary>
        public const int w1006 = 0x3ee;//1006
        public const int w1178 = 0x49a;//1178
        public const int w1267 = 0x4f3;//1267
        public const int w1278 = 0x4fe;//1278
        public const int w1282 = 0x502;//1282
        public const int w3023 = 0xbcf;//3023
        public const int w3032 = 0xbd8;//3032
        public const int w3035 = 0xbdb;//3035
        public const int w3040 = 0xbe0;//3040
        public const int w3041 = 0xbe1;//3041
        public const int w3099 = 0xc1b;//3099
        public const int w3116 = 0xc2c;//3116
        public const int w3117 = 0xc2d;//3117
        public const int w3118 = 0xc2e;//3118
        public const int w3123 = 0xc33;//3123
        public const int w3127 = 0xc37;//3127
        public const int w3136 = 0xc40;//3136
        public const int w3137 = 0xc41;//3137
        public const int w3145 = 0xc49;//3145
        public const int w3147 = 0xc4b;//3147
        public const int w3148 = 0xc4c;//3148
        public const int w3149 = 0xc4d;//3149
        public const int w3150 = 0xc4e;//3150
        public const int w3151 = 0xc4f;//3151
        public const int w3152 = 0xc50;//3152
        public const int w3162 = 0xc5a;//3162
        public const int w3163 = 0xc5b;//3163
        public const int w3173 = 0xc65;//3173
        public const int w3174 = 0xc66;//3174
        public const int w3176 = 0xc68;//3176
        public const int w3185 = 0xc71;//3185
        public const int w3186 = 0xc72;//3186
        public const int w3187 = 0xc73;//3187
        public const int w3189 = 0xc75;//3189
        public const int w3190 = 0xc76;//3190
        public const int w3191 = 0xc77;//3191
        public const int w3192 = 0xc78;//3192
        public const int w3193 = 0xc79;//3193
        public const int w3307 = 0xceb;//3307
        /// <summary>
        /// w4102 through w4107 are consecutive, 0x1006 to 0x100b.
        /// </summary>
        public const int w4102 = 0x1006;//4102
        public const int w4103 = 0x1007;//4103
        public const int w4104 = 0x1008;//4104
        public const int w4105 = 0x1009;//4105
        public const int w4106 = 0x100a;//4106
        public const int w4107 = 0x100b;//4107
        /// <summary>
        /// 0xcb86 is 52102, directly below EquipLevelTotal at 52103.
        /// </summary>
        public const int w52102 = 0xcb86;
    }
}
