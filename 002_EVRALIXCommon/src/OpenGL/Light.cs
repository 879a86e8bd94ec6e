/*
 * Holds a single OpenGL light, Light0, as static state shared by the whole program. Every setter
 * ends in Setup, which writes that state to the GL, so any change needs a current GL context.
 * Colour properties are percentages of the RGB components, and Position, Azimuth, Altitude and
 * SetPosition convert between a direction vector and compass angles. WriteIniFile and ReadIniFile
 * save and restore the state as comma-separated lists, and the read ends in SetPosition so the
 * loaded values reach the GL.
 */
using System;

using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;

namespace EVRALIX.Common.OpenGL
{
  /// <summary>
  /// Управление источником света
  /// </summary>
  public class Light
  {
    #region Local Vars
    // Light
    protected static bool m_light_on = false;

    /// <summary>
    /// A fourth component of 0 makes Light0 directional, shining from this direction.
    /// </summary>
    protected static float[] m_position = new float[4] { 1, -1, 5, 0 };
    protected static float[] m_global_ambient = new float[4] { 0.5f, 0.5f, 0.5f, 1 };

    protected static float[] m_ambient = new float[4] { 0, 0, 0, 1 };
    protected static float[] m_diffuse = new float[4] { 1, 1, 1, 1 };
    protected static float[] m_specular = new float[4] { 1, 1, 1, 1 };
    #endregion LocalVars


    #region Методы доступа
    public static bool LightOn
    {
      get { return m_light_on; }
      set { m_light_on = value; Setup(); }
    }

    /// <summary>
    /// Percent of the red component, so 0.5 reads as 50; setting writes value/100 to red, green and
    /// blue and keeps alpha. Ambient, Diffuse and Specular map the same way.
    /// </summary>
    public static float GlobalAmbient
    {
      get { return 100 * m_global_ambient[0]; }
      set
      {
        double d = 0.01 * value;
        for (int i = 0; i < 3; ++i)
        {
          m_global_ambient[i] = (float)d;
        }
        Setup();
      }
    }

    public static float Ambient
    {
      get { return 100 * m_ambient[0]; }
      set
      {
        double d = 0.01 * value;
        for (int i = 0; i < 3; ++i)
        {
          m_ambient[i] = (float)d;
        }
        Setup();
      }
    }

    public static float Diffuse
    {
      get { return 100 * m_diffuse[0]; }
      set
      {
        double d = 0.01 * value;
        for (int i = 0; i < 3; ++i)
        {
          m_diffuse[i] = (float)d;
        }
        Setup();
      }
    }
    public static float Specular
    {
      get { return 100 * m_specular[0]; }
      set
      {
        double d = 0.01 * value;
        for (int i = 0; i < 3; ++i)
        {
          m_specular[i] = (float)d;
        }
        Setup();
      }
    }

    /// <summary>
    /// Setting builds a new array with w = 0, so the light stays directional.
    /// </summary>
    public static Vector3 Position
    {
      get { return new Vector3(m_position[0], m_position[1], m_position[2]); }
      set
      {
        m_position = new float[4] { value.X, value.Y, value.Z, 0 };
        Setup();
      }
    }

    /// <summary>
    /// Bearing in degrees, 0 along +Y and 90 along +X, wrapped to [0, 360). For the default (1, −1,
    /// 5), atan2 gives −45°, so 90 + 45 = 135.
    /// </summary>
    public static float Azimuth
    {
      get
      {
        Vector3 v = new Vector3(m_position[0], m_position[1], m_position[2]);
        float f = (float)(90 - (Math.Atan2(v.Y, v.X) * 180 / Math.PI));
        while (f < 0) f += 360;
        if (float.IsNaN(f)) f = 0;
        return f;
      }
    }

