using System.Drawing;

namespace EVRALIX.Visualization.Styles;

/// <summary>
/// Immutable material for solid Castle entities — the 3D counterpart of FillStyle and PenStyle.
/// Color is the default/base color used when UseVertexColors is false (or alpha handling needs
/// a baseline). Lit toggles per-face Lambert shading in the shader. Translucent objects (e.g.
/// bathytherm isosurfaces) are expressed via Color.A &lt; 254 and are rendered in the pipeline's
/// separate alpha-blended pass with depth-write disabled.
/// </summary>
/// <param name="Color">Base solid color; alpha matters for translucent entities.</param>
/// <param name="UseVertexColors">When true, per-vertex or per-instance colors drive tint; Color becomes a
/// fallback/baseline.</param>
/// <param name="Lit">True enables per-face Lambert shading; false renders flat-colored.</param>
/// <param name="Ambient">Ambient factor (Phong-Blinn) when Lit is true.</param>
/// <param name="Diffuse">Diffuse factor (Phong-Blinn) when Lit is true.</param>
/// <param name="Specular">Specular factor (Phong-Blinn) when Lit is true.</param>
/// <param name="Shininess">Specular exponent; ignored when Lit is false.</param>
/// <param name="TwoPassDepth">When Color.A &lt; 254: two-pass alpha compositing — front-face fill-only then back-face.</param>
/// <param name="DepthBias">Polygon-offset bias; 0 disables.</param>
/// <param name="Wireframe">When true, render tagged edge lines in a follow-on wireframe pass.</param>
/// <param name="Cull">True enables back-face culling; default false.</param>
public readonly record struct MaterialStyle(
    Color Color,
    bool UseVertexColors = false,
    bool Lit = false,
    float Ambient = 0.2f,
    float Diffuse = 0.7f,
    float Specular = 0.4f,
    float Shininess = 32f,
    bool TwoPassDepth = false,
    int DepthBias = 0,
    bool Wireframe = false,
    bool Cull = false);
