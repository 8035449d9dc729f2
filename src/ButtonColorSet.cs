/*
 * Serializable pair of colours for a button's selected and normal looks.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonColorSet
{
	public Color selectedColor;
	public Color normalColor;
}
