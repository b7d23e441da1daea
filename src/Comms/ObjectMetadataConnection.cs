using System.IO;

namespace Comms
{
    partial class ObjectMetadata
    {
        /// <summary>
        /// Takes in the objects the clock reported through RefreshMetadata (objects_list form), so
        /// tags, types and access follow the connected clock. Nothing changes if it sent none.
        /// </summary>
        internal void UpdateFromConnection(ClockConnection conn)
        {
            if (conn.MetadataText != null)
            {
                ParseInfo(new MemoryStream(conn.MetadataText));
            }
        }
    }
}
