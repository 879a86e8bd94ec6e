/*
 * Holds an ordered list of TextLabel items that share one layer ID and one LabelStyle, and
 * implements IList<TextLabel> by forwarding to the inner List. Labels added through Add or
 * AddLabel get this list as their Parent. Setting Style pushes one style instance to every label.
 * State is saved and loaded two ways: INI keys built from a dotted prefix (ID, Count, the style,
 * then one numbered sub-prefix per label starting at 1), and BSON with a "labels" array followed
 * by a "style" document. Both readers clear the current labels before refilling them.
 */
using System.Collections;
using System.Linq;

using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using MongoDB.Bson.IO;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// This class is usually the member of an image viewer layer, which implements
    /// a geometry layer (see DTMlib tools, e.g. Triangles + Styles/GeometryLayer).
    /// </summary>
    [Serializable]
    [MongoDB.Bson.Serialization.Attributes.BsonSerializer(typeof(Common.Graphics.Serializers.LabelListSerialiser))]
    public class LabelList : IList<TextLabel>
    {
        #region private members
        /// <summary>
        /// Only the INI methods save and load this ID. The BSON Write does not emit it.
        /// </summary>
        private int m_id;
        /// <summary>
        /// Starts as a fresh instance, so Style is non-null unless a constructor or the setter
        /// passes null. The INI methods dereference Style without a null check.
        /// </summary>
        private LabelStyle m_style = new LabelStyle();
        private List<TextLabel> m_textlist = new List<TextLabel>();
        #endregion

        #region constructors

        public LabelList() { }

        public LabelList(int id) { m_id = id; }

        public LabelList(int id, LabelStyle style, List<TextLabel> textlist)
        {
            m_id = id;
            m_style = style;
            // The given list is kept by reference, so changes through either reference show in
            // both. Its labels keep their own Parent and Style values.
            m_textlist = textlist;
        }
        #endregion

        #region properties
        public int ID { get => m_id; set => m_id = value; }
        /// <summary>
        /// Returns 0 when the third constructor was given a null list.
        /// </summary>
        public int Count => m_textlist is not null ? m_textlist.Count : 0;

        /// <summary>
        /// When setting a new style to the layer, the new style is given to all
        /// text items in the layer.
        /// </summary>
        public LabelStyle Style
        {
            get { return m_style; }
            set
            {
                m_style = value;
                // Every label gets the same instance, so editing the style object of one label
                // changes all labels and the list's own style.
                foreach (TextLabel label in m_textlist)
                {
                    label.Style = m_style;
                }
            }

        }
        public List<TextLabel> Labels => m_textlist;

        public TextLabel this[int index]
        {
            get
            {
                // An out-of-range index yields null instead of throwing, unlike List<T>.
                if (index < 0 || index >= m_textlist.Count)
                    return null;
                else
                    return m_textlist[index];
            }
            set
            {
                // An out-of-range index is silently ignored.
                if (index >= 0 && index < m_textlist.Count)
                    m_textlist[index] = value;
            }
        }
        #endregion

        public void ChangeCoordSys(ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation trans)
        {
            if (trans != null)
            {
                // Each label's Position is transformed in place, in X and Y only. A null
                // transformation leaves all positions unchanged.
                foreach (TextLabel label in m_textlist)
                {
                    label.ChangeCoordSys(trans);
                }
            }
        }

        /// <summary>
        /// This simple prototype can be used for adding new labels interactively.
        /// If a prototype is given, the new label gets the style of this prototype (color,
        /// size, alignment etc.) At least the prototype should provide a Style.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        /// <param name="text"></param>
        /// <param name="prototype"></param>
        public void AddLabel(double x, double y, double z, string text, TextLabel prototype = null)
        {
            // This overload gives the label its own new LabelStyle from the parameterless
            // constructor, not the layer's m_style, unless a prototype replaces it below.
            TextLabel item = new TextLabel(x, y, z, text)
            {
                Parent = this
            };
            m_textlist.Add(item);
            if (prototype != null)
            {
                // The Style setter on TextLabel recomputes the label size, so the size follows the
                // prototype's font.
                item.Offset = new System.Drawing.PointF(prototype.Offset.X, prototype.Offset.Y);
                item.Symbol = prototype.Symbol;
                item.Style = prototype.Style;
            }
        }

        public void AddLabel(Point3D pt, string text, TextLabel prototype = null)
        {
            // Unlike the x/y/z overload, the label shares the layer's m_style instance, so later
            // changes to the layer style reach it.
            TextLabel item = new TextLabel(pt, text, m_style)
            {
                Parent = this
            };
            m_textlist.Add(item);
            if (prototype != null)
            {
                item.Offset = new System.Drawing.PointF(prototype.Offset.X, prototype.Offset.Y);
                item.Symbol = prototype.Symbol;
                item.Style = prototype.Style;
            }
        }

        /// <summary>
        /// Adds a new label with the given alignment and angle.
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="text"></param>
        /// <param name="align"></param>
        /// <param name="angle"></param>
        public void AddLabel(Point3D pt, string text, TextAlign align, float angle = 0)
        {
            TextLabel item = new TextLabel(pt.X, pt.Y, pt.Z, text)
            {
                Parent = this,
                Angle = angle
            };
            // The label already has a default style from its parameterless constructor; the
            // alignment is set on that private style, not on the layer style.
            item.Style ??= new LabelStyle();
            item.Style.Align = (int)align;
            m_textlist.Add(item);
        }


        /// <summary>
        /// Draw in model view (view space == world-space)
        /// </summary>
        /// <param name="viewer"></param>
        /// <param name="trans"></param>
        /// <param name="isView3D"></param>
        public void Draw(OpenGL.Viewer viewer, ProjNet.CoordinateSystems.Transformations.ICoordinateTransformation trans, bool isView3D = false)
        {
            // An exception from any label is swallowed and ends the loop, so the labels after it
            // are not drawn in this call.
            try
            {
                foreach (var item in m_textlist)
                {
                    viewer.WriteLabel(item, trans, isView3D);
                }
            }
            catch
            {

            }
        }

        public object GetObjectAtPoint(Point3D point, float tolerance)
        {
            if (m_textlist == null)
                return null;

            // Labels are tested in list order and the first hit wins. Each label tests its Bounds
            // polygon first, then a square of half-width tolerance around Position.
            foreach (TextLabel lbl in m_textlist)
            {
                if (lbl.IsPointInBounds(point, tolerance))
                    return lbl;
            }
            return null;
        }

        #region List operations

        public void Clear() => m_textlist.Clear();

        public void Add(TextLabel label)
        {
            // Add sets Parent, but Insert below does not.
            label.Parent = this;
            m_textlist.Add(label);
        }
        public void Insert(int idx, TextLabel label) => m_textlist.Insert(idx, label);

        public void RemoveAt(int idx) => m_textlist.RemoveAt(idx);

        public bool Remove(TextLabel label) => m_textlist.Remove(label);

        public bool Contains(TextLabel label) => m_textlist.Contains(label);

        public int IndexOf(TextLabel label) => m_textlist.IndexOf(label);

        public void CopyTo(TextLabel[] labels, int idx) => m_textlist.CopyTo(labels, idx);

        public bool IsReadOnly => false;

        public LabelStyle GetStyle(string text)
        {
            if (m_textlist == null || m_textlist.Count == 0)
                return null;

            // Matches the joined text exactly, with multi-line text joined by "\n". Returns null
            // when no label matches.
            TextLabel item = m_textlist.FirstOrDefault(s => s.Text == text);
            return item?.Style;
        }
        #endregion


        #region serialization code

        public void WriteIniFile(StreamWriter fo, string section, string prefix)
        {
            // Normalises the prefix, for example "Labels" becomes "Labels."; an empty or null
            // prefix stays as it is, giving bare keys such as "ID".
            if (!string.IsNullOrEmpty(prefix) && !prefix.EndsWith("."))
            {
                prefix += ".";
            }
            // With prefix "Labels." and ID 3 this writes the line "Labels.ID=3".
            fo.WriteLine(prefix + "ID={0}", m_id);
            fo.WriteLine(prefix + "Count={0}", Count);
            Style.WriteIniFile(fo, section, prefix);
            for (int i = 0; i < m_textlist.Count; i++)
            {
                var lbl = m_textlist[i];
                // Label i gets the sub-prefix "Labels.1", "Labels.2" and so on. TextLabel adds the
                // dot itself, giving keys such as "Labels.1.Caption".
                lbl.WriteIniFile(fo, section, string.Format(prefix + "{0}", i + 1));
            }
        }

        public void WriteIniFile(IniFile fi, string section, string prefix)
        {
            if (!string.IsNullOrEmpty(prefix) && !prefix.EndsWith("."))
            {
                prefix += ".";
            }
            fi.WriteInteger(section, prefix + "ID", m_id);
            fi.WriteInteger(section, prefix + "Count", Count);
            // The style keys share the list prefix, so ReadIniFile must read the style with the
            // same prefix.
            Style.WriteIniFile(fi, section, prefix);
            for (int i = 0; i < m_textlist.Count; i++)
            {
                var lbl = m_textlist[i];
                lbl.WriteIniFile(fi, section, prefix + string.Format("{0}", i + 1));
            }
        }

        public void ReadIniFile(IniFile fi, string section, string prefix)
        {
            if (!string.IsNullOrEmpty(prefix) && !prefix.EndsWith("."))
            {
                prefix += ".";
            }
            m_id = fi.ReadInteger(section, prefix + "ID", 0);
            // A missing Count key reads as 0, which leaves an empty list after the clear below.
            int cnt = fi.ReadInteger(section, prefix + "Count", 0);

            Style.ReadIniFile(fi, section, prefix);

            // Clearing before the early return means a count of 0 always ends with no labels.
            m_textlist.Clear();
            if (cnt == 0) return;

            TextLabel label0 = new TextLabel { Parent = this };
            // The first label is always read fully from the "<prefix>1" keys.
            label0.ReadIniFile(fi, section, string.Format("{0}1", prefix), loadText: true);
            m_textlist.Add(label0);

            // The first label is read with loaded text. The rest get the same text
            if (cnt < 500)
            {
                // Below 500 labels, each label is read from its own numbered keys.
                for (int j = 1; j < cnt; j++)
                {
                    TextLabel lbl = new TextLabel { Parent = this };
                    lbl.ReadIniFile(fi, section, string.Format(prefix + "{0}", j + 1), loadText: true);
                    m_textlist.Add(lbl);
                }
            }
            else
            {
                // Avoid loads of file IO
                m_textlist.AddRange(Enumerable.Range(1, cnt - 1).Select(i =>
                {
                    // From 500 labels up, only label 1 comes from the file. The others take
                    // label0's Position and Style, and their text is their 1-based index; for
                    // example, cnt = 600 gives texts "2" to "600".
                    return new TextLabel { Parent = this, Position = label0.Position, Style = label0.Style, Text = (i + 1).ToString() };
                }));
            }
        }
        #endregion

        #region MongoDB serialzers

        public void Write(MongoDB.Bson.IO.IBsonWriter writer)
        {
            // Labels are written before the style, but Read accepts the two fields in either
            // order.
            writer.WriteStartArray("labels");
            foreach (TextLabel lbl in m_textlist)
            {
                lbl.Write(writer);
            }
            writer.WriteEndArray();

            // The layer ID is not part of this BSON output.
            m_style.Write(writer, "style");
        }

        public void Read(MongoDB.Bson.IO.IBsonReader reader)
        {
            // Reads fields by name and BSON type; unknown names or types reach the skip logic
            // below unread.
            while (reader.ReadBsonType() != MongoDB.Bson.BsonType.EndOfDocument)
            {
                string name = reader.ReadName();
                switch (reader.GetCurrentBsonType())
                {
                    case MongoDB.Bson.BsonType.Array:
                        if (name == "labels")
                        {
                            // The existing labels are dropped only when a "labels" array is
                            // actually present.
                            m_textlist.Clear();
                            reader.ReadStartArray();
                            while (reader.ReadBsonType() != MongoDB.Bson.BsonType.EndOfDocument)
                            {
                                var lbl = MongoDB.Bson.Serialization.BsonSerializer.Deserialize<TextLabel>(reader);
                                m_textlist.Add(lbl);
                            }
                            reader.ReadEndArray();
                        }
                        break;
                    case MongoDB.Bson.BsonType.Document:
                        if (name == "style")
                        {
                            // Reads into the existing style instance, so labels that share it see
                            // the loaded values.
                            m_style.Read(reader);
                        }
                        break;
                    default:
                        break;
                }
                // Handled fields leave the reader past their value. An unhandled field is still at
                // Value, and skipping it keeps the reader aligned on the next name.
                if (reader.State == MongoDB.Bson.IO.BsonReaderState.Name)
                    reader.SkipName();
                if (reader.State == MongoDB.Bson.IO.BsonReaderState.Value)
                    reader.SkipValue();
            }
        }
        #endregion

        #region IEnumerable <TextLabel> Members

        /// <summary>
        /// This is the inner List enumerator, so changing the list while enumerating throws
        /// InvalidOperationException.
        /// </summary>
        public IEnumerator<TextLabel> GetEnumerator() => m_textlist.GetEnumerator();

        #endregion

        #region Members of IEnumerable

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        #endregion
    }
}
