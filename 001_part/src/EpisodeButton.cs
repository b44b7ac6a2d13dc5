using System.Collections.Generic;
using UnityEngine;

/// <summary> Default button hold other buttons </summary>
public interface EpisodeButton
{
    /// <summary> Get info about world </summary>
    EpisodesManager.GameContent gamecontent
    {
        // Write-only, so implementers receive game content but callers cannot read it back through
        // this interface.
        set;
    }

    /// <summary> Return avaliable child buttons </summary>
    List<Button> buttons { get; }

    /// <summary> Delegate to reload menu</summary>
    System.Action reloadDelegate
    {
        // Write-only; the button keeps the delegate and calls it when the menu must be rebuilt.
        set;
    }

    /// <summary> Initialize Toggle to back </summary>
    void Init();
}
