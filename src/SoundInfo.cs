/*
 * Holds string keys for sounds as static readonly fields. Because they are readonly and not const,
 * their values are set when the type initializes and cannot be used as switch case labels or
 * attribute arguments. The class derives from MonoBehaviour but has no instance members, so its
 * fields are read through the type name and never through a component. The values are lowercase
 * strings, and several of them carry a Chinese comment beside them.
 */
using UnityEngine;

public class SoundInfo : MonoBehaviour {

    public static readonly string UI_ANJIAN1 = "ui_anjian1";
    public static readonly string UI_ANJIAN2 = "ui_anjian2";
    public static readonly string UI_ANJIAN3 = "ui_anjian3";
    public static readonly string UI_ANJIAN4 = "ui_anjian4";
    public static readonly string FUHUA_DOWN = "fuhua_down";
    public static readonly string FUHUA_UP = "fuhua_up";
    public static readonly string LIKE = "like";
    public static readonly string DISLIKE = "dislike";               //厌恶
    public static readonly string ZHU_QING_TING = "zhuqingting";
    public static readonly string SHENG_JIANG_JI = "shengjiangji";
    public static readonly string HUO_DE = "huode";                  //获得

    public static readonly string ZHUANG_BO_LI = "zhuangboli";

    public static readonly string HUA_DONG = "huadong";

    #region 背景播放相关
    /// <summary>
    /// Each numbered track has two keys, one to play it and one to stop it.
    /// </summary>
    public static readonly string PEI_YUE1_BOFANG = "peiyue1bofang";
    public static readonly string PEI_YUE1_STOP = "peiyue1stop";
    public static readonly string PEI_YUE2_BOFANG = "peiyue2bofang";
    public static readonly string PEI_YUE2_STOP = "peiyue2stop";
    public static readonly string PEI_YUE3_BOFANG = "peiyue3bofang";
    public static readonly string PEI_YUE3_STOP = "peiyue3stop";
    #endregion

    public static readonly string ZHUAWAWA_STOP = "zhuawawastop"; //抓娃娃
    public static readonly string XUAN_ZE = "xuanze";             //娃娃选择
    public static readonly string ZHANSHI_TINGZHI = "wawazhanshitingzhi";   //娃娃展示停止

    public static readonly string WAWAJI_CHUXIAN = "wawajichuxian";         //娃娃机出现
    public static readonly string WAWAJI_STOP = "wawajistop";               //娃娃机停止

    public static readonly string CHONGZHI = "chongzhi";  //娃娃复位

    public static readonly string WAWA_JINRU_FUHUACANG = "wawajinrufuhuacang";  //娃娃进入孵化仓点击音效

    /// <summary>
    /// These three keys share an all_ prefix and are set apart from the single-sound keys.
    /// </summary>
    public static readonly string ALL_PLAY = "all_paly";
    public static readonly string ALL_PAUSE = "all_pause";
    public static readonly string ALL_STOP = "all_stop";



    public static readonly string SELECT_PAOPAO = "xuanzhongqipao";

    public static readonly string PUT_IN_HOME = "fangrutexiao";//娃娃放入家里提示音效
    public static readonly string RECOVERY = "huishoutexiao";//娃娃回收提示音效

    public static readonly string KAICANG = "kaicang";

    public static readonly string FUHUA_CHENGGONG = "fuhuachenggong";

    public static readonly string STAR = "star";

    public static readonly string Doll_TAKE_BACK = "wawahuishou";
}
