using UnityEngine;

/// <summary>
/// A text item, shown by the GUIText on the same object.
/// </summary>
public class GUIItemText : GUIItem
{
}
