/*
 * Declares an empty, non-abstract class that can be instantiated though it has no members.
 */
using UnityEngine;

namespace GarsaTro
{
    public class IGarsaTroPlayerInfo
    {

    }
}
