/*
 * Static FairyGUI helpers that scale components to the 1080x1920 design size, split second counts
 * into hours, minutes and seconds, write them into text fields, and fit list columns to a list's
 * width.
 */
using FairyGUI;
using System;
using UnityEngine;

public class UIUtility
{
    //调整屏幕等比缩放
    public static void AdjustScreenSize(GComponent comp, bool asRootChild = true)
    {
        GRoot.inst.SetContentScaleFactor(1080, 1920, UIContentScaler.ScreenMatchMode.MatchWidthOrHeight);

        // Screen size in UI units, found by dividing by the scale factor just set and rounding up.
        int currentScreenWidth = Mathf.CeilToInt(Screen.width / UIContentScaler.scaleFactor);
        int currentScreenHeight = Mathf.CeilToInt(Screen.height / UIContentScaler.scaleFactor);

        if (asRootChild)
        {
            // Stretches the component on each axis by how far the screen differs from the design
            // size; e.g. at 1080x2160 units, a 1080x1920 component becomes 1080x2160.
            float width = comp.width * (currentScreenWidth / 1080f);
            float height = comp.height * (currentScreenHeight / 1920f);
            comp.SetSize(width, height);
            GRoot.inst.AddChild(comp);
            comp.scale = Vector2.one;
        }
        else
        {
            // Non-root components keep their size and only copy the root's scale.
            comp.scale = GRoot.inst.scale;
        }
    }

    public static CustomTime GetTime(double seconds)
    {
        // The cast drops fractions, so 59.9 seconds becomes 59.
        return GetTime((int)seconds);
    }

    public static CustomTime GetTime(int seconds)
    {
        // E.g. 3725 seconds gives 1 hour, 2 minutes and 5 seconds.
        int hour = seconds / (3600);
        int minute = (seconds - hour * 3600) / (60);
        int second = (seconds - (hour * 3600) - (minute * 60));

        return new CustomTime(hour, minute, second);
    }

    public static CustomTime GetTime(DateTime hatchEndTime)
    {
        double time = hatchEndTime.Subtract(DateTime.Now).TotalSeconds;
        // Clamps end times in the past to zero, so the result is 0:0:0.
        time = time < 0 ? 0 : time;
        return GetTime(time);
    }

    /// <summary>
    /// 判断计时器是否已到计时终点
    /// </summary>
    /// <param name="hatchEndTime"></param>
    /// <returns></returns>
    public static bool IsTimeEnd(DateTime hatchEndTime)
    {
        // Exactly zero seconds left still counts as not ended.
        return hatchEndTime.Subtract(DateTime.Now).TotalSeconds < 0 ? true : false;
    }

    //用 GTextField.text 方法显示时间
    public static void ShowTime(GTextField textField, int hour, int minute, int second)
    {
        // From 60 hours upward, only the whole hour count is shown, followed by a suffix.
        if (hour < 60)
        {
            textField.text = hour.ToString("00") + ":" + minute.ToString("00") + ":" + second.ToString("00");
        }
        else
        {
            textField.text = hour + "小时";
        }
    }

    public static void ShowTime(GTextField textField, CustomTime customTime)
    {
        ShowTime(textField, customTime.hour, customTime.minute, customTime.second);
    }

    public static void AdjustList(GList gList, int itemWidth, int targetGap)
    {
        //向下取整 能添加进列表的数量
        int columnCount = 0;
        // Counts up while the width left over after columnCount item-plus-gap slots is still
        // positive; e.g. width 500, item 100, gap 20 stops at 5.
        for (; (gList.width - ((itemWidth + targetGap) * columnCount)) > 0; columnCount++);
        // Steps back to the last count that passed, 4 in that example.
        columnCount--;

        float totalGap = gList.width - (itemWidth * columnCount);
        gList.columnCount = columnCount;
        // The spare width is divided by the column count; in the example, (500 - 400) / 4 gives a
        // gap of 25.
        gList.columnGap = (int)(totalGap / columnCount);
    }
}