    /// <summary>
    /// Elevation from asin(z / length): the default (1, −1, 5) gives 5 / 5.196 ≈ 0.962, about
    /// 74.2°. Negative values such as −30 come back as 330, which SetPosition maps to the same
    /// vector; a zero vector gives NaN and reads as 0.
    /// </summary>
    public static float Altitude
    {
      get
      {
        Vector3 v = new Vector3(m_position[0], m_position[1], m_position[2]);
        float f = (float)((Math.Asin(v.Z / v.Length)) * 180 / Math.PI);
        while (f < 0) f += 360;
        if (float.IsNaN(f)) f = 0;
        return f;
      }
    }
    #endregion Методы доступа

    #region Методы
    /// <summary>
    /// Настроить свет, после изменения цвета
    /// </summary>
    private static void Setup()
    {
      // With the light on, this enables depth test, normalisation and smooth shading, loads all
      // colours and the position into Light0, and resets the material to fixed defaults with
      // ColorMaterial off. Material.Setup therefore has to run after any light change to keep an
      // object's material. GL transforms the position by the modelview matrix current at this
      // call.
      if (m_light_on)
      {
        GL.Enable(EnableCap.DepthTest);
        GL.Enable(EnableCap.Normalize);
        GL.ShadeModel(ShadingModel.Smooth);

        GL.LightModel(LightModelParameter.LightModelAmbient, m_global_ambient);
        // Specular highlights use the real eye position instead of a direction along −Z.
        GL.LightModel(LightModelParameter.LightModelLocalViewer, 1);

        GL.Light(LightName.Light0, LightParameter.Position, m_position);
        GL.Light(LightName.Light0, LightParameter.Ambient, m_ambient);
        GL.Light(LightName.Light0, LightParameter.Diffuse, m_diffuse);
        GL.Light(LightName.Light0, LightParameter.Specular, m_specular);

        GL.Enable(EnableCap.Light0);
        GL.Enable(EnableCap.Lighting);

        GL.Disable(EnableCap.ColorMaterial);

        /// Material defaults
        GL.Material(MaterialFace.FrontAndBack, MaterialParameter.Ambient, new float[4] { 0.2f, 0.2f, 0.2f, 1 });
        GL.Material(MaterialFace.FrontAndBack, MaterialParameter.Diffuse, new float[4] { 0.7f, 0.7f, 0.7f, 1 });
        GL.Material(MaterialFace.FrontAndBack, MaterialParameter.Specular, new float[4] { 0.4f, 0.4f, 0.4f, 1 });
        GL.Material(MaterialFace.FrontAndBack, MaterialParameter.Shininess, 32f);

      }
      else
      {
        // Turning the light off only disables Light0 and lighting; normalisation and depth test
        // stay enabled.
        GL.Disable(EnableCap.Light0);
        GL.Disable(EnableCap.Lighting);
      }
    }
    /// <summary>
    /// Установить положение источника
    /// </summary>
    public static void SetPosition(float azimuth, float altitude)
    {
      // Builds a unit vector from the angles: z = sin(altitude), and the horizontal part h =
      // cos(altitude) gives x = h·sin(azimuth) and y = h·cos(azimuth). Azimuth 90 with altitude 0
      // yields (1, 0, 0); the fourth component is kept.
      float r = 1;
      double grad = Math.PI / 180;
      double a = grad * altitude;
      double xy = r * Math.Cos(a);
      m_position[2] = (float)(r * Math.Sin(a));
      a = grad * (90 - azimuth);
      m_position[1] = (float)(xy * Math.Sin(a));
      m_position[0] = (float)(xy * Math.Cos(a));
      Setup();
    }

