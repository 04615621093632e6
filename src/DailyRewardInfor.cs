/*
 * One day's reward in the daily list: its type and amount, editable in the Inspector.
 */
using System;

[Serializable]
public class DailyRewardInfor
{
    public DailyRewardType Type;
    public int Value;
}
