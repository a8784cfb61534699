/*
 * Holds one message: its time, message id and SFS payload.
 */
using Sfs2X.Entities.Data;

namespace GarsaTro
{
    public class GarsaTroPackage
    {
        public int time;
        public string messageId;
        public ISFSObject message;
    }
}
