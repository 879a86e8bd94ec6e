// Stand-in for OpenTK 4's OpenTK.Graphics.OpenGL enums: only the types and members the project
// names (plus what GLShaderProgram and GLMapRenderer of folder 005 use). Their values are the OpenGL
// constants, so GL.cs hands them on to OpenTK 1.1 by number.
namespace OpenTK.Graphics.OpenGL
{
    /// <summary>
    /// Enum.Parse, Enum.GetValues and ToString see only the members listed in these enums, while
    /// OpenTK's enums hold every constant of their group. A cast from any other number still goes
    /// through, but it prints as that number.
    /// </summary>
    public enum All
    {
        Linear = 0x2601,
    }

    public enum ArrayCap
    {
        ColorArray = 0x8076,
        NormalArray = 0x8075,
        TextureCoordArray = 0x8078,
        VertexArray = 0x8074,
    }

    [Flags]
    public enum AttribMask
    {
        AllAttribBits = unchecked((int)0xFFFFFFFF),
        EnableBit = 0x2000,
    }

    public enum BlendingFactor
    {
        SrcAlpha = 0x0302,
        OneMinusSrcAlpha = 0x0303,
    }

    public enum BufferTarget
    {
        ArrayBuffer = 0x8892,
        ElementArrayBuffer = 0x8893,
    }

    public enum BufferUsageHint
    {
        StaticDraw = 0x88E4,
        StreamDraw = 0x88E0,
    }

    [Flags]
    public enum ClearBufferMask
    {
        ColorBufferBit = 0x4000,
        DepthBufferBit = 0x0100,
    }

    [Flags]
    public enum ClientAttribMask
    {
        ClientVertexArrayBit = 2,
    }

    public enum ColorMaterialParameter
    {
        AmbientAndDiffuse = 0x1602,
    }

    public enum ColorPointerType
    {
        Float = 0x1406,
    }

    public enum CullFaceMode
    {
        Back = 0x0405,
        Front = 0x0404,
    }

    public enum DepthFunction
    {
        Equal = 0x0202,
        Lequal = 0x0203,
        Less = 0x0201,
    }

    public enum DrawElementsType
    {
        UnsignedInt = 0x1405,
    }

    public enum EnableCap
    {
        Blend = 0x0BE2,
        ColorMaterial = 0x0B57,
        CullFace = 0x0B44,
        DepthTest = 0x0B71,
        Dither = 0x0BD0,
        Light0 = 0x4000,
        Lighting = 0x0B50,
        LineSmooth = 0x0B20,
        LineStipple = 0x0B24,
        Multisample = 0x809D,
        Normalize = 0x0BA1,
        PointSmooth = 0x0B10,
        PointSprite = 0x8861,
        PolygonOffsetFill = 0x8037,
        ProgramPointSize = 0x8642,
        ScissorTest = 0x0C11,
        StencilTest = 0x0B90,
        Texture2D = 0x0DE1,
        VertexProgramPointSize = 0x8642,
    }

    /// <summary>
    /// Only NoError has a name here. Any failing result that GetError casts, such as an
    /// invalid-enum error, comes back as an unnamed value, whereas OpenTK names each error code.
    /// </summary>
    public enum ErrorCode
    {
        NoError = 0,
    }

    public enum FramebufferAttachment
    {
        ColorAttachment0 = 0x8CE0,
        DepthAttachment = 0x8D00,
    }

    /// <summary>
    /// Only the complete status has a name. Any incomplete status that CheckFramebufferStatus casts
    /// is an unnamed value here, unlike in OpenTK.
    /// </summary>
    public enum FramebufferErrorCode
    {
        FramebufferComplete = 0x8CD5,
    }

    public enum FramebufferTarget
    {
        Framebuffer = 0x8D40,
    }

    public enum FrontFaceDirection
    {
        Ccw = 0x0901,
    }

