// Field stream of the .soa marking files.
//
// Byte layout (all numbers little-endian):
//   a stream is a run of fields, each: ushort id | uint length | length bytes of data
//   id 0      ends the stream (length 0)
//   id 1, 0x101, 0x201
//             open a block; the data is the ushort block type (0x200 for a marking)
//   id 2      ends the innermost open block (length 0)
//   any other id is a field of the enclosing block; 0x7Exx are a tool's own fields
// Numbers are stored as 4 bytes, strings as UTF-8 bytes with no terminator, binary data as is.
// Fields appended to a stream are read back from its start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace SodStream
{
    public class SodStream
    {
        private const ushort SOD_ENDOFSTREAM = 0;
        private const ushort SOD_BLOCKEND = 2;
        private const int HEADER_SIZE = 6;

        private List<byte> _bytes = new List<byte>();
        private int _pos;
        private int _fieldStart;
        private int _dataStart;
        private int _dataLength;
        private byte[] _field = new byte[0];

        /// <summary>
        /// Loads the whole file and reads from its start. Returns 0 on success.
        /// </summary>
        public int ReadFromFile(string file)
        {
            try
            {
                _bytes = new List<byte>(File.ReadAllBytes(file));
                _pos = 0;
                return 0;
            }
            catch (Exception)
            {
                return 1;
            }
        }

        /// <summary>
        /// Reads the next field's id and steps past the field. Returns 0 on success, 1 when the
        /// stream holds no whole field there.
        /// </summary>
        public int GoToNextField(ref ushort id)
        {
            if (_pos + HEADER_SIZE > _bytes.Count)
                return 1;
            int length = BitConverter.ToInt32(Read(_pos + 2, 4), 0);
            if (length < 0 || _pos + HEADER_SIZE + length > _bytes.Count)
                return 1;
            id = BitConverter.ToUInt16(Read(_pos, 2), 0);
            _fieldStart = _pos;
            _dataStart = _pos + HEADER_SIZE;
            _dataLength = length;
            _pos = _dataStart + length;
            return 0;
        }

        /// <summary>
        /// Steps back before the field last reached, so the next GoToNextField finds it again.
        /// </summary>
        public void UngetFieldId()
        {
            _pos = _fieldStart;
        }

        public int LoadFieldData()
        {
            _field = Read(_dataStart, _dataLength);
            return 0;
        }

        public bool GetBlockType(ref ushort blockType)
        {
            if (_field.Length < 2)
                return false;
            blockType = BitConverter.ToUInt16(_field, 0);
            return true;
        }

        /// <summary>
        /// Skips the fields of the block just opened, nested blocks included, up to its end.
        /// Returns 0 on success, 1 when the stream ends first.
        /// </summary>
        public int SkipBlock()
        {
            int depth = 1;
            ushort id = 0;
            while (depth > 0)
            {
                if (GoToNextField(ref id) != 0 || id == SOD_ENDOFSTREAM)
                    return 1;
                if (IsBlockBegin(id))
                    depth++;
                else if (id == SOD_BLOCKEND)
                    depth--;
            }
            return 0;
        }

        public bool GetStringNew(ref string value)
        {
            value = Encoding.UTF8.GetString(_field).TrimEnd('\0');
            return true;
        }

        public bool GetBinary(ref byte[] value)
        {
            value = (byte[])_field.Clone();
            return true;
        }

        public bool GetNumber(ref uint value)
        {
            if (_field.Length == 0 || _field.Length > 4)
                return false;
            byte[] number = new byte[4];
            Array.Copy(_field, number, _field.Length);
            value = BitConverter.ToUInt32(number, 0);
            return true;
        }

        public void Close()
        {
            _bytes = new List<byte>();
            _field = new byte[0];
            _pos = 0;
        }

        public void AppendString(ushort id, string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? "");
            AppendBinary(id, (uint)bytes.Length, bytes);
        }

        public void AppendNumber(ushort id, uint value)
        {
            AppendBinary(id, 4, BitConverter.GetBytes(value));
        }

        /// <summary>
        /// Appends a field holding the first length bytes of data.
        /// </summary>
        public void AppendBinary(ushort id, uint length, byte[] data)
        {
            _bytes.AddRange(BitConverter.GetBytes(id));
            _bytes.AddRange(BitConverter.GetBytes(length));
            for (int i = 0; i < length; i++)
                _bytes.Add(data[i]);
        }

        private static bool IsBlockBegin(ushort id)
        {
            return id == 1 || id == 0x101 || id == 0x201;
        }

        private byte[] Read(int start, int count)
        {
            return _bytes.GetRange(start, count).ToArray();
        }
    }
}
