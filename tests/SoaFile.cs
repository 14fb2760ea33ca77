/*
 * Builds .soa content in memory as a flat run of fields, each one a 2-byte id, a 4-byte length and
 * then the data, with numbers in the machine's byte order through BitConverter. The typed Field
 * overloads, the block markers and Marking all go through the one byte-level Field. Every method
 * returns the same builder so calls can chain, and End appends the closing field before ToArray or
 * Save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Tests
{
    /// <summary>
    /// Writes .soa files field by field, in the layout described at the top of SodStream.cs.
    /// </summary>
    public class SoaFile
    {
        private readonly List<byte> _bytes = new List<byte>();

        public SoaFile Field(ushort id, byte[] data)
        {
            _bytes.AddRange(BitConverter.GetBytes(id));
            // The length is written as a four-byte int and counts only the data bytes, not the id
            // or the length itself.
            _bytes.AddRange(BitConverter.GetBytes(data.Length));
            _bytes.AddRange(data);
            return this;
        }

        public SoaFile Field(ushort id, string text) => Field(id, Encoding.UTF8.GetBytes(text));
        public SoaFile Field(ushort id, uint number) => Field(id, BitConverter.GetBytes(number));
        public SoaFile BlockBegin(ushort id, ushort type) => Field(id, BitConverter.GetBytes(type));
        /// <summary>
        /// A block end and the file end are fields with ids 2 and 0 and no data.
        /// </summary>
        public SoaFile BlockEnd() => Field(2, new byte[0]);
        public SoaFile End() => Field(0, new byte[0]);

        /// <summary>
        /// Each coordinate becomes four bytes, so Points(20, 50) yields eight bytes and Points(40,
        /// 90, 160, 130) yields sixteen.
        /// </summary>
        public static byte[] Points(params int[] xy) =>
            xy.SelectMany(v => BitConverter.GetBytes(v)).ToArray();

        public static byte[] Font()
        {
            // This is a fixed 60-byte block with values at offsets 0, 16 and 28; every other byte
            // stays zero.
            byte[] font = new byte[60];
            BitConverter.GetBytes(-16).CopyTo(font, 0);
            BitConverter.GetBytes(400).CopyTo(font, 16);
            Encoding.ASCII.GetBytes("DejaVu Sans").CopyTo(font, 28);
            return font;
        }

        /// <summary>
        /// One marking block: the tool id, the shared fields, the tool's own fields and the end.
        /// </summary>
        public SoaFile Marking(string toolId, byte r, byte g, byte b, uint penWidth, Action<SoaFile> own)
        {
            BlockBegin(0x201, 0x200).Field(0x20B, toolId).Field(0x202, toolId + "-id").Field(0x206, "DATA")
                .Field(0x210, penWidth).Field(0x20F, new byte[] { r, g, b, 0 }).Field(0x211, Font());
            // The caller's own fields are written between the shared fields and the block end, so
            // they stay inside this marking's block.
            own(this);
            return BlockEnd();
        }

        public byte[] ToArray() => _bytes.ToArray();

        public string Save(string path)
        {
            File.WriteAllBytes(path, ToArray());
            return path;
        }
    }
}
