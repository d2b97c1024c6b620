/*
 * Fills the text fields of one info panel and makes it visible. The two loadUnitInfo overloads
 * differ only in how many fields they fill, and closeUnitInfo hides the panel again.
 */
using UnityEngine;
using UnityEngine.UI;

// The tooltip panel of a button: name, hotkey, price, type, description and what is missing
public class UnitInfoManager : MonoBehaviour
{
  public GameObject unitInfoPanel;
  public Text nameText;
  public Text hotkeyText;
  public Text priceText;
  public Text typeText;
  public Text descriptionText;
  public Text warningText;

  public void loadUnitInfo(string name, string hotkey, int price, string type, string description, string warning)
  {
    nameText.text = name;
    hotkeyText.text = hotkey;
    priceText.text = price.ToString();
    typeText.text = type;
    descriptionText.text = description;
    warningText.text = warning;
    unitInfoPanel.SetActive(true);
  }

  /// <summary>
  /// The title-only form blanks hotkey, price, type and warning, so no text from an earlier full
  /// call stays on the panel.
  /// </summary>
  public void loadUnitInfo(string title, string description)
  {
    nameText.text = title;
    hotkeyText.text = string.Empty;
    priceText.text = string.Empty;
    typeText.text = string.Empty;
    descriptionText.text = description;
    warningText.text = string.Empty;
    unitInfoPanel.SetActive(true);
  }

  public void closeUnitInfo()
  {
    unitInfoPanel.SetActive(false);
  }
}
