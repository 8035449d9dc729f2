/*
 * Serializable pair of sprites for a button's selected and deselected looks.
 */
using System;
using UnityEngine;

[Serializable]
public class ButtonSpriteSet
{
	public Sprite Selected;
	public Sprite Deselected;
}