    public enum GetPName
    {
        MajorVersion = 0x821B,
        MaxTextureSize = 0x0D33,
        MinorVersion = 0x821C,
        ModelviewMatrix = 0x0BA6,
        ProjectionMatrix = 0x0BA7,
        Viewport = 0x0BA2,
    }

    public enum GetProgramParameterName
    {
        LinkStatus = 0x8B82,
    }

    public enum LightModelParameter
    {
        LightModelAmbient = 0x0B53,
        LightModelLocalViewer = 0x0B51,
        LightModelTwoSide = 0x0B52,
    }

    public enum LightName
    {
        Light0 = 0x4000,
    }

    public enum LightParameter
    {
        Ambient = 0x1200,
        Diffuse = 0x1201,
        Position = 0x1203,
        Specular = 0x1202,
    }

    public enum ListMode
    {
        Compile = 0x1300,
        CompileAndExecute = 0x1301,
    }

    public enum MaterialFace
    {
        Back = 0x0405,
        Front = 0x0404,
        FrontAndBack = 0x0408,
    }

    public enum MaterialParameter
    {
        Ambient = 0x1200,
        Diffuse = 0x1201,
        Emission = 0x1600,
        Shininess = 0x1601,
        Specular = 0x1202,
    }

    public enum MatrixMode
    {
        Modelview = 0x1700,
        Projection = 0x1701,
    }

    public enum NormalPointerType
    {
        Float = 0x1406,
    }

    public enum PixelFormat
    {
        Bgr = 0x80E0,
        Bgra = 0x80E1,
        Rgba = 0x1908,
    }

    public enum PixelInternalFormat
    {
        Rgba = 0x1908,
    }

    public enum PixelStoreParameter
    {
        UnpackRowLength = 0x0CF2,
    }

    public enum PixelType
    {
        UnsignedByte = 0x1401,
    }

    public enum PolygonMode
    {
        Fill = 0x1B02,
        Line = 0x1B01,
    }

    public enum PrimitiveType
    {
        LineLoop = 2,
        LineStrip = 3,
        Lines = 1,
        Points = 0,
        Polygon = 9,
        QuadStrip = 8,
        Quads = 7,
        TriangleFan = 6,
        Triangles = 4,
    }

    public enum RenderbufferStorage
    {
        DepthComponent = 0x1902,
    }

    public enum RenderbufferTarget
    {
        Renderbuffer = 0x8D41,
    }

    public enum ShaderParameter
    {
        CompileStatus = 0x8B81,
    }

    public enum ShaderType
    {
        FragmentShader = 0x8B30,
        VertexShader = 0x8B31,
    }

    public enum ShadingModel
    {
        Smooth = 0x1D01,
    }

    public enum StringName
    {
        Renderer = 0x1F01,
        ShadingLanguageVersion = 0x8B8C,
        Vendor = 0x1F00,
        Version = 0x1F02,
    }

    public enum TexCoordPointerType
    {
        Float = 0x1406,
    }

    public enum TextureEnvMode
    {
        Modulate = 0x2100,
    }

    public enum TextureEnvParameter
    {
        TextureEnvMode = 0x2200,
    }

    public enum TextureEnvTarget
    {
        TextureEnv = 0x2300,
    }

    public enum TextureMagFilter
    {
        Linear = 0x2601,
    }

    public enum TextureMinFilter
    {
        Linear = 0x2601,
        Nearest = 0x2600,
    }

    public enum TextureParameterName
    {
        TextureMagFilter = 0x2800,
        TextureMinFilter = 0x2801,
        TextureWrapS = 0x2802,
        TextureWrapT = 0x2803,
    }

    public enum TextureTarget
    {
        Texture2D = 0x0DE1,
    }

    public enum TextureWrapMode
    {
        ClampToEdge = 0x812F,
    }

    public enum TriangleFace
    {
        FrontAndBack = 0x0408,
    }

    public enum VertexAttribPointerType
    {
        Float = 0x1406,
    }

    public enum VertexPointerType
    {
        Float = 0x1406,
    }
}
