/*
 * Holds a text label's appearance: font, text, fill and outline colours, flags for fill, outline
 * and box, the box pen, and horizontal and vertical alignment. The fields are stored three ways:
 * as a BSON document through Write and Read, as key=value lines to a stream, and through an
 * IniFile by WriteIniFile and ReadIniFile. The stream writer stores alignment both packed in Align
 * and split into HAlign and VAlign. The IniFile writer stores only Align, and ReadIniFile accepts
 * either form. GetStyle makes a copy that shares only the Font object.
 */
using EVRALIX.Common.Graphics.Serializers;
using EVRALIX.Common.SystemHelpers;
using MongoDB.Bson.IO;
using MongoDB.Bson.Serialization.Attributes;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace EVRALIX.Common.Graphics
{
	[Serializable]
	[BsonSerializer(typeof(LabelStyleSerialiser))]

	public class LabelStyle
	{
		Font m_font = new Font(SystemHelpers.StringConstants.FontName, 10);
		Color m_textColor = Color.Black;
		Color m_bgColor = Color.Transparent;
		Color m_outline = Color.Transparent;
		bool m_IsOutlined;
		bool m_IsBgFilled;
		bool m_IsBoxDrawn;
		Pen m_box = new Pen(Color.Transparent, 1);
		HorizontalAlignment m_halign = HorizontalAlignment.Center;
		VerticalAlignment m_valign = VerticalAlignment.Center;

		public LabelStyle()
		{


		}


		public Font Font
		{
			get { return m_font; }
			set { m_font = value; }
		}
		public Color TextColor
		{
			get { return m_textColor; }
			set { m_textColor = value; }
		}
		public Brush Brush
		{
			// Each get returns a new SolidBrush; the setter keeps only the colour and accepts only
			// a SolidBrush, since the as cast yields null for other brushes.
			get { return new SolidBrush(m_textColor); }
			set { m_textColor = (value as SolidBrush).Color; }
		}

		public Color FillColor
		{
			get { return m_bgColor; }
			set { m_bgColor = value; }
		}

		public bool IsBgFilled
		{
			get { return m_IsBgFilled; }
			set { m_IsBgFilled = value; }
		}
		public bool IsOutlined
		{
			get { return m_IsOutlined; }
			set { m_IsOutlined = value; }
		}

		public Color TextOutline
		{
			get { return m_outline; }
			set { m_outline = value; }
		}

		public bool IsBoxVisible
		{
			get { return m_IsBoxDrawn; }
			set { m_IsBoxDrawn = value; }
		}

		public Pen BoxOutline
		{
			get { return m_box; }
			set {m_box = value;}
		}
		public HorizontalAlignment HAlign
		{
			get { return m_halign; }
			set
			{
				m_halign = value;
			}
		}
		public VerticalAlignment VAlign
		{
			get { return m_valign; }
			set { 
				m_valign = value; }
		}

		/// <summary>
		/// Simple integer expressing the alignment
		/// as 3 * vertical alignment + horizontal alignment
		/// </summary>
		public int Align
		{
			get
			{
				// Example: vertical 1 and horizontal 2 pack to 3*1 + 2 = 5, and setting 5 gives
				// 5/3 = 1 and 5%3 = 2; only parts from 0 to 2 survive the round trip.
				return 3*(int)m_valign + (int)m_halign;
			}
			set {
				m_valign = (VerticalAlignment)(value / 3);
				m_halign = (HorizontalAlignment)(value % 3);
			}
		}
		public LabelStyle GetStyle()
		{
			// The pen is rebuilt from colour and width so the copy's box can change independently;
			// the Font instance is shared with this style.
			LabelStyle retVal = new LabelStyle();
		
			retVal.HAlign = this.HAlign;
			retVal.Align = this.Align;
			retVal.BoxOutline = new System.Drawing.Pen(this.BoxOutline.Color, this.BoxOutline.Width);
			retVal.IsBoxVisible = this.IsBoxVisible;
			retVal.TextOutline = this.TextOutline;
			retVal.IsOutlined = this.IsOutlined;
			retVal.IsBgFilled = this.IsBgFilled;
			retVal.FillColor = this.FillColor;
			retVal.Brush = new System.Drawing.SolidBrush(this.TextColor);
			retVal.TextColor = this.TextColor;
			retVal.Font = this.Font;
			return retVal;
		}

		public void Write(IBsonWriter writer, string name)
		{
			// An empty name opens a top-level document, and a name opens a nested document field
			// inside a parent.
			if (String.IsNullOrEmpty(name))
			{
				writer.WriteStartDocument();
			}
			else
			{
				writer.WriteStartDocument(name);
			}

			// Font and pen are written by extension methods only when non-null; Read keeps current
			// values for any field not present.
			if (m_font != null)
			{
				m_font.WriteFont(writer, "font");
			}
			writer.WriteInt32("hAlign", (int)m_halign);
			writer.WriteInt32("vAlign", (int)m_valign);
			// Colours are stored as 32-bit ARGB integers and rebuilt with Color.FromArgb in Read.
			writer.WriteInt32("textColor", m_textColor.ToArgb());
			writer.WriteInt32("bgColor", m_bgColor.ToArgb());
			writer.WriteInt32("outlineColor", m_outline.ToArgb());
			writer.WriteBoolean("isOutlined", m_IsOutlined);
			writer.WriteBoolean("isBgFilled", m_IsBgFilled);
			writer.WriteBoolean("isBox", m_IsBoxDrawn);
			if(m_box != null)
			{
				m_box.WritePen(writer, "outlineStyle");
			}
			writer.WriteEndDocument();
		}

		public void Read(IBsonReader reader)
		{
			reader.ReadStartDocument();
			while (reader.ReadBsonType() != MongoDB.Bson.BsonType.EndOfDocument)
			{
				String fieldname = reader.ReadName();
				MongoDB.Bson.BsonType t = reader.GetCurrentBsonType();
				// Fields are matched first by BSON type and then by name, so a known name stored
				// with another type is not read.
				switch (t)
				{
					case MongoDB.Bson.BsonType.Boolean:
						if (fieldname == "isOutlined")
						{
							m_IsOutlined = reader.ReadBoolean();
						}
						else if (fieldname == "isBgFilled")
						{
							m_IsBgFilled = reader.ReadBoolean();
						}
						else if (fieldname == "isBox")
						{
							m_IsBoxDrawn = reader.ReadBoolean();
						}
						break;
					case MongoDB.Bson.BsonType.Document:
						if (fieldname =="font")
						{
							// Font and pen are filled in place by extension readers, so a null one
							// is first replaced with a default.
							m_font = m_font ?? new System.Drawing.Font(SystemHelpers.StringConstants.FontName, 10);
							m_font.ReadFont(reader);
						}
						else if (fieldname == "outlineStyle")
						{
							m_box = m_box ?? new System.Drawing.Pen(System.Drawing.Color.Black);
							m_box.ReadPen(reader);
						}
						break;
					case MongoDB.Bson.BsonType.Int32:
						if (fieldname == "hAlign")
						{
							m_halign = (HorizontalAlignment)reader.ReadInt32();
						}
						else if (fieldname == "vAlign")
						{
							m_valign = (VerticalAlignment)reader.ReadInt32();
						}
						else if (fieldname == "textColor")
						{
							m_textColor = Color.FromArgb(reader.ReadInt32());
						}
						else if (fieldname == "bgColor")
						{
							m_bgColor = Color.FromArgb(reader.ReadInt32());
						}
						else if (fieldname == "outlineColor")
						{
							m_outline = Color.FromArgb(reader.ReadInt32());
						}
						break;
				}
				// Whatever no case consumed is skipped here, which keeps the loop aligned on
				// unknown or mismatched fields.
				if (reader.State == MongoDB.Bson.IO.BsonReaderState.Name)
				{
					reader.SkipName();
				}

				if (reader.State == MongoDB.Bson.IO.BsonReaderState.Value)
				{
					reader.SkipValue();
				}

			}
			reader.ReadEndDocument();

		}

		public void WriteIniFile(System.IO.StreamWriter fo, string section, string prefix)
		{
			// A non-empty prefix gets one trailing dot, so prefix Label gives keys such as
			// Label.Align; an empty prefix leaves keys bare.
			if (!String.IsNullOrEmpty(prefix) && !prefix.EndsWith("."))
			{
				prefix += ".";
			}
			fo.WriteLine(prefix + "Align={0}", Align);
			IniWriter.WriteFont(fo, prefix + "Font", m_font);
			IniWriter.WriteColor(fo, prefix + "TextColor", m_textColor);
			IniWriter.WriteColor(fo, prefix + "BgColor", m_bgColor);
			IniWriter.WriteColor(fo, prefix + "TextOutline", m_outline);
			IniWriter.WritePen(fo, prefix + "BoxOutline", BoxOutline);
			// Booleans are written as True or False text.
			fo.WriteLine(prefix + "IsBgFilled={0}", m_IsBgFilled);
			fo.WriteLine(prefix + "IsOutlined={0}", m_IsOutlined);
			fo.WriteLine(prefix + "IsBoxVisible={0}", m_IsBoxDrawn);
			fo.WriteLine(prefix + "HAlign={0}", (int)m_halign);
			fo.WriteLine(prefix + "VAlign={0}", (int)m_valign);

		}
		public void WriteIniFile(IniFile fi, string section, string prefix)
		{
			if (!String.IsNullOrEmpty(prefix) && !prefix.EndsWith("."))
			{
				prefix += ".";
			}
			// Only packed Align goes through IniFile; no HAlign or VAlign keys are written.
			fi.WriteInteger(section, prefix + "Align", this.Align);
			fi.WriteFont(section, prefix + "Font", m_font);
			fi.WriteColor(section, prefix + "TextColor", m_textColor);
			fi.WriteColor(section, prefix + "BgColor", m_bgColor);
			fi.WriteColor(section, prefix + "TextOutline", m_outline);
			fi.WritePen(section, prefix + "BoxOutline", m_box);
			fi.WriteBoolean(section, prefix + "IsBgFilled", this.m_IsBgFilled);
			fi.WriteBoolean(section, prefix + "IsOutlined", this.m_IsOutlined);
			fi.WriteBoolean(section, prefix + "IsBoxVisible", this.m_IsBoxDrawn);

		}

		public void ReadIniFile(IniFile fi, string section, string prefix)
		{
			if (!String.IsNullOrEmpty(prefix) && !prefix.EndsWith("."))
			{
				prefix += ".";
			}
			// Align is read first, then overwritten by HAlign and VAlign if those keys exist. When
			// they are absent, the values taken from Align are kept.
			this.Align = fi.ReadInteger(section, prefix + "Align", 4);
			this.m_font = fi.ReadFont(section, prefix + "Font");
			this.m_textColor = fi.ReadColor(section, prefix + "TextColor", "ff000000");
			this.m_outline = fi.ReadBgColor(section, prefix + "TextOutline");
			this.m_bgColor = fi.ReadBgColor(section, prefix + "BgColor");
			this.m_box = fi.ReadPen(section, prefix + "BoxOutline", null);
			// The pen's colour is replaced from the separate BoxOutline.Color key through
			// ReadBgColor.
			this.m_box.Color = fi.ReadBgColor(section, prefix + "BoxOutline.Color");
			this.m_IsBgFilled = fi.ReadBoolean(section, prefix + "IsBgFilled", false);
			this.m_IsOutlined = fi.ReadBoolean(section, prefix + "IsOutlined", false);
			this.m_IsBoxDrawn = fi.ReadBoolean(section, prefix + "IsBoxVisible", false);
			this.m_halign = (HorizontalAlignment)fi.ReadInteger(section, prefix + "HAlign", (int)this.m_halign);
			this.m_valign = (VerticalAlignment)fi.ReadInteger(section, prefix + "VAlign", (int)this.m_valign);
		}
	}
}
