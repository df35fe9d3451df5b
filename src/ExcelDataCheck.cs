/*
 * Editor-side consistency check for the loaded game configuration tables. ExcelDataCheckFun first
 * snapshots every file under Assets/ResBundle into AllFilePaths, then runs a fixed sequence of
 * checks that follow ids from one table into another and test that referenced prefabs and images
 * exist on disk. The first group of checks reports each problem at once with Debug.LogError. The
 * extended group under ExcelCheckExtend instead collects messages into the shared _errs list,
 * which OnCheckEnd logs and writes to ExcelCheckResult.txt. All file tests go through FileExit,
 * which depends on the snapshot, so GenerateAllFiles must run before any check that looks at
 * files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using MELVILIX;
using UnityEngine;

public class ExcelDataCheck
{
    /// <summary>
    /// Absolute, forward-slash paths of every file under ResBundle, filled by GenerateAllFiles.
    /// FileExit reports a file as present only if its exact path string is in here, so the set must
    /// be rebuilt after assets change. The 1024 only presizes the set.
    /// </summary>
    public static HashSet<string> AllFilePaths = new HashSet<string>(1024);

    /// <summary>
    /// Entry point that runs the checks in a fixed order. GenerateAllFiles must come first because
    /// every prefab, image and UI path test reads AllFilePaths. AddAllCiTiao is not a check: it
    /// changes the running battle when one exists.
    /// </summary>
    public static void ExcelDataCheckFun()
    {
        Debug.ClearDeveloperConsole();

        // Rebuilding the snapshot here makes the checks see files as they are at this call, not as
        // they were on an earlier run.
        GenerateAllFiles();

        Debug.Log("关卡配置表数据检测");
        CheckPassData();
        Debug.Log("怪物配置表数据检测");
        CheckMonsterData();
        Debug.Log("特效配置表数据检测");
        CheckEffectCfgData();
        Debug.Log("子弹配置表数据检测");
        CheckBulletCfgData();
        Debug.Log("道具配置表数据检测");
        CheckItemData();
        Debug.Log("词条 tips 配置表数据检测");
        CheckCiTiaoTipsData();
        Debug.Log("UI配置表数据检测");
        CheckUICfgData();
        // 多语言配置检测
        Debug.Log("多语言可配置下标检测");
        CheckLanguageCfgIndexData();
        Debug.Log("添加所有的词条");
        AddAllCiTiao();
        Debug.Log("检测GoldScale 表");
        CheckGoldScale();

		// Runs last. Unlike the checks above, it gathers errors in _errs and reports them together
		// through OnCheckEnd.
		ExcelCheckExtend();
    }

    /// <summary>
    /// Depth-first walk that adds the files of this folder, then recurses into each subfolder, so
    /// files at any depth end up in AllFilePaths. Backslashes are replaced so Windows-style
    /// FullName values match the forward-slash paths built from Application.dataPath.
    /// </summary>
    private static void GenerateAllDicFiles(DirectoryInfo directoryInfo)
    {
        var files = directoryInfo.GetFiles();
        foreach (var file in files)
        {
            AllFilePaths.Add(file.FullName.Replace("\\", "/"));
        }

        var directoryInfos = directoryInfo.GetDirectories();
        foreach (var info in directoryInfos)
        {
            GenerateAllDicFiles(info);
        }
    }

    public static void GenerateAllFiles()
    {
        // Clearing drops the paths of files deleted since the last run; without it they would
        // still count as present.
        AllFilePaths.Clear();
        // Same root that every check prefixes onto config paths, so snapshot entries and built
        // paths compare as equal strings.
        var dictInfo = new DirectoryInfo(Application.dataPath + "/ResBundle/");
        GenerateAllDicFiles(dictInfo);
    }


    /// <summary>
    /// Walks each pass row outward through the tables it references: waves, their enemies and
    /// death-split children, citiao groups, battle-prop drops and offline drop items. A missing row
    /// is logged and its sub-checks are skipped with continue, so one bad id doesn't stop the rest
    /// of the pass. After all passes, it checks the buff ids of every citiao row.
    /// </summary>
    private static void CheckPassData()
    {
        DYPass passData = Global.gApp.gGameData.PassDataN;
        var waveData = Global.gApp.gGameData.WaveN;
        var monsterData = Global.gApp.gGameData.MonsterN;
        var citiaoGroup = Global.gApp.gGameData.CitiaoGroupDataN;
        var dropData = Global.gApp.gGameData.DropData;
        var bpData = Global.gApp.gGameData.BattlePropN;
        var itemData = Global.gApp.gGameData.ItemDataN;
        for (int i = 0; i < passData.items.Length; i++)
        {
            DYPassItem pass = passData.items[i];

            for (int j = 0; j < pass.waveID.Length; j++)
            {
                DYWaveCfgItem wave = waveData.Get(pass.waveID[j]);
                if (wave == null)
                {
                    Debug.LogError("DYPass ID " + pass.id + " DYWaveCfg ID " + pass.waveID[j] + "不存在。");
                    continue;
                }
                for (int m = 0; m < wave.enemyID.Length; m++)
                {
                    DYMonsterItem monster = monsterData.Get(wave.enemyID[m]);
                    if (monster == null)
                    {
                        Debug.LogError("DYPass ID " + pass.id + " DYWaveCfg ID " + wave.id + " EnemyID " + wave.enemyID[m]
                                       + "不存在。");
                        continue;
                    }

                    // Monster paths are relative to ResBundle and have no extension, so ".prefab"
                    // is appended. For example, path "Monster/M1" becomes
                    // ".../ResBundle/Monster/M1.prefab".
                    if (!FileExit(Application.dataPath + "/ResBundle/" + monster.path + ".prefab"))
                    {
                        Debug.LogError("DYPass ID " + pass.id + " DYWaveCfg ID " + wave.id + " DYMonster ID" + monster.tag
                                       + " Prefab不存在 " + monster.path);
                    }

                    // deathsplit is read as pairs, and only the second entry of each pair is
                    // looked up as a monster id. For { 2, 1005, 1, 1006 }, ids 1005 and 1006 are
                    // checked; 2 and 1 are not.
                    for (int k = 0; k < monster.deathsplit.Length; k += 2)
                    {
                        var monsterSplit = monsterData.Get(monster.deathsplit[k + 1]);
                        if (monsterSplit == null)
                        {
                            Debug.LogError("DYPass ID " + pass.id + " DYWaveCfg ID " + wave.id + " DYMonster ID" + monster.tag
                                           + " 死亡分裂怪Id " + monster.deathsplit[k + 1] + "不存在。");
                            continue;
                        }
                    }
                }
            }

            foreach (var citiaogroupId in pass.ciTiaoRange)
            {
                var citiao = citiaoGroup.Get(citiaogroupId);
                if (citiao == null)
                {
                    Debug.LogError("DYPass ID " + pass.id + "   DYCitiaoGroup Id   " + citiaogroupId + " 不存在");
                }
            }

            // Boss and monster drops are merged so they share one check, so the error message
            // doesn't say which of the two lists an id came from.
            List<int> dropIds = new List<int>();
            dropIds.AddRange(pass.bossDrop);
            dropIds.AddRange(pass.monsterDrop);
            for (int j = 0; j < dropIds.Count; j++)
            {
                var prop = bpData.Get(dropIds[j]);
                if (prop == null)
                {
                    Debug.LogError("DYPass ID " + pass.id + "   DYBattleProp Id    " + dropIds[j] + " 不存在");
                    continue;
                }
                // Reached only when the battle-prop row exists, because the continue above skips
                // missing rows.
                if (!FileExit(Application.dataPath + "/ResBundle/" + prop.prefab + ".prefab"))
                {
                    Debug.LogError("DYPass ID " + pass.id + " DYBattleProp ID " + prop.id
                                   + " Prefab不存在 " + prop.prefab);
                }
            }

            // Offline drops are checked on two levels: the drop row must exist, then each of its
            // prop entries is validated as an item, with the pass and drop id as the message
            // prefix.
            for (int j = 0; j < pass.offlineDrop.Length; j++)
            {
                var drop = dropData.Get(pass.offlineDrop[j]);
                if (drop == null)
                {
                    Debug.LogError("DYPass ID " + pass.id + " 放置奖励  DYDrop Id    " + pass.offlineDrop[j] + " 不存在");
                    continue;
                }

                for (int k = 0; k < drop.prop.Length; k++)
                {
                    CheckItemData("DYPass ID " + pass.id + " 放置奖励  DYDrop Id    " + pass.offlineDrop[j], itemData, drop.prop[k]);
                }
            }
        }

        //Buff
        var buffData = Global.gApp.gGameData.BuffDataN;

        // Runs once after the pass loop and covers all citiao rows, not just those reachable from
        // passes.
        DYCitiao citiaoData = Global.gApp.gGameData.CitiaoDataN;
        foreach (DYCitiaoItem citiaoItem in citiaoData.items)
        {
            var buffs = citiaoItem.citiaoBuff;
            for (int i = 0; i < buffs.Length; i++)
            {
                var buffId = buffs[i];
                if (buffData.Get(buffId) == null)
                {
                    Debug.LogError("DYCitiao  ID " + citiaoItem.id + " DYBuff Id " + buffId + " 不存在");
                }
            }
        }
    }

    /// <summary>
    /// Table-wide version of the per-pass monster checks, so monsters that no wave uses are still
    /// validated. It applies the same prefab and deathsplit pair rules as CheckPassData.
    /// </summary>
    private static void CheckMonsterData()
    {
        var monsterData = Global.gApp.gGameData.MonsterN;
        for (int i = 0; i < monsterData.items.Length; i++)
        {
            if (!FileExit(Application.dataPath + "/ResBundle/" + monsterData.items[i].path + ".prefab"))
            {
                Debug.LogError("DYMonster ID " + monsterData.items[i].tag
                               + " Prefab不存在 " + monsterData.items[i].path);
            }

            for (int j = 0; j < monsterData.items[i].deathsplit.Length; j += 2)
            {
                var monsterSplit = monsterData.Get(monsterData.items[i].deathsplit[j + 1]);
                if (monsterSplit == null)
                {
                    Debug.LogError("DYMonster ID " + monsterData.items[i].tag + " 死亡分裂怪Id " + monsterData.items[i].deathsplit[j + 1]
                                   + " 不存在。");
                }
            }
        }
    }


    /// <summary>
    /// Each effect row's path must name an existing prefab under ResBundle.
    /// </summary>
    private static void CheckEffectCfgData()
    {
        var eff = Global.gApp.gGameData.EffectDataN;
        for (int i = 0; i < eff.items.Length; i++)
        {
            if (!FileExit(Application.dataPath + "/ResBundle/" + eff.items[i].path + ".prefab"))
            {
                Debug.LogError("DYEffectCfg ID" + eff.items[i].id + " 特效路径不存在 " + eff.items[i].path);
            }
        }
    }


    /// <summary>
    /// Each bullet prefab must exist. bulletEffect and hitEffect are looked up in the effect table
    /// only when above zero, so zero or a negative value means no effect and is not reported.
    /// </summary>
    private static void CheckBulletCfgData()
    {
        var bullet = Global.gApp.gGameData.BulletDataN;
        var effect = Global.gApp.gGameData.EffectDataN;
        for (int i = 0; i < bullet.items.Length; i++)
        {
            if (!FileExit(Application.dataPath + "/ResBundle/" + bullet.items[i].path + ".prefab"))
            {
                Debug.LogError("DYBulletCfg ID" + bullet.items[i].id + " 子弹路径不存在 " + bullet.items[i].path);
            }

            if (bullet.items[i].bulletEffect > 0 && effect.Get(bullet.items[i].bulletEffect) == null)
            {
                Debug.LogError("DYBulletCfg ID" + bullet.items[i].id + " 子弹特效不存在 " + bullet.items[i].bulletEffect);
            }

            if (bullet.items[i].hitEffect > 0 && effect.Get(bullet.items[i].hitEffect) == null)
            {
                Debug.LogError("DYBulletCfg ID" + bullet.items[i].id + " 击中特效不存在 " + bullet.items[i].hitEffect);
            }
        }
    }


    /// <summary>
    /// Validates every item row with an empty message prefix; the offline-drop check reuses the
    /// same overload with a context prefix.
    /// </summary>
    private static void CheckItemData()
    {
        var itemData = Global.gApp.gGameData.ItemDataN;
        for (int i = 0; i < itemData.items.Length; i++)
        {   
                CheckItemData("",itemData, itemData.items[i].id);
        }
    }


    /// <summary>
    /// For each citiao, fetches its tips row by citiaoDesc. For each language listed in general
    /// config 1004, it reads that language's text by property name, runs it through
    /// DYDataReplaceUtils.GetReplaceTips and logs the desc id with the result if any '[' or ']'
    /// remains. Empty texts are skipped.
    /// </summary>
    private static void CheckCiTiaoTipsData()
    {
        DYCitiao ciTiaoData = Global.gApp.gGameData.CitiaoDataN;
        
        var generalCfg = Global.gApp.gGameData.GeneralConfigData.Get(1004);
        for (int i = 0; i < ciTiaoData.items.Length; i++)
        {
            DYCitiaoItem ci = ciTiaoData.items[i];
            
            var tipData = Global.gApp.gGameData.TipsData.Get(ci.citiaoDesc);
            // 每个语言都读一遍
            for (int j = 0; j < generalCfg.contents.Length; j += 3)
            {
                
                // contents is read in groups of three, and the third entry of each group is the
                // DYTipsItem property name read here. With nine entries, j takes 0, 3 and 6,
                // reading entries 2, 5 and 8.
                var contentValue = ReflectionUtil.GetValueByProperty<DYTipsItem, string>(generalCfg.contents[j + 2], tipData);
                if(string.IsNullOrEmpty(contentValue))
                    continue;
                        
                string newContent = DYDataReplaceUtils.GetReplaceTips(contentValue);
                        
                        if (newContent.Contains("[") || newContent.Contains("]"))
                        {
                            Debug.LogError(ci.citiaoDesc + "  " + newContent);
                        }
            }
        }
    }
    /// <summary>
    /// Every registered UI window's ResPath must resolve to a prefab under ResBundle; the
    /// dictionary key is used as the ID in the message.
    /// </summary>
    private static void CheckUICfgData()
    {
        foreach (var kv in DYUICfg.gUIInfo)
        {
            if (!FileExit(Application.dataPath + "/ResBundle/" + kv.Value.ResPath + ".prefab")) {
                Debug.LogError("WndUICfg ID" + kv.Key + "  UI 路径不存在 " + kv.Value.ResPath);
            }
        }
    }

    /// <summary>
    /// For each gold-sale row, effect must name a .prefab and icon must name a .png under
    /// ResBundle.
    /// </summary>
    private static void CheckGoldScale()
    {
        var config = Global.gApp.gGameData.Shop_GoldsSale;
        for (int i = 0; i < config.items.Length; i++)
        {
            var data = config.items[i];
            // 二级界面使用的资源
            if (!FileExit(Application.dataPath + "/ResBundle/" + data.effect + ".prefab")) {
                Debug.LogError("DYShop_GoldsSale ID" + data.id + "  UI 路径不存在 " + data.effect);
            }

            // icon
            if (!FileExit(Application.dataPath + "/ResBundle/" + data.icon + ".png")) {
                Debug.LogError("DYShop_GoldsSale ID" + data.id + "  UI Icon 不存在 " + data.effect);
            }
        }
    }

    /// <summary>
    /// Not a table check. When a battle scene is active, it adds every citiao to it through
    /// TestAddCitiao; with no scene it does nothing.
    /// </summary>
    private static void AddAllCiTiao()
    {
        var allCitios = Global.gApp.gGameData.CitiaoDataN;
        if (Global.gApp.CurBattleScene != null)
        {
            foreach (var citio in allCitios.items)
            {
                Global.gApp.CurBattleScene.CiTiaoMgr.TestAddCitiao(citio.id);
            }
        }
    }


    /// <summary>
    /// Looks up one item id, and a missing row is logged with the caller's prefix and ends the
    /// check. Otherwise image_grow (.png) and propEffect (.prefab) are tested only when set, so
    /// empty fields mean none.
    /// </summary>
    private static void CheckItemData(string tips, DYItem itemData, int id)
    {
        DYItemItem item = itemData.Get(id);
        if (item == null)
        {
            Debug.LogError(tips + " DYItem ID" + id + " 不存在 ");
            return;
        }

        string icon = Application.dataPath + "/ResBundle/" + item.image_grow + ".png";
        if (!string.IsNullOrEmpty(item.image_grow) && !FileExit(icon))
        {
            Debug.LogError(tips + " DYItem ID" + item.id + " ICON不存在 " + item.image_grow);
        }

        string prefab = Application.dataPath + "/ResBundle/" + item.propEffect + ".prefab";
        if (!string.IsNullOrEmpty(item.propEffect) && !FileExit(prefab))
        {
            Debug.LogError(tips + " DYItem prefab " + item.id + " propEffect  " + item.propEffect);
        }

    }
    
    /// <summary>
    /// For callers holding a path relative to ResBundle with its extension included, for example
    /// "UI/Icon.png".
    /// </summary>
    public static bool FileExitByLoad(string path)
    {
        return FileExit(Application.dataPath + "/ResBundle/" + path);
    }
    
    /// <summary>
    /// Needs both File.Exists and membership in AllFilePaths. The set lookup is an exact,
    /// case-sensitive string match, so a path whose letter case differs from the file on disk fails
    /// even where the file system would find it. If GenerateAllFiles has not run, the set is empty
    /// and every path reports as missing.
    /// </summary>
    private static bool FileExit(string path)
    {
        if (File.Exists(path))
        {
            if (AllFilePaths.Contains(path))
            {
                return true;
            }

            return false;
        }

        return false;
    }

    /// <summary>
    /// Checks that every tips row uses placeholders {0} to {20} consistently. The base text
    /// txtcontent must use an unbroken run starting at {0}, and each other configured language
    /// except "en" must use exactly the same set. Failing row tags are collected without duplicates
    /// and logged together as one error.
    /// </summary>
    private static void CheckLanguageCfgIndexData()
    {
        // 多语言可配置下标检测
        DYGeneralConfigItem generalCfg = Global.gApp.gGameData.GeneralConfigData.Get(1004);
        DYTipsItem[] allTips = Global.gApp.gGameData.TipsData.items;
        List<string> allCfg = new List<string>();
        // 配置表中所有语言类型
        for (var i = 0; i < generalCfg.contents.Length; i += 3)
        {
            // The second entry of each triple in general config 1004 is taken as a language key;
            // it is later used as a DYTipsItem property name.
            allCfg.Add(generalCfg.contents[i + 1]);
        }

        foreach (var tmpStr in allCfg)
        {
            Debug.Log(tmpStr);
        }

        // Placeholder i sits at index i, so the indices the helper returns equal placeholder
        // numbers. "{10}" does not contain "{1}", so the entries never match one another;
        // placeholders above {20} are not seen.
        var checkData = new List<string>
        {
            "{0}",
            "{1}",
            "{2}",
            "{3}",
            "{4}",
            "{5}",
            "{6}",
            "{7}",
            "{8}",
            "{9}",
            "{10}",
            "{11}",
            "{12}",
            "{13}",
            "{14}",
            "{15}",
            "{16}",
            "{17}",
            "{18}",
            "{19}",
            "{20}",
        };
        // 未通过检测的 多语言 Id
        var checkFailTipsId = new List<int>();
        foreach (var tipsItem in allTips)
        {
            // 遍历基准文本可配置下标
            var cnIndexIdList = CheckLanguageCfgIndexData_GetIndexStr(tipsItem.txtcontent, checkData);
            // For example, "{0} and {2}" gives [0, 2]. Index 1 is missing, so the row fails and
            // the other languages aren't compared.
            if (!CheckLanguageCfgIndexData_IsSequential(cnIndexIdList, checkData.Count))
            {
                //下标不连续直接报错
                if (!checkFailTipsId.Contains(tipsItem.tag))
                {
                    checkFailTipsId.Add(tipsItem.tag);
                }

                continue;
            }

            // 遍历其他语言
            foreach (var lang in allCfg)
            {
                // "en" is skipped, so English text is never compared against the base text.
                if ("en" == lang)
                {
                    continue;
                }

                var tipIndexIdList = CheckLanguageCfgIndexData_GetIndexStr(
                    ReflectionUtil.GetValueByProperty<DYTipsItem, string>(lang, tipsItem), checkData);
                // Both lists come out in ascending order, so comparing them position by position
                // compares sets. A translation that drops or adds a placeholder fails, but one
                // that only reorders placeholders in the text passes.
                if (!CheckLanguageCfgIndexData_IsSameList(cnIndexIdList, tipIndexIdList))
                {
                    if (!checkFailTipsId.Contains(tipsItem.tag))
                    {
                        checkFailTipsId.Add(tipsItem.tag);
                    }
                }
            }
        }

        // Nothing is logged when every row passes.
        if (checkFailTipsId.Count > 0)
        {
            var logSb = new StringBuilder("多语言表可配置下标错误，ID列表为：\n");
            foreach (var failTipId in checkFailTipsId)
            {
                logSb.AppendLine(failTipId.ToString());
            }

            Debug.LogError(logSb.ToString());
        }
    }

    // 获得 检查数据 中所有存在的索引
    static List<int> CheckLanguageCfgIndexData_GetIndexStr(string str,  List<string> checkData)
    {
        // Returns, in ascending order, the index of every checkData entry that occurs anywhere in
        // str; a placeholder repeated in str counts once.
        var result = new List<int>();

        for (var i = 0; i < checkData.Count; i++)
        {
            var findStr = checkData[i];
            if (str.Contains(findStr))
            {
                result.Add(i);
            }
        }

        return result;
    }

    /// <summary>
    /// Element-wise equality that depends on order; callers pass ascending lists, so in practice
    /// this is set equality.
    /// </summary>
    static bool CheckLanguageCfgIndexData_IsSameList(List<int> aList, List<int> bList)
    {
        if (aList.Count != bList.Count)
        {
            return false;
        }

        for (var i = 0; i < aList.Count; i++)
        {
            if (aList[i] != bList[i])
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// True when checkIdList contains every value from 0 to Count-1. Because the helper's lists
    /// hold distinct values, that means exactly 0..n-1. An empty list counts as sequential, so text
    /// with no placeholders passes.
    /// </summary>
    static bool CheckLanguageCfgIndexData_IsSequential(List<int> checkIdList, int checkCount)
    {
        for (var i = 0; i < checkIdList.Count; i++)
        {
            if (!checkIdList.Contains(i))
            {
                return false;
            }
        }

        return true;
    }

	#region extend data check

	/// <summary>
	/// Messages gathered by the Relation* helpers and ArrayLengthCheck during ExcelCheckExtend. The
	/// list is cleared at the start of each run and reported by OnCheckEnd.
	/// </summary>
	static readonly List<string> _errs = new List<string>();
	/// <summary>
	/// Cross-table reference check. Each braced block sets tabName, walks one table and passes the
	/// row id and the referenced ids to helpers that append to _errs on a miss. The blocks share
	/// only tabName and _errs, so one can be added or moved without affecting the others.
	/// </summary>
	static void ExcelCheckExtend()
	{
        _errs.Clear();
        // Every public field of TipsId is read as a static int: GetValue(null) and the (int)
        // unboxing would throw for an instance field or for a field of another type. Each value is
        // checked as a tips id, with row 0 as the label in messages.
        var fs = typeof(TipsId).GetFields();
        foreach (var field in fs)
        {
            var idKey = (int) field.GetValue(null);
            RelationTipsId("DYTipsIdVal", 0, idKey);
        }

        var gameData = Global.gApp.gGameData;
        {
            // Label put into every message so the offending table can be found; each block below
            // overwrites it.
            var tabName = "NONE";
	        {
	            tabName = "DYChallenge_Data";
	            
	            foreach (var item in gameData.ChallengeData.items)
	            {
	                ResExist(tabName, item.id, item.image);
	                RelationTipsId(tabName, item.id, item.challengeContent1);
	                RelationTipsId(tabName, item.id, item.challengeContent2);
	            }
	        }
	        {
	            tabName = "DYCitiao";
	            
	            foreach (var item in gameData.CitiaoDataN.items)
	            {
	                ResExist(tabName, item.id, item.citiaoIcon);
	                RelationTipsId(tabName, item.id, item.citiaoTips, item.citiaoDesc);
	                RelationBuffId(tabName, item.id, item.citiaoBuff);
	            }
	        }
	        {
	            tabName = "DYCitiaoGroup";
	            
	            foreach (var item in gameData.CitiaoGroupDataN.items)
	            {
	                RelationCiTiaoId(tabName, item.id, item.citiaoitems);
	                RelationTipsId(tabName, item.id, item.finalEffect, item.briefly);
	            }
	        }
	        {
	            tabName = "DYDrop";
	            
	            foreach (var item in gameData.DropData.items)
	            {
	                RelationItemId(tabName, item.id, item.prop);
	            }
	        }
	        {
	            tabName = "DYEquip_Base";
	            
	            foreach (var item in gameData.EquipBase.items)
	            {
	                RelationTipsId(tabName, item.id, item.skillqua3Tips, item.skillqua4Tips, item.skillqua5Tips, item.skillqua6Tips);
	                RelationItemId(tabName, item.id, item.sameItem);
	            }
	        }
	        {
	            tabName = "DYFF_FirstCharge";
	            
	            foreach (var item in gameData.FirstCharge.items)
	            {
	                ResExist(tabName, item.id, item.displayModel);
	            }
	        }
	        {
	            tabName = "DYItem";
	            
	            foreach (var item in gameData.ItemDataN.items)
	            {
	                RelationJumpId(tabName, item.id, item.jumpID);
	            }
	        }
	        {
	            tabName = "DYJumpPage";
	            
	            foreach (var item in gameData.JumpPageData.items)
	            {
	                RelationTipsId(tabName, item.id, item.des);
	            }
	        }
	        {
	            tabName = "DYMonster";
	            
	            foreach (var item in gameData.MonsterN.items)
	            {
	                ResExist(tabName, item.tag, item.icon);
	            }
	        }
	        {
	            tabName = "DYPass";
	            
	            foreach (var item in gameData.PassDataN.items)
	            {
	                ResExist(tabName, item.id, item.chapterIcon, item.rewardsPage, item.mainUIbg, item.mainUIeffect, item.collider);
	            }
	        }
	        {
	            tabName = "DYPetCfg";
	            
	            foreach (var item in gameData.PetDataN.items)
	            {
	                ResExist(tabName, item.id, item.path, item.uipath);
	                RelationItemId(tabName, item.id, item.sameItem, item.shredItem);
	                RelationTipsId(tabName, item.id, item.name, item.desc);
	            }
	        }
	        {
	            tabName = "DYPetLevel";
	            
	            foreach (var item in gameData.PetLevel.items)
	            {
	                for (int j = 0; j < item.itemCost.Length; j += 2)
	                {
	                    // itemCost is read in pairs. The first entry of each pair is converted by
	                    // EZMath.IDDoubleToInt and checked as an item id.
	                    RelationItemId(tabName, item.tag, EZMath.IDDoubleToInt(item.itemCost[j]));
	                }

	                // petLevel1 and petLevel2 must each have at least two elements.
	                ArrayLengthCheck(tabName, item.tag, item.petLevel1, 2, "petLevel1");
	                ArrayLengthCheck(tabName, item.tag, item.petLevel2, 2, "petLevel2");
	            }
	        }
	        {
	            tabName = "DYPetRank";

	            foreach (var item in gameData.PetRank.items)
	            {
	                ArrayLengthCheck(tabName, item.tag, item.rankAtt1, 2, "rankAtt1");
	                ArrayLengthCheck(tabName, item.tag, item.rankAtt2, 2, "rankAtt2");
	            }
	        }
	        {
	            tabName = "DYPetSkill";
	            
	            foreach (var item in gameData.PetSkillData.items)
	            {
	                RelationEffectId(tabName, item.id, item.fireEffect);
	                RelationBulletId(tabName, item.id, item.bulletId);
	            }
	        }

	        {
	            tabName = "DYFF_PiggyBank";
	            
	            foreach (var item in gameData.PiggyBankData.items)
	            {
	                ResExist(tabName, item.id, item.icon, item.bankimg, item.bg, item.brokenicon);
	                RelationTipsId(tabName, item.id, item.multiple);
	                RelationPayId(tabName, item.id, item.payId);
	            }
	        }
	        {
	            tabName = "DYWeaponCfg";
	            
	            foreach (var item in gameData.WeaponData.items)
	            {
	                ResExist(tabName, item.id, item.resPath, item.icon, item.weaponPrefabUI, item.firstgeticon);
	                RelationTipsId(tabName, item.id, item.desc, item.unlockTips, item.name);
	                RelationItemId(tabName, item.id, item.sameItem);
	                RelationEffectId(tabName, item.id, item.fireEffect);
	                RelationBulletId(tabName, item.id, item.bulletID);
	            }
	        }
        }

		OnCheckEnd();
	}

    /// <summary>
    /// Logs each collected error, then the count, and writes all of them, one per line, to
    /// ExcelCheckResult.txt in the process's current directory, replacing any earlier content. The
    /// file is written only when there are errors.
    /// </summary>
    static void OnCheckEnd()
    {
        if (_errs.Count > 0)
        {
            var sb = new StringBuilder();
            foreach (var item in _errs) 
            {
                Debug.LogError(item);
                sb.AppendLine(item);
            }

            Debug.LogError(string.Format("err count = {0}", _errs.Count));

            string file = System.Environment.CurrentDirectory + "/ExcelCheckResult.txt";
            File.WriteAllText(file, sb.ToString());
        }
        else
            Debug.Log("ResExistCheck End");
    }

	/// <summary>
	/// Appends an error when arrayVal has fewer than lengthLimit elements; longer arrays pass.
	/// </summary>
	static void ArrayLengthCheck(string tabName, int lineId, double[] arrayVal, int lengthLimit, string fieldName)
	{
		if (arrayVal.Length < lengthLimit)
		{
			string s = string.Format("ArrayLengthCheck error tabName = [{0}] line =[{1}] fieldName = [{2}]", tabName, lineId, fieldName);
			_errs.Add(s);
		}
	}	

	static void ResExist(string tabName, int lineId, params string[] resNameParam)
	{
		var gameFolder = "Assets/ResBundle/";
		foreach (var resName in resNameParam)
        {
			if (string.IsNullOrEmpty(resName))
				return;

			var path = gameFolder + resName;
			var spDir = Path.GetDirectoryName(path);
			var spPathName = Path.GetFileName(path);
        }
	}

	/// <summary>
	/// Pattern shared by every Relation* helper: ids of zero or below mean no reference and are
	/// skipped. Otherwise the row is fetched, and when it converts to false, a not-found message
	/// naming the table, row and id is added to _errs.
	/// </summary>
	static void RelationCiTiaoId(string tabName, int lineId, params int[] ids)
	{
        foreach (var id in ids)
        {
			if (id <= 0)
				continue;

			var tb = Global.gApp.gGameData.CitiaoDataN;
			var data = tb.Get(id);
			if (!data)
			{
				string s = string.Format("citiao id not found tabName = [{0}] line =[{1}] id = [{2}]", tabName, lineId, id);
				_errs.Add(s);
			}
        }
	}

	/// <summary>
	/// Same pattern as RelationCiTiaoId, applied to the tips table.
	/// </summary>
	static void RelationTipsId(string tabName, int lineId, params int[] ids)
	{
        foreach (var id in ids)
        {
			if (id <= 0)
				continue;

			var tb = Global.gApp.gGameData.TipsData;
			var data = tb.Get(id);
			if (!data)
			{
				string s = string.Format("tips id not found tabName = [{0}] line =[{1}] id = [{2}]", tabName, lineId, id);
				_errs.Add(s);
			}
        }
	}

	static void RelationEffectId(string tabName, int lineId, params int[] ids)
	{
        foreach (var id in ids)
        {
			if (id <= 0)
				continue;

			var tb = Global.gApp.gGameData.EffectDataN;
			var data = tb.Get(id);
			if (!data)
			{
				string s = string.Format("effect id not found tabName = [{0}] line =[{1}] id = [{2}]", tabName, lineId, id);
				_errs.Add(s);
			}
        }
	}

	/// <summary>
	/// Ids in blackList are reported as not allowed to be referenced and skip the lookup. This test
	/// comes before the zero check, so it applies to every listed id.
	/// </summary>
	static void RelationItemId(string tabName, int lineId, params int[] ids)
	{
        var blackList = new HashSet<int>
        {
            2001, 2002, 2003, 2004, 2005, 2102
        };
		
        foreach (var id in ids)
        {
            if (blackList.Contains(id))
            {
                var s = string.Format("item id cann't be Relation tabName = [{0}] line =[{1}] id = [{2}]", tabName, lineId, id);
                _errs.Add(s);
                continue;
            }
			if (id <= 0)
				continue;

			var tb = Global.gApp.gGameData.ItemDataN;
			var data = tb.Get(id);
			if (!data)
			{
				string s = string.Format("item id not found tabName = [{0}] line =[{1}] id = [{2}]", tabName, lineId, id);
				_errs.Add(s);
			}
        }
	}

	/// <summary>
	/// Same pattern as RelationCiTiaoId, applied to the buff table.
	/// </summary>
	static void RelationBuffId(string tabName, int lineId, params int[] ids)
	{
        foreach (var id in ids)
        {
			if (id <= 0)
				continue;

			var tb = Global.gApp.gGameData.BuffDataN;
			var data = tb.Get(id);
			if (!data)
			{
				string s = string.Format("buff id not found tabName = [{0}] line =[{1}] id = [{2}]", tabName, lineId, id);
				_errs.Add(s);
			}
        }
	}

	static void RelationBulletId(string tabName, int lineId, params int[] ids)
	{
        foreach (var id in ids)
        {
			if (id <= 0)
				continue;

			var tb = Global.gApp.gGameData.BulletDataN;
			var data = tb.Get(id);
			if (!data)
			{
				string s = string.Format("bullet id not found tabName = [{0}] line =[{1}] id = [{2}]", tabName, lineId, id);
				_errs.Add(s);
			}
        }
	}

	/// <summary>
	/// Same pattern as RelationCiTiaoId, applied to the jump-page table.
	/// </summary>
	static void RelationJumpId(string tabName, int lineId, params int[] ids)
	{
        foreach (var id in ids)
        {
			if (id <= 0)
				continue;

			var tb = Global.gApp.gGameData.JumpPageData;
			var data = tb.Get(id);
			if (!data)
			{
				string s = string.Format("jump id not found tabName = [{0}] line =[{1}] id = [{2}]", tabName, lineId, id);
				_errs.Add(s);
			}
        }
	}

	static void RelationPayId(string tabName, int lineId, params int[] ids)
	{
		foreach (var id in ids)
        {
			if (id <= 0)
				continue;

			var tb = Global.gApp.gGameData.FF_PayData;
			var data = tb.Get(id);
			if (!data)
			{
				string s = string.Format("pay id not found tabName = [{0}] line =[{1}] id = [{2}]", tabName, lineId, id);
				_errs.Add(s);
			}
		}
	}

	#endregion
}
