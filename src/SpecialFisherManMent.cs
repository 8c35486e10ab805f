/*
 * Holds a character index and type with a name and text line.
 */
using UnityEngine;

public class SpecialFisherManMent
{
	public int character_Index;
	public int character_Type;
	public string name = string.Empty;
	public string ment = string.Empty;
}
