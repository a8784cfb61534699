/*
 * An abstract Unity component that links a player to its info, its logic component and its
 * network, each through an accessor that subclasses implement.
 */
using UnityEngine;

namespace GarsaTro
{
    public abstract class IGarsaTroPlayer : MonoBehaviour {

        public abstract void Init();

        public abstract GarsaTroWalnutPlayerInfo PlayerInfo();

        public abstract IGarsaTroPlayerLogic PlayerLogic();

        public abstract IGarsaTroNetwork Network();
    }
}
