/*
 * Plain data holder pairing an id with a float check time and an integer cooldown.
 */
using UnityEngine;
using System.Security.Cryptography;

class UpdateRemind
{
    public int id;
    public float checkTime;
    public int cdTime;
}
