/*
 * Checks that UIUtility.GetTime splits a count of seconds into hours, minutes and seconds, and
 * gives zero for an end already past.
 */
using System;
using Xunit;

public class UIUtilityTests
{
    [Fact]
    public void GetTime_splits_seconds_and_clamps_a_past_end_to_zero()
    {
        // 3725 seconds is 3600 + 120 + 5: one hour, two minutes, five seconds.
        CustomTime time = UIUtility.GetTime(3725);
        Assert.Equal(new[] { 1, 2, 5 }, new[] { time.hour, time.minute, time.second });

        CustomTime past = UIUtility.GetTime(DateTime.Now.AddSeconds(-30));
        Assert.Equal(new[] { 0, 0, 0 }, new[] { past.hour, past.minute, past.second });
    }
}
