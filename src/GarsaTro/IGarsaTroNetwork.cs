/*
 * Declares the network contract a player drives: set-up, connect, register, login, per-tick work,
 * messaging and teardown. Every operation returns a bool, so callers learn only success or
 * failure, not the cause.
 */
using UnityEngine;

namespace GarsaTro
{
    public abstract class IGarsaTroNetwork
    {
        public abstract bool Init(IGarsaTroPlayer player, bool debug);
        public abstract bool Dispose();
        public abstract bool CanSend();
        public abstract bool Connect(string ip, int port);
        public abstract bool Login(string name, string password, object data);
        public abstract bool Register(string name, string password, object data);
        public abstract bool Tick();
        public abstract bool SendMessage(string messageId, object data);
        public abstract bool ReceiveMessage(string messageId, object data);
        /// <summary>
        /// Reports one of the four NetworkState values, alongside CurrentIP and CurrentPort.
        /// </summary>
        public abstract GarsaTroConst.NetworkState GetState();
        public abstract string CurrentIP();
        public abstract int CurrentPort();
    }
}
