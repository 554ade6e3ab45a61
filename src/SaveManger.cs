/*
 * Plain save records: GameSave defaults both experience thresholds to 500, and DailyTime keeps a
 * date to the hour.
 */
using UnityEngine;

public class GameSave
{
    public int Highest_Score;
    public int Exp;
    public int Prepare_Have;
    public int Gotten_How;
    public int ExpFull = 500;
    public int ExpFull_Min = 500;
}

public class DailyTime
{
    public int Year, Month, Day, Hour;
}
