using System.Linq;
using Leadtools;
using Leadtools.Codecs;
using System.Runtime.InteropServices;
using Leadtools.WinForms;
using Leadtools.Annotations;
using SodStream;

namespace NetManager
{
    #region Interface taht manage all the annotation inside a vStack

    /// <summary>
    /// Annotations implementing this interface write themselves into a SodStream and read
    /// themselves back from one; both return a success flag.
    /// </summary>
    public interface IAnnotationTool
    {
        /// <summary>
        /// Use to save in a byte array the passed object
        /// </summary>
        /// <param name="sog">Data container</param>
         bool AppendToStream(SodStream.SodStream sog);

         /// <summary>
         /// Use to restore the annotation object from the passed stream
         /// </summary>
         /// <param name="sog">Data container</param>
         bool SetFromStream(SodStream.SodStream sog);
    }

    #endregion

    #region Auxialiar structure

    /// <summary>
    /// Mirrors the native LOGFONT layout, so the field order and types must stay as they are for
    /// marshalling; CharSet.Auto makes the face name wide on Windows NT systems.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    public struct LOGFONT
    {
        public int lfHeight;
        public int lfWidth;
        public int lfEscapement;
        public int lfOrientation;
        public int lfWeight;
        public byte lfItalic;
        public byte lfUnderline;
        public byte lfStrikeOut;
        public byte lfCharSet;
        public byte lfOutPrecision;
        public byte lfClipPrecision;
        public byte lfQuality;
        public byte lfPitchAndFamily;
        /// <summary>
        /// The face name is a fixed 32-character buffer including the terminator, so longer names
        /// are truncated.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)] public string lfFaceName;
    };
    #endregion


}
