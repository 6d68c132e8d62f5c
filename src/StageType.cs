/*
 * Lists the two stages, Development and Production, with Development as the default value.
 */
using UnityEngine;

public enum StageType
{
    Development,
    Production
}
