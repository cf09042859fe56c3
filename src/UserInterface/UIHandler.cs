using System.Collections.Generic;
using CodeBase.UserInterface;
using UnityEngine;

/// <summary>
/// Knows every panel below it by its panel type. Showing a panel alone hides all the others and
/// tells the listeners of EventShowUIPanelAlone; hiding that panel again gives the game panel and
/// the joystick back.
/// </summary>
public class UIHandler : MonoBehaviour
{
    public static UIHandler Instance { get; private set; }

    private readonly Dictionary<UIPanelType, IInterfacePanel> panels = new Dictionary<UIPanelType, IInterfacePanel>();
    private UIPanelType panelShownAlone;

    private void Awake()
    {
        Instance = this;

        foreach (var panel in GetComponentsInChildren<IInterfacePanel>(true))
        {
            panels[panel.UIPanelType] = panel;
            panel.Init();
        }
    }

    public void ShowPanel(UIPanelType _uiPanelType)
    {
        if (panels.TryGetValue(_uiPanelType, out var panel))
            panel.Show();
    }

    public void ShowPanelAlone(UIPanelType _uiPanelType)
    {
        foreach (var panel in panels.Values)
        {
            if (panel.UIPanelType != _uiPanelType)
                panel.Hide();
        }

        ShowPanel(_uiPanelType);
        panelShownAlone = _uiPanelType;
        EventBus.RaiseEvent<EventBus.EventShowUIPanelAlone>(_callBack => _callBack(_uiPanelType));
    }

    public void HidePanel(UIPanelType _uiPanelType)
    {
        if (panels.TryGetValue(_uiPanelType, out var panel))
            panel.Hide();

        if (_uiPanelType != panelShownAlone)
            return;

        panelShownAlone = UIPanelType.None;
        ShowPanel(UIPanelType.Game);
        EventBus.RaiseEvent<EventBus.EventSwitchJoystick>(_callBack => _callBack(true));
    }
}
