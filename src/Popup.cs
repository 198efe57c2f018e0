/*
 * Sets up a dialog either as two side buttons or as a single center button, switching which button
 * objects are active and filling their labels and the content text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Popup : MonoBehaviour {

    public Text ContentText;
    public Text RightText;
    public Text LeftText;
    public Text CenterText;
    public RectTransform RightButton;
    public RectTransform LeftButton;
    public RectTransform CenterButton;


    /// <summary>
    /// Hides the center button so only the right and left pair shows.
    /// </summary>
    public void TwoButtonSetting(string rightString, string leftString, string contentString)
    {
        RightButton.gameObject.SetActive(true);
        LeftButton.gameObject.SetActive(true);
        CenterButton.gameObject.SetActive(false);


        RightText.text = rightString;
        LeftText.text = leftString;
        ContentText.text = contentString;
    }

    /// <summary>
    /// Hides both side buttons so only the center button shows.
    /// </summary>
    public void OneButtonSetting(string centerString, string contentString)
    {
        RightButton.gameObject.SetActive(false);
        LeftButton.gameObject.SetActive(false);
        CenterButton.gameObject.SetActive(true);

        CenterText.text = centerString;
        ContentText.text = contentString;

    }

}
