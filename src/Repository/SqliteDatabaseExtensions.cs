using System;
using System.Text;

namespace Belbeza.Repository
{
    public class SqliteDatabaseExtensions
    {
        //Convert an array of bytes to hex string without spaces or hyphens
        public static string FromGuidToString(Guid Id)
        {
            // ToByteArray stores the first three GUID groups little-endian. The output is
            // therefore 32 lowercase hex digits, not the dashed text with the dashes removed.
            return ByteArrayToString(Id.ToByteArray());
        }

        //Convert an array of bytes to hex string without spaces or hyphens
        public static string FromGuidToString(string Id)
        {
            // Throws if Id is null or not a GUID string.
            Guid myGuid = new Guid(Id);
            return ByteArrayToString(myGuid.ToByteArray());
        }

        private static string ByteArrayToString(byte[] ba)
        {
            StringBuilder b = new StringBuilder(ba.Length * 2);
            foreach (byte b1 in ba)
            {
                // Two lowercase hex digits per byte, e.g. 10 gives "0a".
                b.AppendFormat("{0:x2}", b1);
            }
            return b.ToString();
        }
    }
}
