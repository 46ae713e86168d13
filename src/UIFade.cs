/*
 * Pulses the alpha of the legacy GUITexture or GUIText on this object between a minimum and a
 * maximum, but only while the parent's GUIItemsManager reports Settled. Start finds that manager
 * and applies a starting tint chosen by colorType. An Init overload sets the speed, the alpha
 * range and the item kind, and enables the component. Update moves alpha toward targetAlpha and
 * flips the target at either bound. _speed starts at 0, so alpha does not move until Init has run.
 */
using UnityEngine;

public class UIFade : MonoBehaviour 
{
	public enum ColorType { None, Red, Blue, Manual };
	public enum Type { Internal, External };
    public enum ItemType { TextureType, TextType };

	/// <summary>
	/// Taken from the parent transform in Start and read every Update, so the parent must carry a
	/// GUIItemsManager.
	/// </summary>
	private GUIItemsManager manager;

	public Type type;
	public ColorType colorType;
    public ItemType _itemtype;
	public Color customColor;
	public float animSpeed;

	private float _speed = 0.0f;
	private float minAlpha = 0.0f;
	private float maxAlpha;
	private float targetAlpha;

    private void Start()
    {
        manager = transform.parent.GetComponent<GUIItemsManager>();

        switch (_itemtype)
        {
            case ItemType.TextureType:
                switch (colorType)
                {
                    case ColorType.None:

                        break;
                    case ColorType.Red:
                        guiTexture.color = Color.red;
                        break;
                    case ColorType.Blue:
                        guiTexture.color = Color.blue;
                        break;
                    case ColorType.Manual:
                        // For textures, Manual applies a fixed color built from components over
                        // 256; the text branch uses customColor instead.
                        guiTexture.color = new Color(255f / 256f, 90f / 256f, 0f / 256f, 1f);
                        break;
                }
                break;
            case ItemType.TextType:
                switch (colorType)
                {
                    case ColorType.None:

                        break;
                    case ColorType.Red:
                        guiText.color = Color.red;
                        break;
                    case ColorType.Blue:
                        guiText.color = Color.blue;
                        break;
                    case ColorType.Manual:
                        guiText.color = customColor;
                        break;
                }
                break;
        }
        switch(type)
        {
            case Type.External:
                break;
            case Type.Internal:
                break;
        }

    }

    private void Update()
    {
        // Outside Settled the alpha stays where it is.
        if (manager.State == eGUI_ITEMS_MANAGER_STATE.Settled)
        {
            switch (_itemtype)
            {
                case ItemType.TextureType:
                    // With Approximately, reaching either bound flips the target; e.g. range 0–1
                    // at speed 2 gives a half-second fade each way. The texture branch flips
                    // before moving, the text branch after.
                    if (Mathf.Approximately(guiTexture.color.a, minAlpha)) targetAlpha = maxAlpha;
                    else if (Mathf.Approximately(guiTexture.color.a, maxAlpha)) targetAlpha = minAlpha;


                    guiTexture.color = new Color(guiTexture.color.r, guiTexture.color.g, guiTexture.color.b, Mathf.MoveTowards(guiTexture.color.a, targetAlpha, _speed * Time.deltaTime));

                    break;
                case ItemType.TextType:

                    guiText.color = new Color(guiText.color.r, guiText.color.g, guiText.color.b, Mathf.MoveTowards(guiText.color.a, targetAlpha, _speed * Time.deltaTime));

                    if (Mathf.Approximately(guiText.color.a, minAlpha)) targetAlpha = maxAlpha;
                    else if (Mathf.Approximately(guiText.color.a, maxAlpha)) targetAlpha = minAlpha;

                    break;
            }
        }

        

    }

    /// <summary>
    /// Sets a custom alpha range and leaves colorType untouched.
    /// </summary>
    public void Init(float speed, float min, float max, ItemType itemType)
    {
        _speed = speed;
        minAlpha = min;
        maxAlpha = max;
        // Starting toward the maximum makes the first pass fade in.
        targetAlpha = maxAlpha;
        enabled = true;
        _itemtype = itemType;
    }

    /// <summary>
    /// Switches to Manual with the given color over the full 0–1 range.
    /// </summary>
    public void Init(float speed, ItemType itemType, Color _color)
    {
        _speed = speed;
        customColor = _color;
        colorType = ColorType.Manual;
        minAlpha = 0f;
        maxAlpha = 1f;
        targetAlpha = maxAlpha;
        enabled = true;
        _itemtype = itemType;
    }
    /// <summary>
    /// Full 0–1 range with the current colorType kept.
    /// </summary>
    public void Init(float speed, ItemType itemType)
    {
        _speed = speed;
        minAlpha = 0f;
        maxAlpha = 1f;
        targetAlpha = maxAlpha;
        enabled = true;
        _itemtype = itemType;
    }
}
