// Part of the engine stand-in: engine enums (the values the scripts use, numbered as in the engine).

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

    public enum SystemLanguage
    {
        Danish = 6, Dutch = 7, English = 10, French = 14, German = 15, Italian = 21, Japanese = 22,
        Portuguese = 28, Spanish = 34, Swedish = 35,
    }

    public enum KeyCode { UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
