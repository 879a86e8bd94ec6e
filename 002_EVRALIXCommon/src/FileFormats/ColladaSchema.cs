/*
 * Maps a COLLADA document onto plain classes that XmlSerializer fills and writes back. Load and
 * Save move a whole document at once. Every library element lands in the root's mixed Items array,
 * so readers must pick entries out by type. List-valued element text (float arrays, matrices,
 * colours) passes through a Text property. That property parses into a double[] Values on read and
 * formats Values back on write, so only Values needs to be touched in code.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

// The COLLADA 1.4.1 document classes that ColladaModel reads (.dae files): geometries with their
// float sources, vertices and triangles; visual scenes and library nodes with their matrices and
// geometry/node instances and material bindings; materials and their effects' lambert/constant
// colours. Elements not listed here are skipped when a file is read. Names follow the schema's
// element names, as ColladaModel uses them.
namespace EVRALIX.Common.FileFormats
{
    /// <summary>
    /// The root must be a COLLADA element in this namespace; a document with another root name or
    /// namespace is not read.
    /// </summary>
    [XmlRoot("COLLADA", Namespace = COLLADA.Ns)]
    public class COLLADA
    {
        public const string Ns = "http://www.collada.org/2005/11/COLLADASchema";

        /// <summary>
        /// The field keeps this initializer when the file has no version attribute, and a new
        /// document saves as 1.4.1.
        /// </summary>
        [XmlAttribute] public string version = "1.4.1";

        /// <summary>
        /// XmlSerializer builds the object through its default constructor, so a file without an
        /// asset element still leaves this default asset in place.
        /// </summary>
        public asset asset = new asset();

        /// <summary>
        /// Each library element becomes one entry, in file order, with its type chosen by the
        /// element name. Two library_geometries elements give two entries, so readers should gather
        /// every entry of a type, not just the first.
        /// </summary>
        [XmlElement("library_geometries", typeof(library_geometries))]
        [XmlElement("library_visual_scenes", typeof(library_visual_scenes))]
        [XmlElement("library_nodes", typeof(library_nodes))]
        [XmlElement("library_materials", typeof(library_materials))]
        [XmlElement("library_effects", typeof(library_effects))]
        public object[] Items;

        /// <summary>
        /// A new serializer is built on each call. Malformed XML or an unparsable number throws out
        /// of Deserialize, and the using block still closes the file.
        /// </summary>
        public static COLLADA Load(string fileName)
        {
            using (var stream = File.OpenRead(fileName))
                return (COLLADA)new XmlSerializer(typeof(COLLADA)).Deserialize(stream);
        }

        public void Save(string fileName)
        {
            // File.Create truncates an existing file before writing.
            using (var stream = File.Create(fileName))
                new XmlSerializer(typeof(COLLADA)).Serialize(stream, this);
        }

        /// <summary>Numbers of a list element's text (xs:list of doubles).</summary>
        internal static double[] ParseList(string text)
        {
            // Empty or blank text gives an empty array rather than null, so Values is never null
            // after a read.
            if (string.IsNullOrWhiteSpace(text)) return new double[0];
            // Runs of whitespace count as one separator, so "1  2\n3" gives {1, 2, 3}. The
            // invariant culture keeps "0.5" parsing on any locale. A token that is not a number
            // throws FormatException.
            return text.Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                       .Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        }

        internal static string FormatList(double[] values)
        {
            // The "R" format round-trips each double, so Save then Load gives back the same
            // values; {1, 0.5} is written as "1 0.5".
            return values == null ? "" : string.Join(" ", values.Select(v => v.ToString("R", CultureInfo.InvariantCulture)));
        }
    }

    public class asset
    {
        /// <summary>
        /// Stays null unless the file has a unit element.
        /// </summary>
        public assetUnit unit;
        public UpAxisType up_axis = UpAxisType.Y_UP;
    }

    public class assetUnit
    {
        [XmlAttribute] public double meter = 1.0;
        [XmlAttribute(DataType = "NMTOKEN")] public string name = "meter";
    }

    public enum UpAxisType
    {
        /// <summary>
        /// XmlSerializer matches the element text to these names exactly, so the casing must stay
        /// as written.
        /// </summary>
        X_UP,
        Y_UP,
        Z_UP
    }

    public class library_geometries
    {
        [XmlElement("geometry")] public geometry[] geometry;
    }

    public class geometry
    {
        [XmlAttribute] public string id;
        [XmlAttribute] public string name;
        /// <summary>
        /// Only mesh is mapped; a geometry of any other kind leaves Item null.
        /// </summary>
        [XmlElement("mesh", typeof(mesh))] public object Item;
    }

    public class mesh
    {
        [XmlElement("source")] public source[] source;
        public vertices vertices;
        /// <summary>
        /// Only triangles primitives are kept; other primitive lists leave this array null or empty
        /// of them.
        /// </summary>
        [XmlElement("triangles", typeof(triangles))] public object[] Items;
    }

    public class source
    {
        [XmlAttribute] public string id;
        [XmlAttribute] public string name;
        [XmlElement("float_array", typeof(float_array))] public object Item;
    }

    public class float_array
    {
        [XmlAttribute] public string id;
        /// <summary>
        /// The count is read and written as given; nothing here derives it from Values.
        /// </summary>
        [XmlAttribute] public ulong count;
        [XmlIgnore] public double[] Values = new double[0];
        /// <summary>
        /// Setting this parses into Values and getting it formats Values, so the XML text and the
        /// numbers stay in step.
        /// </summary>
        [XmlText] public string Text { get => COLLADA.FormatList(Values); set => Values = COLLADA.ParseList(value); }
    }

    public class vertices
    {
        [XmlAttribute] public string id;
        [XmlElement("input")] public InputLocal[] input;
    }

    public class InputLocal
    {
        [XmlAttribute] public string semantic;
        [XmlAttribute] public string source;
    }

    public class InputLocalOffset
    {
        [XmlAttribute] public string semantic;
        [XmlAttribute] public string source;
        [XmlAttribute] public ulong offset;
        [XmlAttribute] public ulong set;
        /// <summary>
        /// By the XmlSerializer Specified convention, set is written only when this is true, and a
        /// read sets it when the attribute is present.
        /// </summary>
        [XmlIgnore] public bool setSpecified;
    }

    public class triangles
    {
        [XmlAttribute] public string name;
        [XmlAttribute] public ulong count;
        [XmlAttribute] public string material;
        [XmlElement("input")] public InputLocalOffset[] input;
        /// <summary>
        /// The index list is kept as the raw text of the p element and is not parsed here.
        /// </summary>
        public string p;
    }

    public class matrix
    {
        [XmlAttribute] public string sid;
        [XmlIgnore] public double[] Values = new double[0];
        /// <summary>
        /// By the COLLADA standard a matrix holds 16 numbers in row-major order.
        /// </summary>
        [XmlText] public string Text { get => COLLADA.FormatList(Values); set => Values = COLLADA.ParseList(value); }
    }

    public class library_visual_scenes
    {
        [XmlElement("visual_scene")] public visual_scene[] visual_scene;
    }

    public class visual_scene
    {
        [XmlAttribute] public string id;
        [XmlAttribute] public string name;
        [XmlElement("node")] public node[] node;
    }

    public class library_nodes
    {
        [XmlElement("node")] public node[] node;
    }

    public class node
    {
        [XmlAttribute] public string id;
        [XmlAttribute] public string name;
        [XmlAttribute] public string sid;
        /// <summary>The node's transforms; of them only matrices are kept.</summary>
        [XmlElement("matrix", typeof(matrix))] public object[] Items;
        [XmlElement("instance_geometry")] public instance_geometry[] instance_geometry;
        [XmlElement("instance_node")] public InstanceWithExtra[] instance_node;
        /// <summary>
        /// Child nodes need a name other than node, because C# forbids a member with the same name
        /// as its enclosing type.
        /// </summary>
        [XmlElement("node")] public node[] node1;
    }

    public class InstanceWithExtra
    {
        [XmlAttribute(DataType = "anyURI")] public string url;
        [XmlAttribute] public string name;
    }

    public class instance_geometry
    {
        [XmlAttribute(DataType = "anyURI")] public string url;
        [XmlAttribute] public string name;
        public bind_material bind_material;
    }

    public class bind_material
    {
        /// <summary>
        /// The technique_common element wraps the list of instance_material elements.
        /// </summary>
        [XmlArrayItem("instance_material", IsNullable = false)] public instance_material[] technique_common;
    }

    public class instance_material
    {
        [XmlAttribute] public string symbol;
        [XmlAttribute(DataType = "anyURI")] public string target;
    }

    public class library_materials
    {
        [XmlElement("material")] public material[] material;
    }

    public class material
    {
        [XmlAttribute] public string id;
        [XmlAttribute] public string name;
        public instance_effect instance_effect;
    }

    public class instance_effect
    {
        [XmlAttribute(DataType = "anyURI")] public string url;
    }

    public class library_effects
    {
        [XmlElement("effect")] public effect[] effect;
    }

    public class effect
    {
        [XmlAttribute] public string id;
        [XmlAttribute] public string name;
        [XmlElement("profile_COMMON", typeof(effectFx_profile_abstractProfile_COMMON))] public object[] Items;
    }

    public class effectFx_profile_abstractProfile_COMMON
    {
        public effectFx_profile_abstractProfile_COMMONTechnique technique;
    }

    public class effectFx_profile_abstractProfile_COMMONTechnique
    {
        [XmlAttribute] public string sid;
        [XmlElement("lambert", typeof(effectFx_profile_abstractProfile_COMMONTechniqueLambert))]
        [XmlElement("constant", typeof(effectFx_profile_abstractProfile_COMMONTechniqueConstant))]
        public object Item;
    }

    public class effectFx_profile_abstractProfile_COMMONTechniqueLambert
    {
        public common_color_or_texture_type emission;
        public common_color_or_texture_type ambient;
        public common_color_or_texture_type diffuse;
        public common_color_or_texture_type reflective;
        public common_color_or_texture_type transparent;
    }

    public class effectFx_profile_abstractProfile_COMMONTechniqueConstant
    {
        public common_color_or_texture_type emission;
        public common_color_or_texture_type reflective;
        public common_color_or_texture_type transparent;
    }

    public class common_color_or_texture_type
    {
        /// <summary>
        /// Only a plain colour is mapped; a texture leaves Item null.
        /// </summary>
        [XmlElement("color", typeof(common_color_or_texture_typeColor))] public object Item;
    }

    public class common_color_or_texture_typeColor
    {
        [XmlAttribute] public string sid;
        [XmlIgnore] public double[] Values = new double[0];
        [XmlText] public string Text { get => COLLADA.FormatList(Values); set => Values = COLLADA.ParseList(value); }
    }
}
