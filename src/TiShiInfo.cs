/*
 * Holds fixed Chinese messages for the player, such as balance and full-storage warnings.
 */
using UnityEngine;

public class TiShiInfo {

    public static readonly string HAVE_NO_MONEY = "您的余额不足，请充值！";
    public static readonly string HATCHERY_FULL = "您的孵化仓已经满了！";
    public static readonly string WAREHOUSE_FULL = "该娃娃已经孵化太多次，不能再孵化啦！";
    public static readonly string RECONNECT = "连接出现问题，返回登录页面";
}
