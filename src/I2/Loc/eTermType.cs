/*
 * The kinds of value a localization term holds, either text or one of several asset types.
 */
namespace I2.Loc
{
	using UnityEngine;
	using System;

	public enum eTermType
	{
		Text,
		Font,
		Texture,
		AudioClip,
		GameObject,
		UIAtlas,
		UIFont,
		Object
	}
}
