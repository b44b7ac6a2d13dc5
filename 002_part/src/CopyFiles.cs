/*
 * A component storing inspector pairs of a Unity object and a destination string. The nested class
 * is Serializable so that Unity can show and save each pair.
 */
using System;
using UnityEngine;

public class CopyFiles : MonoBehaviour
{
    [Serializable]
    public class CopyFile
    {
        public UnityEngine.Object From;
        public string To;
    }

    public CopyFile[] files;
}
