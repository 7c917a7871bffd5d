/*
 * Formats bytes as uppercase two-digit hex after a lead string, space separated, with a line break
 * before every twentieth byte.
 */
using System.Text;

namespace SOLNOTEC.Support
{
    public static class SOLNOTECDump
    {
        //
        // DUMP STRING AS HEX SPACE SEPARATED
        //
        public static string Hex(string lead, string data)
        {
            // Each character contributes only its low byte.
            return Hex(lead,
                       SOLNOTECCopy.StringToBytes(data));
        }

        //
        // DUMP BYTE ARRAY AS SPACE SEPARATED HEX WITH A NEW LINE AFTER EVERY 20 BYTES
        //
        public static string Hex(string lead, byte[] data)
        {
            if (lead == null)
            {
                lead = string.Empty;
            }
            // Null or empty data returns just the lead; a null lead counts as empty.
            if (data == null || data.Length == 0)
            {
                return lead;
            }
            //
            int eeeLines = (data.Length + 20 - 1) / 20;
            var eeeDump = new StringBuilder(lead.Length + (data.Length * 3) + eeeLines * 2);
            eeeDump.Append(lead);
            for (int i = 0; i < data.Length; i++)
            {
                if (i > 0)
                {
                    // Example: 45 bytes print as lines of 20, 20 and 5.
                    if (i % 20 == 0)
                    {
                        eeeDump.Append("\r\n");
                    }
                    else
                    {
                        eeeDump.Append(' ');
                    }
                }
                eeeDump.Append(data[i].ToString("X2"));
            }
            return eeeDump.ToString();
        }
    }
}
