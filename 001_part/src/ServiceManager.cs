/*
 * Forwards Unity's per-frame update and level-load callbacks to a fixed list of managers, and
 * initializes the resource GUI and objectives once configuration is loaded.
 */
using UnityEngine;

public class ServiceManager : MonoBehaviour {
    /// <summary>
    /// These methods touch no instance state, but Unity only delivers messages such as Update to
    /// instance methods, so the static suggestion is suppressed.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
    public void Update() {
        ScenarioManager.Update();
        BuildingManager.Instance().Update();
        CharacterManager.Instance().Update();
        ObjectiveManager.Update();
        ZManager.Update();
        RayCasterManager.Instance().Update();
        EclipseHandler.Instance().Update();
    }
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
    public void OnLevelWasLoaded(int level) {
        ScenarioManager.OnLevelWasLoaded(level);
        RouteEngine.OnLevelWasLoaded(level);
        CharacterManager.OnLevelWasLoaded(level);
        ObjectiveManager.OnLevelWasLoaded(level);
        BuildingManager.OnLevelWasLoaded(level);
        ZManager.OnLevelWasLoaded(level);
        SpriteSet.OnLevelWasLoaded(level);
        RayCasterManager.OnLevelWasLoaded(level);
        AudioManager.OnLevelWasLoaded(level);
        EclipseHandler.OnLevelWasLoaded(level);
        PauseManager.OnLevelWasLoaded(level);
        // Runs after every manager above has handled the new level.
        ScenarioManager.ActivateScenario();
    }
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
    public void OnConfigLoaded() {
        // Looks up the scene object by name on each call.
        ResourceGUI r = GameObject.Find("ResourceGUI").GetComponent<ResourceGUI>();
        r.Init();

        ObjectiveManager.Init();
    }
}
