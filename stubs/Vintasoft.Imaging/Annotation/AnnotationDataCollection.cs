// Stand-in for Vintasoft Imaging (annotation collection and formatters), which no package registry serves.
// The XMP formatter writes an XML packet, the binary formatter a compact binary form; both keep the type and every
// public read/write property of each annotation, and AddFromStream reads either back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using Vintasoft.Imaging.Annotation.Formatters;

namespace Vintasoft.Imaging.Annotation
{
    public partial class AnnotationDataCollection : IEnumerable<AnnotationData>, ICloneable
    {
        readonly List<AnnotationData> _items = new List<AnnotationData>();

        public event EventHandler<CollectionChangeEventArgs<AnnotationData>> Changed;

        void Raise(CollectionChangeActionType action, AnnotationData oldValue, AnnotationData newValue)
        {
            if (Changed != null) Changed(this, new CollectionChangeEventArgs<AnnotationData>(action, oldValue, newValue));
        }

        public int Count { get { return _items.Count; } }
        public AnnotationData this[int index] { get { return _items[index]; } }
        public int IndexOf(AnnotationData item) { return _items.IndexOf(item); }
        public bool Contains(AnnotationData item) { return _items.Contains(item); }

        public void Add(AnnotationData item)
        {
            _items.Add(item);
            Raise(CollectionChangeActionType.Add, null, item);
        }

        public void AddRange(AnnotationData[] items)
        {
            foreach (AnnotationData d in items) Add(d);
        }

        internal void Insert(int index, AnnotationData item)
        {
            _items.Insert(index, item);
            Raise(CollectionChangeActionType.Add, null, item);
        }

        public bool Remove(AnnotationData item)
        {
            bool ok = _items.Remove(item);
            if (ok) Raise(CollectionChangeActionType.Remove, item, null);
            return ok;
        }

        public void RemoveAt(int index) { Remove(_items[index]); }

        public void Clear()
        {
            _items.Clear();
            Raise(CollectionChangeActionType.Clear, null, null);
        }

        public void ClearAndDisposeItems()
        {
            AnnotationData[] old = _items.ToArray();
            Clear();
            foreach (AnnotationData d in old) d.Dispose();
        }

        public AnnotationData[] ToArray() { return _items.ToArray(); }

        /// <summary>A new collection holding copies of the annotations.</summary>
        public object Clone()
        {
            AnnotationDataCollection c = new AnnotationDataCollection();
            foreach (AnnotationData d in _items) c._items.Add((AnnotationData)d.Clone());
            return c;
        }

        /// <summary>Adds the annotations stored in a stream written by either formatter.</summary>
        public void AddFromStream(Stream stream, Resolution resolution)
        {
            AnnotationDataCollection read = AnnotationCodec.Read(stream);
            foreach (AnnotationData d in read._items) Add(d);
        }

        public IEnumerator<AnnotationData> GetEnumerator() { return _items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return _items.GetEnumerator(); }
    }

    /// <summary>Turns annotations into (type, property name, text) records and back.</summary>
    internal static class AnnotationCodec
    {
        internal const string BinaryMagic = "VSAB1";

        internal static IEnumerable<PropertyInfo> Properties(Type t)
        {
            return t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && p.GetSetMethod() != null)
                .Where(p => CanEncode(p.PropertyType));
        }

