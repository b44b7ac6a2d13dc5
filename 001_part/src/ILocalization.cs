/*
 * Declares a lookup that turns a text id into a StringSizePair.
 */
using UnityEngine;

public interface ILocalization
{
    StringSizePair TranslateText(string id);
}
