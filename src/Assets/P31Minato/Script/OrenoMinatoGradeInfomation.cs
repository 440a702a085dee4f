/*
 * Serializable pairing of a required point threshold with its display text.
 */
using UnityEngine;

[System.Serializable]
public class OrenoMinatoGradeInfomation
{
	public int requirePoint;
	public string text;	
}
