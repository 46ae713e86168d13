using UnityEngine;

/// <summary>
/// An element of a screen; the GUIItemsManager above it finds it among its children.
/// </summary>
public class GUIItem : MonoBehaviour
{
}