        static bool CanEncode(Type t)
        {
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Color) || t == typeof(PointF) || t == typeof(SizeF)
                || t == typeof(PointF[]) || t == typeof(float[]) || t == typeof(AnnotationPen) || t == typeof(AnnotationFont)
                || t == typeof(AnnotationBrush) || t == typeof(VintasoftImage);
        }

        static string F(float v) { return v.ToString("R", CultureInfo.InvariantCulture); }
        static float P(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        internal static string ToText(object v)
        {
            if (v == null) return null;
            if (v is Color) return ((Color)v).ToArgb().ToString(CultureInfo.InvariantCulture);
            if (v is PointF) { PointF p = (PointF)v; return F(p.X) + " " + F(p.Y); }
            if (v is SizeF) { SizeF s = (SizeF)v; return F(s.Width) + " " + F(s.Height); }
            if (v is PointF[]) return string.Join(";", ((PointF[])v).Select(p => F(p.X) + " " + F(p.Y)));
            if (v is float[]) return string.Join(";", ((float[])v).Select(F));
            if (v is AnnotationPen)
            {
                AnnotationPen p = (AnnotationPen)v;
                return string.Join("|", ToText(p.Color), F(p.Width), p.DashStyle, p.DashCap, p.StartCap.Style, p.EndCap.Style, ToText(p.DashPattern) ?? "");
            }
            if (v is AnnotationFont)
            {
                AnnotationFont f = (AnnotationFont)v;
                return string.Join("|", f.FamilyName, F(f.Size), f.Bold, f.Italic, f.Strikeout, f.Underline, f.Unit);
            }
            if (v is AnnotationSolidBrush) return ToText(((AnnotationSolidBrush)v).Color);
            if (v is VintasoftImage)
                using (MemoryStream ms = new MemoryStream())
                {
                    ((VintasoftImage)v).Save(ms, new Vintasoft.Imaging.Codecs.Encoders.PngEncoder());
                    return Convert.ToBase64String(ms.ToArray());
                }
            if (v is IFormattable) return ((IFormattable)v).ToString(null, CultureInfo.InvariantCulture);
            return v.ToString();
        }

        internal static object FromText(Type t, string s)
        {
            if (s == null) return null;
            if (t == typeof(string)) return s;
            if (t == typeof(Color)) return Color.FromArgb(int.Parse(s, CultureInfo.InvariantCulture));
            if (t == typeof(PointF)) { string[] a = s.Split(' '); return new PointF(P(a[0]), P(a[1])); }
            if (t == typeof(SizeF)) { string[] a = s.Split(' '); return new SizeF(P(a[0]), P(a[1])); }
            if (t == typeof(PointF[]))
                return s.Length == 0 ? new PointF[0] : s.Split(';').Select(x => (PointF)FromText(typeof(PointF), x)).ToArray();
            if (t == typeof(float[])) return s.Length == 0 ? new float[0] : s.Split(';').Select(P).ToArray();
            if (t == typeof(AnnotationPen))
            {
                string[] a = s.Split('|');
                AnnotationPen p = new AnnotationPen((Color)FromText(typeof(Color), a[0]), P(a[1]));
                p.DashStyle = (AnnotationPenDashStyle)Enum.Parse(typeof(AnnotationPenDashStyle), a[2]);
                p.DashCap = (AnnotationPenDashCap)Enum.Parse(typeof(AnnotationPenDashCap), a[3]);
                p.StartCap.Style = (LineCapStyles)Enum.Parse(typeof(LineCapStyles), a[4]);
                p.EndCap.Style = (LineCapStyles)Enum.Parse(typeof(LineCapStyles), a[5]);
                p.DashPattern = a[6].Length == 0 ? null : (float[])FromText(typeof(float[]), a[6]);
                return p;
            }
            if (t == typeof(AnnotationFont))
            {
                string[] a = s.Split('|');
                return new AnnotationFont(a[0], P(a[1]), bool.Parse(a[2]), bool.Parse(a[3]), bool.Parse(a[4]), bool.Parse(a[5]),
                    (AnnotationFontUnit)Enum.Parse(typeof(AnnotationFontUnit), a[6]));
            }
            if (t == typeof(AnnotationBrush)) return new AnnotationSolidBrush((Color)FromText(typeof(Color), s));
            if (t == typeof(VintasoftImage)) return new VintasoftImage(new MemoryStream(Convert.FromBase64String(s)), true);
            if (t.IsEnum) return Enum.Parse(t, s);
            return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        static IEnumerable<AnnotationData> Items(object graph)
        {
            if (graph is AnnotationDataCollection) return (AnnotationDataCollection)graph;
            if (graph is AnnotationData) return new[] { (AnnotationData)graph };
            throw new SerializationException("Only annotation data can be serialized.");
        }

        static List<KeyValuePair<string, string>> Record(AnnotationData d)
        {
            List<KeyValuePair<string, string>> r = new List<KeyValuePair<string, string>>();
            foreach (PropertyInfo p in Properties(d.GetType()))
                r.Add(new KeyValuePair<string, string>(p.Name, ToText(p.GetValue(d, null))));
            return r;
        }

        static AnnotationData Create(string typeName, IEnumerable<KeyValuePair<string, string>> values)
        {
            Type t = Type.GetType(typeName, false);
            if (t == null)
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                    if ((t = a.GetType(typeName.Split(',')[0], false)) != null) break;
            if (t == null) throw new SerializationException("Unknown annotation type " + typeName);
            AnnotationData d = (AnnotationData)Activator.CreateInstance(t);
            Dictionary<string, PropertyInfo> props = Properties(t).ToDictionary(p => p.Name);
            foreach (KeyValuePair<string, string> kv in values)
            {
                PropertyInfo p;
                if (!props.TryGetValue(kv.Key, out p)) continue;
                object v = FromText(p.PropertyType, kv.Value);
                if (p.CanWrite && p.GetSetMethod() != null) p.SetValue(d, v, null);
            }
            return d;
        }

        static string TypeName(AnnotationData d) { return d.GetType().FullName + ", " + d.GetType().Assembly.GetName().Name; }

        internal static void WriteXmp(Stream stream, object graph)
        {
            XmlWriterSettings s = new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = false, CloseOutput = false };
            using (XmlWriter w = XmlWriter.Create(stream, s))
            {
                w.WriteStartElement("x", "xmpmeta", "adobe:ns:meta/");
                w.WriteStartElement("Annotations");
                foreach (AnnotationData d in Items(graph))
                {
                    w.WriteStartElement("Annotation");
                    w.WriteAttributeString("type", TypeName(d));
                    foreach (KeyValuePair<string, string> kv in Record(d))
                    {
                        if (kv.Value == null) continue;
                        w.WriteStartElement("P");
                        w.WriteAttributeString("n", kv.Key);
                        w.WriteString(kv.Value);
                        w.WriteEndElement();
                    }
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndElement();
            }
        }

        internal static void WriteBinary(Stream stream, object graph)
        {
            BinaryWriter w = new BinaryWriter(stream, Encoding.UTF8);
            AnnotationData[] items = Items(graph).ToArray();
            w.Write(BinaryMagic);
            w.Write(items.Length);
            foreach (AnnotationData d in items)
            {
                w.Write(TypeName(d));
                List<KeyValuePair<string, string>> r = Record(d).Where(kv => kv.Value != null).ToList();
                w.Write(r.Count);
                foreach (KeyValuePair<string, string> kv in r) { w.Write(kv.Key); w.Write(kv.Value); }
            }
            w.Flush();
        }

        internal static AnnotationDataCollection Read(Stream stream)
        {
            AnnotationDataCollection c = new AnnotationDataCollection();
            int first = stream.ReadByte();
            stream.Seek(-1, SeekOrigin.Current);
            if (first == BinaryMagic.Length)
            {
                BinaryReader r = new BinaryReader(stream, Encoding.UTF8);
                if (r.ReadString() != BinaryMagic) throw new SerializationException("Not an annotation stream.");
                int n = r.ReadInt32();
                for (int i = 0; i < n; i++)
                {
                    string type = r.ReadString();
                    int m = r.ReadInt32();
                    List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
                    for (int j = 0; j < m; j++) values.Add(new KeyValuePair<string, string>(r.ReadString(), r.ReadString()));
                    c.Add(Create(type, values));
                }
                return c;
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(XmlReader.Create(stream, new XmlReaderSettings { CloseInput = false }));
            foreach (XmlElement a in doc.GetElementsByTagName("Annotation"))
                c.Add(Create(a.GetAttribute("type"),
                    a.ChildNodes.OfType<XmlElement>().Select(p => new KeyValuePair<string, string>(p.GetAttribute("n"), p.InnerText))));
            return c;
        }

    }
}

namespace Vintasoft.Imaging.Annotation.Formatters
{
    /// <summary>Writes annotations as an XMP (XML) packet.</summary>
    public partial class AnnotationVintasoftXmpFormatter : IFormatter
    {
        public AnnotationVintasoftXmpFormatter() { }
        public AnnotationVintasoftXmpFormatter(Resolution resolution) { }
        public SerializationBinder Binder { get; set; }
        public StreamingContext Context { get; set; }
        public ISurrogateSelector SurrogateSelector { get; set; }
        public object Deserialize(Stream serializationStream) { return AnnotationCodec.Read(serializationStream); }
        public void Serialize(Stream serializationStream, object graph) { AnnotationCodec.WriteXmp(serializationStream, graph); }
    }

    /// <summary>Writes annotations in a compact binary form.</summary>
    public partial class AnnotationVintasoftBinaryFormatter : IFormatter
    {
        public SerializationBinder Binder { get; set; }
        public StreamingContext Context { get; set; }
        public ISurrogateSelector SurrogateSelector { get; set; }
        public object Deserialize(Stream serializationStream) { return AnnotationCodec.Read(serializationStream); }
        public void Serialize(Stream serializationStream, object graph) { AnnotationCodec.WriteBinary(serializationStream, graph); }
    }
}
