/*
 * Serializable data holder pairing an integer Time with an integer Reward.
 */
using UnityEngine;
using System;

[Serializable]
public class AdsShow
{
    public int Time;
    public int Reward;
}
