/*
 * Binds a Slider to the float setting named settingName in GameController.settingValues. OnEnable
 * loads the stored value into the slider and its optional label. ValueChanged writes the slider
 * value back and saves all settings on every call.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderUiElement : MonoBehaviour
{
    private Slider slider;
    public Text valueText;
    public string settingName = string.Empty;

    private void OnEnable()
    {
        slider = GetComponent<Slider>();
        slider.value = GameController.instance.settingValues[settingName].floatValue.Value;
        if (valueText != null)
        {
            valueText.text = slider.value + string.Empty;
        }
    }

    public void ValueChanged()
    {
        GameController.instance.settingValues[settingName].SetFloat(slider.value);
        GameController.instance.SaveSettings();
        if (valueText != null)
        {
            valueText.text = slider.value + string.Empty;
        }
    }
}
