/*
 * Drives a draggable knob between two end-marker textures. Its x position maps to a value from 0
 * to 1 that sets music or sound-effect volume in SoundManager. Start places the knob from the
 * stored volume. Update follows a press that began on the knob, clamps the pointer x between the
 * markers and writes the fraction to the volume every frame. Releasing calls UpdateVolume(true).
 */
using UnityEngine;

public class HorozontalSlider : MonoBehaviour
{
    public SliderType sliderType = SliderType.None;
    public bool touchActive = false;
    public GUITexture rightTexture;
    public GUITexture leftTexture;

    //The script calculate following two variables automatically, Please don't set it from editor.
    private Vector3 currentButtonPos;
    public float slidervalue;
    public bool isControlUserActive = true;
    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
       currentButtonPos = this.transform.position;
       // Uses the serialized slidervalue. For music and sfx sliders this is immediately replaced
       // below by the stored volume.
       currentButtonPos.x = leftTexture.transform.position.x + slidervalue* (rightTexture.transform.position.x - leftTexture.transform.position.x);
        this.transform.position = currentButtonPos;
        switch (sliderType)
        {
            case SliderType.music:
                slidervalue = SoundManager.instatnce.BGVolume;
                UpdateSliderValue(slidervalue);
                break;
            case SliderType.sfx:
                slidervalue = SoundManager.instatnce.FXVolume;
                UpdateSliderValue(slidervalue);
                break;
        }
    }


    // Update is called once per frame
    void Update()
    {
        // When false, the slider ignores all presses and drags.
        if(!isControlUserActive)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // A drag starts only when the press lands on this knob's own texture.
            if (guiTexture.HitTest(Input.mousePosition, Camera.main))
            {
                touchActive = true;

            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            touchActive = false;
            // Any release calls UpdateVolume(true), even if the press was not on this slider;
            // mid-drag calls pass false.
            SoundManager.instatnce.UpdateVolume(true);
        }


        if (touchActive)
        {
            if (Input.GetMouseButton(0))
            {
                if (currentButtonPos.x >= leftTexture.transform.position.x)
                {
                    if (currentButtonPos.x <= rightTexture.transform.position.x)
                    {
                        // The pointer is converted to a screen fraction. Example: markers at 0.2
                        // and 0.6 and a pointer at 40% of the width give x 0.4, so slidervalue is
                        // (0.4 - 0.2) / 0.4 = 0.5.
                        currentButtonPos.x = Input.mousePosition.x / Screen.width;
                        if (currentButtonPos.x >= rightTexture.transform.position.x)
                        {
                            currentButtonPos.x = rightTexture.transform.position.x;
                        }
                        if (currentButtonPos.x <= leftTexture.transform.position.x)
                        {
                            currentButtonPos.x = leftTexture.transform.position.x;
                        }
                        this.transform.position = currentButtonPos;
                        // Keeps the exit animation's end point on the dragged position; this
                        // requires a MenuItemExitAnim component on the knob.
                        this.transform.GetComponent<MenuItemExitAnim>()._EndPos = currentButtonPos;
                        slidervalue = (currentButtonPos.x  - leftTexture.transform.position.x) / (rightTexture.transform.position.x - leftTexture.transform.position.x);
                    }
                }
                // Runs every held frame, pushing the current slidervalue to SoundManager even when
                // the position block above was skipped.
                switch (sliderType)
                {
                    case SliderType.music:
                        SoundManager.instatnce.BGVolume = slidervalue;
                        SoundManager.instatnce.UpdateVolume(false);
                        break;
                    case SliderType.sfx:
                        SoundManager.instatnce.FXVolume = slidervalue;
                        SoundManager.instatnce.UpdateVolume(false);
                        break; 
                }
            }
        }
    }

    public void UpdateSliderValue(float v)
    {
        slidervalue = v;
        currentButtonPos = this.transform.position;
        // This reverses the drag formula. A value of 0.5 with markers at 0.2 and 0.6 places the
        // knob at 0.4.
        currentButtonPos.x = leftTexture.transform.position.x + slidervalue * (rightTexture.transform.position.x - leftTexture.transform.position.x);
        this.transform.position = currentButtonPos;

    }

    public enum SliderType
    {
        None,
        music,
        sfx

    }
}
