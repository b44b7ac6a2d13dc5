/*
 * Plain data holders for a menu and its items: each item carries an ID, submenu link, position,
 * text key, shape type, unlock level, action, and optional tooltip text, font and popup flags.
 */
using System.Collections.Generic;

public class MenuItemInfo
{
    public string itemName = string.Empty;
    public int buttonUID = 0;
    public int submenuID = 0;
    public int positionX = 0;
    public int positionY = 0;
    public string textID = string.Empty; // Hotel, Beasts, Goals, Settings, Home
    public string type = string.Empty; // pentagon, omega
    public int unlockedLevel = 1;
    public string action = string.Empty;

    // properties if this is a tooltip
    public string tooltipTitleID = string.Empty;
    public string tooltipTextID = string.Empty;
    public string font = string.Empty;

    public bool hasResourcePopup = false;
    public bool hasTextPopup = false;
}

public class MenuInfo
{
    public int menuID = 0;
    public string script = string.Empty;
    /// <summary>
    /// Stays null until filled in, so a menu built with defaults has no item list at all, not an
    /// empty one.
    /// </summary>
    public List<MenuItemInfo> menuItems = null;
}
