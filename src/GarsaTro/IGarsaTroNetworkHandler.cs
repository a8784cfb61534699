/*
 * Declares an empty abstract base, so subclasses inherit no members from it.
 */
using UnityEngine;

namespace GarsaTro
{
    public abstract class IGarsaTroNetworkHandler
    {

    }
}
