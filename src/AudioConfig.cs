/*
 * Holds audio clip names as static strings, so callers refer to each sound through one field
 * instead of repeating the literal.
 */
using UnityEngine;

public class AudioConfig
{
    public static string GunReload = "Reload";
    public static string Main_Click = "main_click";
    public static string Warning_Clip = "Wanning";
    public static string Back_Click = "backbtu_click";
    public static string Weapon_Equip_Click = "ui_qiangxiezhuangbei";
    public static string Weapon_LvUp_Click = "weaponlvup";
    public static string Weapon_Advance_Click = "ui_qiangxiejinjie";
    public static string Equip_Equip_Click = "ui_chuanzhuangbei";
    public static string Robot_Equip_Click = "ui_jiqirenshangzhen";
    public static string RobotUp_Click = "ui_jiqirenshengji";
    public static string RobotAdvance_Click = "ui_jiqirenjinjie";
    public static string CommonGetReward_Click = "ui_lingqujiangli";

    /// <summary>
    /// These fields are static but not readonly, so assigning one at runtime changes the name that
    /// every caller reads afterwards.
    /// </summary>
    public static string ShockCarRun = "car_run";
    public static string MainBGM = "mainbgm";
}
