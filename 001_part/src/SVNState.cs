/*
 * A level-designer state that draws a GUI panel for taking or releasing an SVN lock on the level
 * being edited. While the level is unlocked, the panel offers Lock & Edit and Read-Only, and Steal
 * Lock appears only after a lock attempt has failed. Once the level is locked for editing, the
 * panel offers Unlock & Commit or a two-click Unlock & Revert. Each action stores a result message
 * and a success flag, which every later frame draws as a styled box. The skin is loaded in
 * EnterState.
 */
using System;
using UnityEngine;

public class SVNState : LevelDesigner.ILevelDesignerState
{
    private bool stealLockOption = false;
    private GUISkin skin;
    private bool mSuccess;
    /// <summary>
    /// Counts clicks on Unlock &amp; Revert: 0 means the next click only asks for confirmation, and
    /// any other value performs the revert. The lock, steal, read-only and commit actions reset it
    /// to 0, so a pending confirmation is dropped.
    /// </summary>
    private int nbRevert = 0;
    private String mMessage = String.Empty;
    private String mComment = String.Empty;

    public SVNState()
    {
    }

    public void Update(LevelDesigner ld)
    {
    }

    public void DrawGUI(LevelDesigner ld)
    {
        GUI.skin = skin;

        // The panel sits 20 pixels right of and 140 pixels below the docking point, and is 300 by
        // 550 pixels.
        GUILayout.BeginArea(new Rect(ld.DockingPoint.x + 20, ld.DockingPoint.y + 140, 300, 550));

        if (!ld.mLocked)
        {
            if (GUILayout.Button("Lock & Edit", GUILayout.Height(50)))
            {
                String message = String.Empty;
                mSuccess = SVNUtils.LockLevel(ld.mParams.mLevelToLoad, false, ref message);
                if (mSuccess)
                {
                    ld.mLocked = true;
                }
                else
                {
                    // After a failed lock, Steal Lock shows from the next frame on, and it stays
                    // offered until an unlock succeeds.
                    stealLockOption = true;
                }
                mMessage = message;
                nbRevert = 0;
            }

            if (stealLockOption && GUILayout.Button("Steal Lock", GUILayout.Height(50)))
            {
                String message = String.Empty;
                mSuccess = SVNUtils.LockLevel(ld.mParams.mLevelToLoad, true, ref message);
                if (mSuccess)
                {
                    ld.mLocked = true;
                }
                mMessage = message;
                nbRevert = 0;
            }

            if (GUILayout.Button("Read-Only", GUILayout.Height(50)))
            {
                ld.readOnly = true;
                // Setting mLocked moves the panel out of the unlocked branch, and readOnly then
                // skips the edit branch, so only the message box remains.
                ld.mLocked = true;
                nbRevert = 0;
            }
        }
        else if (!ld.readOnly)
        {
            GUILayout.Label("SVN Commit Comment :");
            mComment = GUILayout.TextArea(mComment, GUILayout.Width(300), GUILayout.Height(100));
            if (GUILayout.Button("Unlock & Commit", GUILayout.Height(50)))
            {
                String message = String.Empty;
                mSuccess = SVNUtils.UnlockLevel(ld.mParams.mLevelToLoad, ref message);
                if (mSuccess)
                {
                    ld.mLocked = false;
                    stealLockOption = false;
                }
                String messageCom = String.Empty;
                // The commit runs whether or not the unlock succeeded, and mSuccess reflects only
                // the unlock result.
                SVNUtils.CommitLevel(ld.mParams.mLevelToLoad, ref messageCom, mComment);
                mMessage = message + " and " + messageCom;
                nbRevert = 0;
            }

            if (GUILayout.Button("Unlock & Revert", GUILayout.Height(50)))
            {
                if (nbRevert == 0)
                {
                    mSuccess = false;
                    nbRevert++;
                    mMessage = "Are you sure you want to revert and lose ALL YOUR CHANGES?, If so, Click Unlock & Revert Again";
                }
                else
                {
                    String message = String.Empty;
                    mSuccess = SVNUtils.UnlockLevel(ld.mParams.mLevelToLoad, ref message);
                    if (mSuccess)
                    {
                        ld.mLocked = false;
                        stealLockOption = false;
                    }
                    String revertMessage = String.Empty;
                    SVNUtils.RevertLevel(ld.mParams.mLevelToLoad, ref revertMessage);
                    mMessage = message + " and " + revertMessage;
                    // The state returns to the menu whatever the unlock and revert results were.
                    ld.BackToMenu();
                }
            }
        }

        // The message stays on screen across frames until an action replaces it. "Success" and
        // "Error" are style names looked up in the current skin.
        if (mMessage != String.Empty)
        {
            if (mSuccess)
            {
                GUILayout.Box(mMessage, "Success", GUILayout.Width(300), GUILayout.Height(100));
            }
            else
            {
                GUILayout.Box(mMessage, "Error", GUILayout.Width(300), GUILayout.Height(100));
            }
        }

        GUILayout.EndArea();
    }

    public void EnterState(LevelDesigner ld)
    {
        skin = AssetLoader.Load<GUISkin>("BoxMsgSkin");
    }

    public void LeaveState(LevelDesigner ld)
    {
    }
}
