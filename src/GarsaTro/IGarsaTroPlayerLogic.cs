/*
 * An abstract Unity component whose Init receives its owning player, through which it can reach
 * that player's info and network.
 */
using UnityEngine;

namespace GarsaTro
{
    public abstract class IGarsaTroPlayerLogic : MonoBehaviour
    {
        public abstract void Init(IGarsaTroPlayer smithPlayer);
    }
}
