/// <summary>
/// Names four pause-menu entries, and the trailing Count equals their number, four.
/// </summary>
public enum PauseButtonItem
{
    Resume,
    Restart,
    World_Map,
    Main_Menu,

    Count
}
