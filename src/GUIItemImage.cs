using UnityEngine;

/// <summary>
/// An image item, shown by the GUITexture on the same object.
/// </summary>
public class GUIItemImage : GUIItem
{
}
