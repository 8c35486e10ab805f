/*
 * Plain data holder for one sea monster: numeric stats plus text fields that start as empty
 * strings, not null.
 */
using System.Timers;
using UnityEngine;

public class SeaMonsterData
{
    public int level;

    public float ratio;

    public int hp;

    public int gold;

    public int reward;

    public int time;

    public string name = string.Empty;

    public string timeString = string.Empty;

    public string intro = string.Empty;

    public string ment = string.Empty;
}
