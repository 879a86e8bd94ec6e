/*
 * Holds one object's OpenGL material as percentages and applies it with Setup, which takes effect
 * only while both this material and the static Light are switched on. The colour and shininess
 * setters only store values and mark the material modified. Nothing reaches the GL until Setup
 * runs, which also clears that mark.
 */
using System;
using OpenTK.Graphics.OpenGL;

namespace EVRALIX.Common.OpenGL
{
  public class Material
  {
    #region Local Vars
    protected float[] m_specular = new float[4] { 0.2f, 0.2f, 0.2f, 1 };
    protected float[] m_ambient = new float[4] { 0.2f, 0.2f, 0.2f, 1 };
    protected float[] m_diffuse = new float[4] { 0.6f, 0.6f, 0.6f, 1 };
    protected int m_shinines = 30;
    protected float[] m_emission = new float[4] { 0, 0, 0, 1 };
    // Mode
    protected bool m_material_on = true;
    protected bool m_modified;
    #endregion //Local Vars

    #region Методы доступа
    public int Shinines
    {
      get { return m_shinines; }
      set { m_shinines = value; m_modified = true; }
    }
    /// <summary>
    /// Percent of the red component, truncated to int; setting writes value/100 to red, green and
    /// blue and keeps alpha, so Specular = 40 stores 0.4. Ambient, Diffuse and Emission work the
    /// same way.
    /// </summary>
    public int Specular
    {
      get { return (int)(100 * m_specular[0]); }
      set
      {
        double d = 0.01 * value;
        for (int i = 0; i < 3; ++i)
        {
          m_specular[i] = (float)d;
        }
        m_modified = true;
      }
    }
    public int Ambient
    {
      get { return (int)(100 * m_ambient[0]); }
      set
      {
        double d = 0.01 * value;
        for (int i = 0; i < 3; ++i)
        {
          m_ambient[i] = (float)d;
        }
        m_modified = true;
      }
    }
    public int Diffuse
    {
      get { return (int)(100 * m_diffuse[0]); }
      set
      {
        double d = 0.01 * value;
        for (int i = 0; i < 3; ++i)
        {
          m_diffuse[i] = (float)d;
        }
        m_modified = true;
      }
    }
    public int Emission
    {
      get { return (int)(100 * m_emission[0]); }
      set
      {
        double d = 0.01 * value;
        for (int i = 0; i < 3; ++i)
        {
          m_emission[i] = (float)d;
        }
        m_modified = true;
      }
    }
    /// <summary>
    /// Changing this does not mark the material modified; it is read on the next Setup.
    /// </summary>
    public bool UseMaterial
    {
      get { return m_material_on; }
      set { m_material_on = value; }
    }
    #endregion Методы доступа

    public void Setup()
    {
      // Colour tracking makes ambient and diffuse follow the current glColor, while specular,
      // emission and shininess apply to front faces only. Otherwise colour tracking and
      // normalisation are switched off, even when lighting is on.
      if (m_material_on && Light.LightOn)
      {
        GL.Enable(EnableCap.ColorMaterial);
        GL.ColorMaterial(MaterialFace.FrontAndBack, ColorMaterialParameter.AmbientAndDiffuse);
        GL.Material(MaterialFace.FrontAndBack, MaterialParameter.Diffuse, m_diffuse);
        GL.Material(MaterialFace.FrontAndBack, MaterialParameter.Ambient, m_ambient);
        GL.Material(MaterialFace.Front, MaterialParameter.Specular, m_specular);
        GL.Material(MaterialFace.Front, MaterialParameter.Emission, m_emission);
        GL.Material(MaterialFace.Front, MaterialParameter.Shininess, m_shinines);
        GL.Enable(EnableCap.Normalize);
        GL.ShadeModel(ShadingModel.Smooth);
      }
      else
      {
        GL.Disable(EnableCap.ColorMaterial);
        GL.Disable(EnableCap.Normalize);
      }
      m_modified = false;
    }
  }
}
