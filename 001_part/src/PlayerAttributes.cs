/*
 * Defines two uint masks: Alien covers the high sixteen bits, Predator the low sixteen.
 */
using UnityEngine;

public enum PlayerAttributes : uint
{
    Alien       = 0xFFFF0000,
    Predator    = 0x0000FFFF
}