    /// <summary>
    /// Запись данных в ini-файл
    /// </summary>
    public static void WriteIniFile(System.IO.StreamWriter fo, string Section, string prefix = "")
    {
      if (!string.IsNullOrEmpty(prefix) && !prefix.EndsWith(".")) prefix += ".";
      // Writes one LightOn line and four lines of four numbers, the layout ReadIniFile parses.
      // Invariant culture keeps '.' as the decimal mark so it cannot clash with the ',' separator,
      // and Substring drops the trailing comma.
      fo.WriteLine("LightOn={0}", m_light_on);
      string s = "";
      for (int i = 0; i < m_position.Length; ++i)
      {
        s += m_position[i].ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
      }
      fo.WriteLine("Position={0}", s.Substring(0, s.Length - 1));
      s = "";
      for (int i = 0; i < m_global_ambient.Length; ++i)
      {
        s += m_global_ambient[i].ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
      }
      fo.WriteLine("GlobalAmbient={0}", s.Substring(0, s.Length - 1));
      s = "";
      for (int i = 0; i < m_ambient.Length; ++i)
      {
        s += m_ambient[i].ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
      }
      fo.WriteLine("Ambient={0}", s.Substring(0, s.Length - 1));
      s = "";
      for (int i = 0; i < m_diffuse.Length; ++i)
      {
        s += m_diffuse[i].ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
      }
      fo.WriteLine("Diffuse={0}", s.Substring(0, s.Length - 1));
      s = "";
      for (int i = 0; i < m_specular.Length; ++i)
      {
        s += m_specular[i].ToString(System.Globalization.CultureInfo.InvariantCulture) + ",";
      }
      fo.WriteLine("Specular={0}", s.Substring(0, s.Length - 1));
    }
    /// <summary>
    /// Чтение данных из ini-файла
    /// </summary>
    public static void ReadIniFile(SystemHelpers.IniFile fi, string Section, string prefix = "")
    {
      if (!string.IsNullOrEmpty(prefix) && !prefix.EndsWith(".")) prefix += ".";
      m_light_on = fi.ReadBoolean(Section, "LightOn", false);
      string ss = fi.ReadString(Section, "Position", "");
      string[] parts = ss.Split(new char[] { ',' });
      // A missing key reads as an empty string, which splits into one part and leaves the array as
      // it was. Extra parts are ignored, and a part that fails to parse keeps its old value.
      if (parts.Length >= m_position.Length)
      {
        for (int i = 0; i < m_position.Length; ++i)
        {
          m_position[i] = float.TryParse(parts[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float v) ? v : m_position[i];
        }
      }
      ss = fi.ReadString(Section, "GlobalAmbient", "");
      parts = ss.Split(new char[] { ',' });
      if (parts.Length >= m_global_ambient.Length)
      {
        for (int i = 0; i < m_global_ambient.Length; ++i)
        {
          m_global_ambient[i] = float.TryParse(parts[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float v) ? v : m_global_ambient[i];
        }
      }
      ss = fi.ReadString(Section, "Ambient", "");
      parts = ss.Split(new char[] { ',' });
      if (parts.Length >= m_ambient.Length)
      {
        for (int i = 0; i < m_ambient.Length; ++i)
        {
          m_ambient[i] = float.TryParse(parts[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float v) ? v : m_ambient[i];
        }
      }
      ss = fi.ReadString(Section, "Diffuse", "");
      parts = ss.Split(new char[] { ',' });
      if (parts.Length >= m_diffuse.Length)
      {
        for (int i = 0; i < m_diffuse.Length; ++i)
        {
          m_diffuse[i] = float.TryParse(parts[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float v) ? v : m_diffuse[i];
        }
      }
      ss = fi.ReadString(Section, "Specular", "");
      parts = ss.Split(new char[] { ',' });
      if (parts.Length >= m_specular.Length)
      {
        for (int i = 0; i < m_specular.Length; ++i)
        {
          m_specular[i] = float.TryParse(parts[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float v) ? v : m_specular[i];
        }
      }
      // Recomputing the position from its own angles scales it to unit length and ends in Setup,
      // applying LightOn and the colours. A stored zero vector reads as azimuth 90, altitude 0 and
      // becomes (1, 0, 0).
      SetPosition(Azimuth, Altitude);
    }
    #endregion Методы
  }
}
