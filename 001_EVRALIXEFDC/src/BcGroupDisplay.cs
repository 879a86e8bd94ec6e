/*
 * Holds one boundary-condition group's display overrides and merges them over a layer's pen and a
 * built text label when drawing. Each override has a sentinel meaning "use the layer": an empty
 * colour, a zero width, a null dash or a null style. ResolvePen and Apply push the settings out,
 * CaptureFrom pulls label settings back in, and Digest fingerprints the state for cache checks.
 * The writers and ReadIniFile use the same keys under a dotted prefix, so a group read back
 * matches the one written.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;

using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;

namespace EVRALIX.EFDC
{
	/// <summary>
	/// Per-group display settings for a boundary condition layer.
	///
	/// A group that has never been edited is <i>default</i> (<see cref="IsDefault"/>).
	/// Unset values fall back to the layer's own settings.
	/// </summary>
	public sealed class BcGroupDisplay
	{
		// Visibility toggles
		public bool Visible = true;
		public bool ShowSymbol = true;
		public bool ShowLabel = true;

		// Symbol override. Unset values fall back to the layer's pen.
		public Color SymbolColor = Color.Empty;   // empty = the layer's colour
		public float SymbolWidth = 0;             // 0 = the layer's width
		public float SymbolScale = 1.0f;
		public DashStyle? SymbolDash = null;      // null = the layer's dash pattern

		// Label placement
		public LabelStyle TextStyle;              // null = the layer's text style
		public bool ManualPlacement;              // when set, use Offset as given
		public float Angle;
		/// <summary>
		/// With ManualPlacement off, Apply uses only Offset.X and the label keeps its own Y offset.
		/// </summary>
		public PointF Offset = PointF.Empty;

		/// <summary>
		/// Absolute world position the group's label is drawn at when it has been
		/// placed manually (<see cref="ManualPlacement"/>). Null keeps the default
		/// placement.
		/// </summary>
		public Point3D PositionOverride;

		/// <summary>
		/// Floats are compared exactly, so a SymbolScale of 1.0001 or an Offset of (0,1) already
		/// counts as edited.
		/// </summary>
		public bool IsDefault
		{
			get
			{
				return Visible && ShowSymbol && ShowLabel && SymbolColor.IsEmpty
					&& SymbolWidth == 0 && SymbolScale == 1f && !SymbolDash.HasValue
					&& TextStyle == null && !ManualPlacement && Offset.IsEmpty && Angle == 0 && PositionOverride == null;
			}
		}

		/// <summary>
		/// Resolve the pen to draw the group with: this group's settings over the
		/// layer's pen. A custom dash pattern is drawn as solid.
		/// </summary>
		public Pen ResolvePen(Pen layerPen)
		{
			// Each setting falls back from this group to layerPen and then to a fixed value:
			// SymbolWidth 0 with a null layerPen gives a black pen of width 1 with a solid dash.
			Color color = SymbolColor.IsEmpty ? (layerPen?.Color ?? Color.Black) : SymbolColor;
			float width = SymbolWidth > 0 ? SymbolWidth : (layerPen?.Width ?? 1f);
			// A non-positive width from either source is forced to 1, so a layer pen of width 0
			// still draws. A new Pen is created on each call, so the caller owns it and must
			// dispose it.
			Pen pen = new Pen(color, width > 0 ? width : 1f);
			DashStyle dash = SymbolDash ?? layerPen?.DashStyle ?? DashStyle.Solid;
			// A Custom dash needs a DashPattern, and none is copied from the layer pen, so Custom
			// is drawn as Solid.
			pen.DashStyle = (dash == DashStyle.Custom) ? DashStyle.Solid : dash;
			return pen;
		}

		/// <summary>Apply the group's label settings onto a built text label.</summary>
		public void Apply(TextLabel label)
		{
			if (label == null)
			{
				return;
			}

			// The label is hidden when the group is hidden or its label is off, while ShowText
			// follows only ShowLabel.
			label.Visible = Visible && ShowLabel;
			label.ShowText = ShowLabel;
			// With no group style, the label keeps the style it was built with.
			if (TextStyle != null)
			{
				label.Style = TextStyle.GetStyle();
			}
			label.Angle = Angle;

			if (ManualPlacement)
			{
				label.Offset = new PointF(Offset.X, Offset.Y);
				// A manually placed label also takes its stored absolute position.
				if (PositionOverride != null)
				{
					label.Position = new Point3D(PositionOverride.X, PositionOverride.Y, PositionOverride.Z);
				}
			}
			else
			{
				// Keep the automatic vertical offset, but honour a horizontal tweak
				label.Offset = new PointF(Offset.X, label.Offset.Y);
			}
		}

		/// <summary>Capture a built label's settings into the group.</summary>
		public void CaptureFrom(TextLabel label)
		{
			if (label == null)
			{
				return;
			}

			// Only text settings are read back; visibility, symbol settings, ManualPlacement and
			// PositionOverride keep their current values.
			ShowLabel = label.ShowText;
			TextStyle = label.Style?.GetStyle();
			Angle = label.Angle;
			Offset = new PointF(label.Offset.X, label.Offset.Y);
		}

		/// <summary>
		/// The clone gets a new Point3D for PositionOverride, so moving the copy's label does not
		/// move this instance's label.
		/// </summary>
		public BcGroupDisplay Clone()
		{
			return new BcGroupDisplay
			{
				Visible = Visible,
				ShowSymbol = ShowSymbol,
				ShowLabel = ShowLabel,
				SymbolColor = SymbolColor,
				SymbolWidth = SymbolWidth,
				SymbolScale = SymbolScale,
				SymbolDash = SymbolDash,
				TextStyle = TextStyle?.GetStyle(),
				ManualPlacement = ManualPlacement,
				Offset = new PointF(Offset.X, Offset.Y),
				Angle = Angle,
				PositionOverride = (PositionOverride == null) ? null : new Point3D(PositionOverride.X, PositionOverride.Y, PositionOverride.Z),
			};
		}

		/// <summary>
		/// Digest of the rendering settings, for draw-cache invalidation.
		/// </summary>
		public int Digest()
		{
			// This is a 17/31 rolling hash. The three booleans share one step as bits 1, 2 and 4,
			// so a visible group showing only its label adds 5, giving 17*31+5 = 532.
			int digest = 17;
			digest = digest * 31 + (Visible ? 1 : 0) + (ShowSymbol ? 2 : 0) + (ShowLabel ? 4 : 0);
			digest = digest * 31 + SymbolColor.ToArgb();
			digest = digest * 31 + SymbolWidth.GetHashCode();
			digest = digest * 31 + SymbolScale.GetHashCode();
			digest = digest * 31 + (SymbolDash.HasValue ? (int)SymbolDash.Value : -1);
			digest = digest * 31 + (ManualPlacement ? 1 : 0);
			digest = digest * 31 + Offset.GetHashCode();
			digest = digest * 31 + Angle.GetHashCode();
			// X and Y are mixed in only when an override is set; a null position adds nothing.
			if (PositionOverride != null)
			{
				digest = digest * 31 + PositionOverride.X.GetHashCode();
				digest = digest * 31 + PositionOverride.Y.GetHashCode();
			}

			// Style fields count only when a style override exists; a null BoxOutline or Font adds
			// 0.
			if (TextStyle != null)
			{
				digest = digest * 31 + TextStyle.TextColor.ToArgb();
				digest = digest * 31 + TextStyle.FillColor.ToArgb();
				digest = digest * 31 + TextStyle.TextOutline.ToArgb();
				digest = digest * 31 + (TextStyle.BoxOutline?.Color.ToArgb() ?? 0);
				digest = digest * 31 + TextStyle.Align;
				digest = digest * 31 + (TextStyle.Font?.GetHashCode() ?? 0);
			}

			return digest;
		}

		/// <summary>
		/// The value -1 encodes "no dash override", and ReadIniFile maps it back to null.
		/// </summary>
		private int DashToInt()
		{
			return SymbolDash.HasValue ? (int)SymbolDash.Value : -1;
		}

		public void WriteIniFile(StreamWriter fo, string section, string prefix)
		{
			// A non-empty prefix is given a trailing dot, so "Group1" and "Group1." both give keys
			// such as "Group1.Visible". An empty prefix writes bare keys.
			if (!string.IsNullOrEmpty(prefix) && !prefix.EndsWith("."))
				prefix += ".";

			fo.WriteLine(prefix + "Visible={0}", Visible);
			fo.WriteLine(prefix + "ShowSymbol={0}", ShowSymbol);
			fo.WriteLine(prefix + "ShowLabel={0}", ShowLabel);
			IniWriter.WriteColor(fo, prefix + "SymbolColor", SymbolColor);
			fo.WriteLine(prefix + "SymbolWidth={0}", SymbolWidth);
			fo.WriteLine(prefix + "SymbolScale={0}", SymbolScale);
			fo.WriteLine(prefix + "SymbolDash={0}", DashToInt());

			fo.WriteLine(prefix + "ManualPlacement={0}", ManualPlacement);
			fo.WriteLine(prefix + "OffsetX={0}", Offset.X);
			fo.WriteLine(prefix + "OffsetY={0}", Offset.Y);
			fo.WriteLine(prefix + "Angle={0}", Angle);
			// The HasPosition and HasStyle flags come before their optional blocks, so ReadIniFile
			// knows whether to read them.
			fo.WriteLine(prefix + "HasPosition={0}", PositionOverride != null);
			if (PositionOverride != null)
			{
				fo.WriteLine(prefix + "PositionX={0}", PositionOverride.X);
				fo.WriteLine(prefix + "PositionY={0}", PositionOverride.Y);
				fo.WriteLine(prefix + "PositionZ={0}", PositionOverride.Z);
			}

			fo.WriteLine(prefix + "HasStyle={0}", TextStyle != null);
			if (TextStyle != null)
			{
				TextStyle.WriteIniFile(fo, section, prefix + "Style");
			}
		}

		public void WriteIniFile(IniFile fi, string section, string prefix)
		{
			if (!string.IsNullOrEmpty(prefix) && !prefix.EndsWith("."))
				prefix += ".";

			fi.WriteBoolean(section, prefix + "Visible", Visible);
			fi.WriteBoolean(section, prefix + "ShowSymbol", ShowSymbol);
			fi.WriteBoolean(section, prefix + "ShowLabel", ShowLabel);
			fi.WriteColor(section, prefix + "SymbolColor", SymbolColor);
			fi.WriteDouble(section, prefix + "SymbolWidth", SymbolWidth);
			fi.WriteDouble(section, prefix + "SymbolScale", SymbolScale);
			fi.WriteInteger(section, prefix + "SymbolDash", DashToInt());

			fi.WriteBoolean(section, prefix + "ManualPlacement", ManualPlacement);
			fi.WriteDouble(section, prefix + "OffsetX", Offset.X);
			fi.WriteDouble(section, prefix + "OffsetY", Offset.Y);
			fi.WriteDouble(section, prefix + "Angle", Angle);

			fi.WriteBoolean(section, prefix + "HasPosition", PositionOverride != null);
			if (PositionOverride != null)
			{
				fi.WriteDouble(section, prefix + "PositionX", PositionOverride.X);
				fi.WriteDouble(section, prefix + "PositionY", PositionOverride.Y);
				fi.WriteDouble(section, prefix + "PositionZ", PositionOverride.Z);
			}

			fi.WriteBoolean(section, prefix + "HasStyle", TextStyle != null);
			if (TextStyle != null)
			{
				TextStyle.WriteIniFile(fi, section, prefix + "Style");
			}
		}

		public void ReadIniFile(IniFile fi, string section, string prefix)
		{
			if (!string.IsNullOrEmpty(prefix) && !prefix.EndsWith("."))
				prefix += ".";

			Visible = fi.ReadBoolean(section, prefix + "Visible", true);
			ShowSymbol = fi.ReadBoolean(section, prefix + "ShowSymbol", true);
			ShowLabel = fi.ReadBoolean(section, prefix + "ShowLabel", true);
			Color symbolColor = fi.ReadBgColor(section, prefix + "SymbolColor");
			// Any colour read back with zero alpha becomes Color.Empty, the "use the layer colour"
			// sentinel.
			SymbolColor = (symbolColor.A == 0) ? Color.Empty : symbolColor;
			SymbolWidth = (float)fi.ReadDouble(section, prefix + "SymbolWidth", 0);
			SymbolScale = (float)fi.ReadDouble(section, prefix + "SymbolScale", 1.0);
			int dash = fi.ReadInteger(section, prefix + "SymbolDash", -1);
			// Only the integers 0 to DashStyle.Custom (5) are accepted; -1 or any out-of-range
			// value becomes null, which means the layer's dash is used.
			SymbolDash = (dash >= 0 && dash <= (int)DashStyle.Custom) ? (DashStyle?)dash : null;

			ManualPlacement = fi.ReadBoolean(section, prefix + "ManualPlacement", false);
			Offset = new PointF((float)fi.ReadDouble(section, prefix + "OffsetX", 0), (float)fi.ReadDouble(section, prefix + "OffsetY", 0));
			Angle = (float)fi.ReadDouble(section, prefix + "Angle", 0);

			// The position keys are read only when HasPosition is true; otherwise the override is
			// cleared even if PositionX/Y/Z keys exist.
			PositionOverride = fi.ReadBoolean(section, prefix + "HasPosition", false)
				? new Point3D(fi.ReadDouble(section, prefix + "PositionX", 0), fi.ReadDouble(section, prefix + "PositionY", 0), fi.ReadDouble(section, prefix + "PositionZ", 0))
				: null;

			// A new LabelStyle is read into each time; when HasStyle is false the override is
			// cleared.
			bool hasStyle = fi.ReadBoolean(section, prefix + "HasStyle", false);
			if (hasStyle)
			{
				TextStyle = new LabelStyle();
				TextStyle.ReadIniFile(fi, section, prefix + "Style");
			}
			else
			{
				TextStyle = null;
			}
		}
	}
}
