using UnityEngine;

/// <summary>
/// Shown over a clicked base: the upgrade price of its level and the button that upgrades it.
/// </summary>
public class UpgradeMenu : MonoBehaviour
{
    public HudButton _HudButton;
    public TextMesh _PriceText;
    public ClickButton _UpgradeButton;

    public void BaseClicked(Base _base)
    {
        _HudButton.ButtonRoot = _base.gameObject;
        _PriceText.text = _base.GetUpgradeLevel().UpgradePrice.ToString();
        _UpgradeButton.TurnOnOff(_base.isUpgradeReady());
    }

    public void BaseUnselected(Base _base)
    {
        gameObject.SetActive(false);
    }

    public void PathActivated()
    {
        gameObject.SetActive(false);
    }
}
