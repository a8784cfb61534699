/*
 * Sends messages to Unity's Debug output at three levels: log, warning and error. Each level has a
 * plain overload and one taking a context object. Unity uses that object to highlight its source
 * when the console entry is selected.
 */
using System;
using UnityEngine;

namespace GarsaTro
{
    /// <summary>
    /// Wrappers over Debug that log only while DebugController.Inst.garsatroDebug is true. The
    /// caller still builds the message object when logging is off.
    /// </summary>
    public class GarsaTroLog
    {
        public static void Log(object message)
        {
            // The flag is read on every call, so switching garsatroDebug at runtime affects the
            // very next message.
            if(DebugController.Inst.garsatroDebug)
            {
                Debug.Log(message);
            }
        }

        /// <summary>
        /// The context overloads follow the same gate and only add the object Unity links to the
        /// console entry.
        /// </summary>
        public static void Log(object message, UnityEngine.Object context)
        {
            if (DebugController.Inst.garsatroDebug)
            {
                Debug.Log(message, context);
            }
        }

        public static void LogWarning(object message)
        {
            if (DebugController.Inst.garsatroDebug)
            {
                Debug.LogWarning(message);
            }
        }

        public static void LogWarning(object message, UnityEngine.Object context)
        {
            if (DebugController.Inst.garsatroDebug)
            {
                Debug.LogWarning(message, context);
            }
        }

        public static void LogError(object message)
        {
            if (DebugController.Inst.garsatroDebug)
            {
                Debug.LogError(message);
            }
        }

        public static void LogError(object message, UnityEngine.Object context)
        {
            if (DebugController.Inst.garsatroDebug)
            {
                Debug.LogError(message, context);
            }
        }
    }
}
