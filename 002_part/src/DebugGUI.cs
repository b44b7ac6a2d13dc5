/*
 * Hosts one persistent MonoBehaviour that stacks registered debug panels at the bottom of the
 * screen and switches between a menu view and an in-game view. Each element is wrapped in a
 * Decorator whose Update and visibility flags persist per type in PlayerPrefs. Elements are kept
 * in a SortedList keyed by Order, so they draw in ascending Order. Update calls UpdateGUI on
 * elements with Update on, and OnGUI draws the menu button, per-element toggles in the menu, and
 * each enabled element. Every public entry point does nothing outside debug builds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tool for displaying debug values directly on screen, clutter free.
/// </summary>
public class DebugGUI : UnityEngine.MonoBehaviour
{
    public interface Element
    {
        // sorts them in acendending order (top to bottom, left to right)
        int Order();
        // called for building the GUI
        void DisplayGUI(bool inMenu);
        // called when GUI need update
        void UpdateGUI(bool inMenu);
    }

    /// <summary>
    /// Flipped by the 'TT button and handed to every element, so each can draw its menu or in-game
    /// form.
    /// </summary>
    private bool inMenu;

    public static void Create()
    {
        if(!Debug.isDebugBuild)
        {
            return;
        }

        if (_instance == null)
        {
            // Adding the DebugGUI component runs Awake at once, and Awake sets _instance, so Add
            // can use it on the very next line.
            new GameObject(typeof(DebugGUI).ToString(), typeof(DebugGUI));
        }
    }
    
    private static DebugGUI _instance = null;

    public static void Add(Element element, bool update = false, bool showInMenu = false, bool showInGame = false)
    {
        if(!Debug.isDebugBuild)
        {
            return;
        }

        Create();
        // Keyed by Order, so adding a second element with an Order already present makes
        // SortedList.Add throw.
        _instance.elements.Add(element.Order(), new Decorator(element, update, showInMenu, showInGame));
    }
    
    public static void Remove(Element element)
    {
        if(!Debug.isDebugBuild)
        {
            return;
        }

        Create();
        // Removes by Order alone, so any element holding that Order is dropped, whichever object
        // is passed in.
        _instance.elements.Remove(element.Order());
    }
    
    #region internal

    /// <summary>
    /// Values saved in PlayerPrefs override the defaults passed to the constructor, so a user's
    /// menu choice survives restarts.
    /// </summary>
    private class Decorator : Element
    {
        public Decorator(Element element, bool update, bool showInMenu, bool showInGame)
        {
            this.element = element;
            this.showInMenu = PlayerPrefs.GetInt(Key("Menu"), showInMenu ? 1 : 0) == 1;
            this.showInGame = PlayerPrefs.GetInt(Key("Game"), showInGame ? 1 : 0) == 1;
            this.update = PlayerPrefs.GetInt(Key("Update"), update ? 1 : 0) == 1;
        }

        public bool ShowInMenu
        {
            get
            {
                return showInMenu;
            }
            set
            {
                // Writes PlayerPrefs only on a real change, because OnGUI assigns this property on
                // every GUI event.
                if(value != showInMenu)
                {
                    PlayerPrefs.SetInt(Key("Menu"), value ? 1 : 0);
                    PlayerPrefs.Save();
                }

                showInMenu = value;
            }
        }

        public bool ShowInGame
        {
            get
            {
                return showInGame;
            }
            set
            {
                if(value != showInGame)
                {
                    PlayerPrefs.SetInt(Key("Game"), value ? 1 : 0);
                    PlayerPrefs.Save();
                }

                showInGame = value;
            }
        }

        public bool Update
        {
            get
            {
                return update;
            }
            set
            {
                if(value != update)
                {
                    PlayerPrefs.SetInt(Key("Update"), value ? 1 : 0);
                    PlayerPrefs.Save();
                }

                update = value;
            }
        }

        public string Name
        {
            get
            {
                return element.GetType().ToString();
            }
        }

        public int Order()
        {
            return element.Order();
        }
        public void DisplayGUI(bool inMenu)
        {
            element.DisplayGUI(inMenu);
        }
        public void UpdateGUI(bool inMenu)
        {
            element.UpdateGUI(inMenu);
        }

        private string Key(string subKey)
        {
            // Keys depend on the wrapped element's type name, e.g. "DebugGUI.FPSGUI.Menu", so two
            // elements of the same type share stored flags.
            return "DebugGUI." + element.GetType().ToString() + "." + subKey;    
        }

        private Element element;
        private bool update;
        private bool showInMenu;
        private bool showInGame;
    }

    private SortedList<int, Decorator> elements = new SortedList<int, Decorator>();

    private void Awake()
    {
        DontDestroyOnLoad(this);
        // Must be set before the Add calls below, because Add calls Create, which would otherwise
        // build a second DebugGUI.
        _instance = this;

        // add default elements
        Add(new FPSGUI(), true, true, true);
        // An element added with only update set starts hidden in both views until enabled from the
        // menu.
        Add(new LoggerGUI(), true);
        Add(new MemoryGUI(), true);
		Add(new CrashNotifierGUI(), true, true, true);
        Add(new TextureGUI());
        Add(new CrashUploaderGUI(typeof(DebugGUI).Assembly.GetName().Version.ToString()), true);
    }
    
    private void Update()
    {
        foreach(Decorator element in elements.Values)
        {
            if(element.Update)
            {
                element.UpdateGUI(inMenu);
            }
        }
    }

    /// <summary>
    /// Custom OnGUI method.
    /// </summary>
    private void OnGUI()
    {       
        // Panels are partly transparent in game and opaque in the menu.
        GUI.backgroundColor = new Color(1, 1, 1, inMenu ? 1.0f : 0.7f);
        GUI.color = new Color(1, 1, 1, inMenu ? 1.0f : 0.7f);
        GUI.skin.box.alignment = TextAnchor.UpperLeft;
        GUI.depth = int.MinValue;

        // In this first pass, flexible space above and to the left pushes the menu button into the
        // bottom-right corner; debug builds leave 25 pixels below it.
        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();

		if(GUILayout.Button("'TT"))
        {
            inMenu = !inMenu;
        }
    
        GUILayout.EndHorizontal();
        if(Debug.isDebugBuild)
        {
            GUILayout.Space(25);
        }
        
        GUILayout.EndVertical();
        GUILayout.EndArea();

        // build gui elements
        GUI.depth = -1000;
        
        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();
        
        // The leading flexible space pushes rows to the bottom and rows follow ascending Order, so
        // a higher Order sits lower on screen.
        foreach(Decorator element in elements.Values)
        {            
            GUILayout.BeginHorizontal();
            if(inMenu)
            {
                element.Update = GUILayout.Toggle(element.Update, new GUIContent(string.Empty, "Update"));
                element.ShowInMenu = GUILayout.Toggle(element.ShowInMenu, new GUIContent(string.Empty, "Show in menu"));
                element.ShowInGame = GUILayout.Toggle(element.ShowInGame, new GUIContent(string.Empty, "Show in game"));
                GUILayout.Box(element.Name);
            }

            // DisplayGUI runs only if Update is on and the flag for the current view is set; an
            // exception from one element is logged so the remaining rows still draw.
            if(element.Update)
            {
                if(inMenu && element.ShowInMenu ||
                    !inMenu && element.ShowInGame)
                {
                    try
                    {
                        element.DisplayGUI(inMenu);
                    }
                    catch(Exception e)
                    {
                        Debug.LogError(e);
                    }
                }
            }

            try
            {
                GUILayout.FlexibleSpace();
            }
            catch
            {
            }
            GUILayout.EndHorizontal();
        }
        
        GUILayout.EndVertical();
        GUILayout.EndArea();
        
        // tootip (yes it's not a real tooltip but for DebugGUI this is more than enough).       
        if(GUI.tooltip.Length > 0)
        {
            // GUI.tooltip holds the text of the toggle under the mouse; y is flipped because
            // Input.mousePosition counts from the bottom and GUI from the top.
            GUI.backgroundColor = new Color(1, 1, 1, 1.0f);
            GUI.color = new Color(1, 1, 1, 1.0f);
            GUI.Box(new Rect(Input.mousePosition.x + 15, Screen.height - Input.mousePosition.y, 100, 20), GUI.tooltip);
        }
    }
    
    #endregion
}
