using UnityEngine;

/// <summary>
/// A pressable item drawn by the GUITexture on the same object; the screen shows the hover texture
/// while it is held and the normal one after.
/// </summary>
public class GUIItemButton : GUIItem
{
	public	Texture2D	_texNormalState;
	public	Texture2D	_texHoverState;
	public	Texture2D	_texSelectedState;
	public	Texture2D	_texLockedState;
	public	Texture2D	_texDisabledState;
}
