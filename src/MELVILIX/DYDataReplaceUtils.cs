/*
 * Applies "citiao change" overrides to citiao and buff table values and puts those values into
 * localized tip text. Each override row in gApp.gGameData.CiTiaoChange names its target through
 * its pos array (type name, item id, field name, field index) and carries a replacement param. The
 * battle getters take the active override ids from the current battle scene's TalentChangeCitiao
 * list, while the tip methods use the campsite manager's challenge list. GetReplaceTips parses
 * bracket tokens in the text and calls the same private resolvers, so displayed numbers follow the
 * same override rules as battle values.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using static MELVILIX.Global;

namespace MELVILIX
{
    public class DYDataReplaceUtils
    {
        /// <summary>
        /// The lazy match picks each bracketed token on its own, so "[a][b]" gives two matches
        /// rather than one match spanning both.
        /// </summary>
        static Regex Regex = new Regex(@"\[.*?\]");
        /// <summary>
        /// These names must equal pos[0] and pos[2] of CiTiaoChange rows, and fields 0 and 2 of tip
        /// tokens, for an override or a token to apply.
        /// </summary>
        static string DYCitiaoName = "DYCitiao";
        static string CitiaoParamName = "citiaoParam";
        static string CitiaoTriggerParamName = "triggerParam";
        static string DYBuffName = "DYBuff";
        static string BuffParamName = "param";
        static string BuffTimeParam = "time";

        public static double[] GetBattleCitiaoParam(DYCitiaoItem CitiaoItem)
        {
            // CurBattleScene is dereferenced directly, so the battle getters are meant for use
            // while a battle scene is set.
            List<int> campsiteCitiao = gApp.CurBattleScene.TalentChangeCitiao;
            return GetCiTiaoParam(CitiaoItem, campsiteCitiao);
        }

        public static double[] GetBattleCitiaoTriggerParam(DYCitiaoItem CitiaoItem)
        {
            List<int> campsiteCitiao = gApp.CurBattleScene.TalentChangeCitiao;
            return GetCiTiaoTriggerParam(CitiaoItem, campsiteCitiao);
        }

        public static bool IsUpCiTiao(int ciTiaoId)
        {
            // Checks the campsite challenge list, while IsBattleUpCiTiao below checks the running
            // battle's list instead.
            return gApp.gSystemMgr.gCampsiteMgr.GetChallengeCitiao().Contains(ciTiaoId);
        }

        public static bool IsBattleUpCiTiao(int ciTiaoId)
        {
            return gApp.CurBattleScene.TalentChangeCitiao.Contains(ciTiaoId);
        }

        private static double[] GetCiTiaoTriggerParam(DYCitiaoItem CitiaoItem, List<int> campsiteCitiao)
        {
            // The table array is copied so overrides never write into shared table data, and each
            // call returns a new array.
            double[] citiaoParams = new double[CitiaoItem.triggerParam.Length];
            CitiaoItem.triggerParam.CopyTo(citiaoParams, 0);
            // Overrides are applied in list order, so when two target the same index the later one
            // wins: ids [5, 9] setting index 1 of citiao 101 to 0.2 and then 0.3 leave 0.3.
            foreach (int cId in campsiteCitiao)
            {
                // Ids missing from the table are skipped, and every row found must have at least
                // four pos entries, because indexes 1 and 3 are parsed before the type and field
                // checks.
                DYCitiaoChangeItem citiaoChange = gApp.gGameData.CiTiaoChange.Get(cId);
                if (citiaoChange != null)
                {
                    int typeId = gApp.IntParse(citiaoChange.pos[1]);
                    int valIndex = gApp.IntParse(citiaoChange.pos[3]);
                    if (citiaoChange.pos[0].Equals(DYCitiaoName) && CitiaoItem.id == typeId && citiaoChange.pos[2].Equals(CitiaoTriggerParamName))
                    {
                        // An index past the end of the copied array is logged and ignored, which
                        // keeps the table value.
                        if (valIndex < citiaoParams.Length)
                        {
                            citiaoParams[valIndex] = citiaoChange.param;
                        }
                        else
                        {
                            Debug.LogError("citiaochangeId citiao param length not match " + cId);
                        }
                    }
                }
            }

            return citiaoParams;
        }

        private static double[] GetCiTiaoParam(DYCitiaoItem CitiaoItem, List<int> campsiteCitiao)
        {
            // Resolves the same way as GetCiTiaoTriggerParam, but copies citiaoParam and requires
            // the field name citiaoParam.
            double[] citiaoParams = new double[CitiaoItem.citiaoParam.Length];
            CitiaoItem.citiaoParam.CopyTo(citiaoParams, 0);
            foreach (int cId in campsiteCitiao)
            {
                DYCitiaoChangeItem citiaoChange = gApp.gGameData.CiTiaoChange.Get(cId);
                if (citiaoChange != null)
                {
                    int typeId = gApp.IntParse(citiaoChange.pos[1]);
                    int valIndex = gApp.IntParse(citiaoChange.pos[3]);
                    if (citiaoChange.pos[0].Equals(DYCitiaoName) && CitiaoItem.id == typeId && citiaoChange.pos[2].Equals(CitiaoParamName))
                    {
                        if (valIndex < citiaoParams.Length)
                        {
                            citiaoParams[valIndex] = citiaoChange.param;
                        }
                        else
                        {
                            Debug.LogError("citiaochangeId citiao param length not match " + cId);
                        }
                    }
                }
            }
            return citiaoParams;
        }

        public static double[] GetBattleCitiaoParam2(DYCitiaoItem CitiaoItem)
        {
            // Returned without overrides and without a copy, so callers receive the table's own
            // array.
            return CitiaoItem.citiaoParam2;
        }

        /// <summary>
        /// 改变buff
        /// </summary>
        public static float[] GetBattleBuffParam(DYBuffItem buffItem)
        {
            //寻找Buff是否被修改1
            List<int> campsiteCitiao = gApp.CurBattleScene.TalentChangeCitiao;
            return GetBuffParam(buffItem, campsiteCitiao);
        }

        public static float GetBattleBuffTime(DYBuffItem buffItem)
        {
            //寻找Buff是否被修改1
            List<int> campsiteCitiao = gApp.CurBattleScene.TalentChangeCitiao;
            return GetBuffTimeParam(buffItem, campsiteCitiao);
        }

        /// <summary>
        /// 改变buff
        /// </summary>
        private static float[] GetBuffParam(DYBuffItem buffItem, List<int> campsiteCitiao)
        {
            // Uses the same override scheme as the citiao resolvers, with each double param
            // narrowed to float.
            float[] buffparams = new float[buffItem.param.Length];
            buffItem.param.CopyTo(buffparams, 0);
            foreach (int cId in campsiteCitiao)
            {
                DYCitiaoChangeItem citiaoChange = gApp.gGameData.CiTiaoChange.Get(cId);
                if (citiaoChange != null)
                {
                    int typeId = gApp.IntParse(citiaoChange.pos[1]);
                    int valIndex = gApp.IntParse(citiaoChange.pos[3]);
                    if (citiaoChange.pos[0].Equals(DYBuffName) && buffItem.id == typeId && citiaoChange.pos[2].Equals(BuffParamName))
                    {
                        if (valIndex < buffparams.Length)
                        {
                            buffparams[valIndex] = (float)citiaoChange.param;
                        }
                        else
                        {

                            Debug.LogError("citiaochangeId  buff param length not match " + cId);
                        }
                    }
                }
            }
            return buffparams;
        }
        /// <summary>
        /// 改变buff
        /// </summary>
        private static float GetBuffTimeParam(DYBuffItem buffItem, List<int> campsiteCitiao)
        {
            // Unlike the array resolvers, the first matching override returns at once, so later
            // rows for the same buff's time are ignored. With no match, the table's time is
            // returned.
            foreach (int cId in campsiteCitiao)
            {
                DYCitiaoChangeItem citiaoChange = gApp.gGameData.CiTiaoChange.Get(cId);
                if (citiaoChange != null)
                {
                    int typeId = gApp.IntParse(citiaoChange.pos[1]);
                    int valIndex = gApp.IntParse(citiaoChange.pos[3]);
                    if (citiaoChange.pos[0].Equals(DYBuffName) && buffItem.id == typeId && citiaoChange.pos[2].Equals(BuffTimeParam))
                    {
                        return (float)citiaoChange.param;
                    }
                }
            }
            return buffItem.time;
        }


        public static string GetReplaceTips(int tipsId)
        {
            // Looks up the text in the current language, then resolves its tokens against the
            // campsite challenge overrides.
            string tips = gApp.gGameData.GetTipsInCurLanguage(tipsId);
            List<int> campsiteCitiao = gApp.gSystemMgr.gCampsiteMgr.GetChallengeCitiao();
            return GetReplaceTips(tips, campsiteCitiao);
        }

        public static string GetReplaceTips(string tips)
        {
            List<int> campsiteCitiao = gApp.gSystemMgr.gCampsiteMgr.GetChallengeCitiao();
            return GetReplaceTips(tips, campsiteCitiao);
        }

        public static string GetReplaceTips(string tips, List<int> campsiteCitiao)
        {
            //营地词条改变文本
            if (string.IsNullOrEmpty(tips))
            {
                // Null or empty text is returned unchanged.
                return tips;
            }
            try
            {
                // Matches are collected from the original text before any replacement, so values
                // inserted later are never rescanned.
                MatchCollection matches = Regex.Matches(tips);
                if (matches.Count > 0)
                {
                    foreach (Match match in matches)
                    {
                        // Brackets and all spaces are stripped and the rest is split on commas.
                        // Only tokens with exactly five fields are handled, in the form
                        // [typeName,id,fieldName,index,percentFlag], e.g. "[DYBuff, 3, time, 0,
                        // 1]". Tokens of any other shape stay in the text as written.
                        string[] typeStrings = match.ToString().Replace("[", "").Replace("]", "").Replace(" ", "").Split(',');
                        if (typeStrings.Length == 5)
                        {
                            // A non-integer id makes int.Parse throw here, and the catch below
                            // then logs it and returns the text with the replacements done so far.
                            int typeId = int.Parse(typeStrings[1]);
                            if (gApp.TryIntParse(typeStrings[1], out typeId))
                            {
                                int valIndex = 0;
                                if (gApp.TryIntParse(typeStrings[3], out valIndex))
                                {
                                    int IsPercent = 0;
                                    // Field 4 selects the formatting: 0 multiplies the value by
                                    // 100, and any other integer shows it as it is.
                                    if (gApp.TryIntParse(typeStrings[4], out IsPercent))
                                    {
                                        string typeName = typeStrings[0];
                                        string keyName = typeStrings[2];
                                        // value stays empty when typeName matches neither DYCitiao
                                        // nor DYBuff, or when a citiao index is out of range, and
                                        // the token is then replaced by an empty string.
                                        string value = string.Empty;

                                        if (typeName.Equals(DYCitiaoName))
                                        {
                                            DYCitiaoItem CitiaoItem = gApp.gGameData.CitiaoDataN.Get(typeId);
                                            if (CitiaoItem == null)
                                            {
                                                Debug.LogError(" CitiaoItem Error  " + tips);
                                                // A missing item or an unknown field name skips the
                                                // token with continue, which leaves it in the text.
                                                continue;
                                            }
                                            double[] citiaoParams = null;
                                            if (keyName.Equals(CitiaoParamName))
                                            {
                                                citiaoParams = GetCiTiaoParam(CitiaoItem, campsiteCitiao);
                                            }
                                            else if (keyName.Equals(CitiaoTriggerParamName))
                                            {
                                                citiaoParams = GetCiTiaoTriggerParam(CitiaoItem, campsiteCitiao);
                                            }
                                            else
                                            {
                                                Debug.LogError(" CitiaoItem Error keyName  " + tips);
                                                continue;
                                            }
                                            if (valIndex < citiaoParams.Length)
                                            {
                                                // The absolute value is scaled by 10000, passed
                                                // through EZMath.IDDoubleToInt and divided by
                                                // 10000f, so the sign is always dropped. Example:
                                                // citiaoParams[2] = -0.25 with field 4 = 0 shows
                                                // "25", and with field 4 = 1 it shows "0.25".
                                                float citiaoParam = EZMath.IDDoubleToInt(Math.Abs(citiaoParams[valIndex]) * 10000) / 10000f;
                                                if (IsPercent == 0)
                                                {
                                                    value = (citiaoParam * 100).ToString();
                                                }
                                                else
                                                {
                                                    value = citiaoParam.ToString();
                                                }
                                            }
                                            else
                                            {
                                                Debug.LogError(" CitiaoItem ErrorvalIndex  " + tips);
                                            }
                                        }
                                        else if (typeName.Equals(DYBuffName))
                                        {
                                            DYBuffItem buffItem = gApp.gGameData.BuffDataN.Get(typeId);
                                            if (buffItem == null)
                                            {
                                                Debug.LogError(" buffItem Error  " + tips);
                                                continue;
                                            }
                                            // Defaults to 1 so that an out-of-range param index
                                            // still prints a number (100 or 1) instead of an empty
                                            // string.
                                            float buffValue = 1f;
                                            if (keyName.Equals(BuffParamName))
                                            {
                                                float[] buffparams = GetBuffParam(buffItem, campsiteCitiao);
                                                if (valIndex < buffparams.Length)
                                                {
                                                    buffValue = buffparams[valIndex];
                                                }
                                                else
                                                {
                                                    Debug.LogError(" buffItem Error  valIndex " + tips);
                                                }
                                            }
                                            else if (keyName.Equals(BuffTimeParam))
                                            {
                                                // Follows the first-match rule of GetBuffTimeParam.
                                                buffValue = GetBuffTimeParam(buffItem, campsiteCitiao);
                                            }
                                            else
                                            {
                                                Debug.LogError(" buffItem Error  BuffTimeParam " + tips);
                                                continue;
                                            }
                                            var buffParams = EZMath.IDFloatToInt(Math.Abs(buffValue) * 10000) / 10000f;
                                            if (IsPercent == 0)
                                            {
                                                value = (buffParams * 100).ToString();
                                            }
                                            else
                                            {
                                                value = buffParams.ToString();
                                            }
                                        }
                                        // Replace swaps every occurrence of this exact token text,
                                        // so repeated identical tokens are all filled in one pass.
                                        tips = tips.Replace(match.ToString(), value);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any exception stops processing, and replacements already applied stay in the
                // returned text.
                Debug.LogError(" tipes not Macthc" + tips);
            }

            return tips;
        }
    }
}
