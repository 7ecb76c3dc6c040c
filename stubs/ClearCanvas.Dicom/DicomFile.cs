// Stand-in for ClearCanvas.Dicom, which no package registry serves: a DICOM file whose attributes the editor's
// export sets; Save writes a real Part 10 file (preamble, "DICM", file meta group, data set in Explicit VR Little Endian).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace ClearCanvas.Dicom
{
    /// <summary>Tags as (group &lt;&lt; 16) | element.</summary>
    public static class DicomTags
    {
        public const uint FileMetaInformationVersion = 0x00020001;
        public const uint MediaStorageSopClassUid = 0x00020002;
        public const uint MediaStorageSopInstanceUid = 0x00020003;
        public const uint TransferSyntaxUid = 0x00020010;
        public const uint ImplementationClassUid = 0x00020012;
        public const uint ImageType = 0x00080008;
        public const uint SopClassUid = 0x00080016;
        public const uint SopInstanceUid = 0x00080018;
        public const uint PatientsName = 0x00100010;
        public const uint SamplesPerPixel = 0x00280002;
        public const uint PhotometricInterpretation = 0x00280004;
        public const uint PlanarConfiguration = 0x00280006;
        public const uint Rows = 0x00280010;
        public const uint Columns = 0x00280011;
        public const uint BitsAllocated = 0x00280100;
        public const uint BitsStored = 0x00280101;
        public const uint HighBit = 0x00280102;
        public const uint PixelRepresentation = 0x00280103;
        public const uint SmallestImagePixelValue = 0x00280106;
        public const uint LargestImagePixelValue = 0x00280107;
        public const uint WindowCenter = 0x00281050;
        public const uint PixelData = 0x7FE00010;

        /// <summary>Value representation of the tags above.</summary>
        internal static string VrOf(uint tag)
        {
            switch (tag)
            {
                case FileMetaInformationVersion: case PixelData: return "OB";
                case MediaStorageSopClassUid: case MediaStorageSopInstanceUid: case TransferSyntaxUid:
                case ImplementationClassUid: case SopClassUid: case SopInstanceUid: return "UI";
                case ImageType: case PhotometricInterpretation: return "CS";
                case PatientsName: return "PN";
                case WindowCenter: return "DS";
                default: return "US";
            }
        }
    }

    public class SopClass
    {
        SopClass(string uid) { Uid = uid; }
        public string Uid { get; private set; }
        public static readonly SopClass DigitalXRayImageStorageForPresentation = new SopClass("1.2.840.10008.5.1.4.1.1.1.1");
    }

    public class TransferSyntax
    {
        TransferSyntax(string uid) { UidString = uid; }
        public string UidString { get; private set; }
        public static readonly TransferSyntax ExplicitVrLittleEndian = new TransferSyntax("1.2.840.10008.1.2.1");
    }

    /// <summary>One attribute: text values (strings, numbers) or raw bytes (Values).</summary>
    public class DicomAttribute
    {
        readonly List<string> _values = new List<string>();
        internal DicomAttribute(uint tag) { Tag = tag; }
        public uint Tag { get; private set; }

        /// <summary>Raw value (byte[] for pixel data, or the text of the value).</summary>
        public object Values { get; set; }

        public void SetStringValue(string value) { _values.Clear(); _values.Add(value ?? ""); Values = null; }
        void Set(int index, string v) { while (_values.Count <= index) _values.Add("0"); _values[index] = v; Values = null; }
        public void SetInt32(int index, int value) { Set(index, value.ToString(CultureInfo.InvariantCulture)); }
        public void SetInt16(int index, short value) { Set(index, value.ToString(CultureInfo.InvariantCulture)); }
        public void SetUInt16(int index, ushort value) { Set(index, value.ToString(CultureInfo.InvariantCulture)); }
        public override string ToString() { return string.Join("\\", _values); }

        /// <summary>The value bytes as the attribute's VR stores them, padded to even length.</summary>
        internal byte[] Encode()
        {
            string vr = DicomTags.VrOf(Tag);
            byte[] b;
            if (Values is byte[]) b = (byte[])Values;
            else if (vr == "US") b = _values.SelectMany(v => BitConverter.GetBytes((ushort)int.Parse(v, CultureInfo.InvariantCulture))).ToArray();
            else b = Encoding.ASCII.GetBytes(ToString());
            if (b.Length % 2 == 1) b = b.Concat(new byte[] { (byte)(vr == "UI" || vr == "OB" ? 0 : ' ') }).ToArray();
            return b;
        }
    }

    public class DicomAttributeCollection
    {
        readonly SortedDictionary<uint, DicomAttribute> _items = new SortedDictionary<uint, DicomAttribute>();

        /// <summary>The attribute of a tag, created empty on first use.</summary>
        public DicomAttribute this[uint tag]
        {
            get
            {
                DicomAttribute a;
                if (!_items.TryGetValue(tag, out a)) _items[tag] = a = new DicomAttribute(tag);
                return a;
            }
        }

        internal IEnumerable<DicomAttribute> Attributes { get { return _items.Values; } }

        internal void Write(BinaryWriter w)
        {
            foreach (DicomAttribute a in _items.Values)
            {
                string vr = DicomTags.VrOf(a.Tag);
                byte[] v = a.Encode();
                w.Write((ushort)(a.Tag >> 16));
                w.Write((ushort)(a.Tag & 0xFFFF));
                w.Write(Encoding.ASCII.GetBytes(vr));
                if (vr == "OB") { w.Write((ushort)0); w.Write((uint)v.Length); }
                else w.Write((ushort)v.Length);
                w.Write(v);
            }
        }
    }

    public class DicomFile
    {
        public DicomFile()
        {
            DataSet = new DicomAttributeCollection();
            MetaInfo = new DicomAttributeCollection();
            TransferSyntax = TransferSyntax.ExplicitVrLittleEndian;
        }

        public DicomAttributeCollection DataSet { get; private set; }
        public DicomAttributeCollection MetaInfo { get; private set; }
        public string MediaStorageSopClassUid { get; set; }
        public TransferSyntax TransferSyntax { get; set; }

        static string NewUid()
        {
            return "2.25." + new System.Numerics.BigInteger(Guid.NewGuid().ToByteArray().Concat(new byte[] { 0 }).ToArray()).ToString(CultureInfo.InvariantCulture);
        }

        public void Save(string fileName)
        {
            string instance = DataSet[DicomTags.SopInstanceUid].ToString();
            if (instance.Length == 0) DataSet[DicomTags.SopInstanceUid].SetStringValue(instance = NewUid());
            MetaInfo[DicomTags.FileMetaInformationVersion].Values = new byte[] { 0, 1 };
            MetaInfo[DicomTags.MediaStorageSopClassUid].SetStringValue(MediaStorageSopClassUid ?? DataSet[DicomTags.SopClassUid].ToString());
            MetaInfo[DicomTags.MediaStorageSopInstanceUid].SetStringValue(instance);
            MetaInfo[DicomTags.TransferSyntaxUid].SetStringValue(TransferSyntax.UidString);
            MetaInfo[DicomTags.ImplementationClassUid].SetStringValue("2.25.1");

            using (MemoryStream meta = new MemoryStream())
            {
                BinaryWriter mw = new BinaryWriter(meta);
                MetaInfo.Write(mw);
                mw.Flush();
                using (FileStream fs = File.Create(fileName))
                {
                    BinaryWriter w = new BinaryWriter(fs);
                    w.Write(new byte[128]);
                    w.Write(Encoding.ASCII.GetBytes("DICM"));
                    // (0002,0000) group length, UL
                    w.Write((ushort)2); w.Write((ushort)0); w.Write(Encoding.ASCII.GetBytes("UL")); w.Write((ushort)4); w.Write((uint)meta.Length);
                    w.Write(meta.ToArray());
                    DataSet.Write(w);
                    w.Flush();
                }
            }
        }
    }
}
