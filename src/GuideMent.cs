/*
 * Plain data holder pairing an index number with a line of text.
 */
using UnityEngine;

public class GuideMent
{
    public int index;
    public string ment = string.Empty;
}
