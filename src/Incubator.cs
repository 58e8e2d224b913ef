/*
 * Serializable list of incubator tanks, each with an unlock flag and state.
 */
using System;
using UnityEngine;

[Serializable]
public class Incubator
{
    [Serializable]
    public struct IncubatorTank
    {
        public bool unlocked;
        public IncubatorTankState state;
    }

    public IncubatorTank[] tanks;
}
