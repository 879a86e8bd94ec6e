/*
 * Builds a conformal map between a polygon read from file and an image region whose sides meet at
 * the polygon's marked corners, then maps points of that image region back onto the polygon. A
 * single GridGen object carries all state. The pipeline reads the parameter and vertex files,
 * orients and thins the outline, and records the corners. It then triangulates, turns each
 * interior diagonal into a quadrilateral, and solves one unknown per quadrilateral so that the
 * images under the sc transform reproduce each quadrilateral's cross-ratio. The solved prevertices
 * give image coordinates, per-quadrilateral affine constants and point-location polygons, which
 * map_point and the generate_grid overloads use; each step reads fields set by earlier steps, so
 * the call order matters.
 */
using EVRALIX.Common.Geometry;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TriangleNet.Geometry;

namespace GridPlus
{
  /// <summary>
  /// Holds the inputs, the triangulation, the solved prevertices and both sets of transform
  /// constants; the static methods fill these fields in pipeline order and later lookups read them
  /// back.
  /// </summary>
  public class GridGen
  {
    public string prmfname;
    public string datafname;
    /// <summary>
    /// Filled by calculate_newzs with the corner count and the x and y of each corner in the image
    /// region, after alignment.
    /// </summary>
    public int nrect;
    public double[] xrect;
    public double[] yrect;
    /// <summary>
    /// Bounding box of the input vertices, taken after any reversal; it sets the thinning tolerance
    /// in gridgen_first_check.
    /// </summary>
    public double xmin, ymin, xmax, ymax;
    /// <summary>
    /// reversed becomes 1 when the input outline had negative signed area and was reversed to
    /// counterclockwise order.
    /// </summary>
    public int thin, checksimplepoly, reversed; // geometric parameters
    /// <summary>
    /// Optional points given as fractions of the image bounding box; when gridpoints is non-null,
    /// generate_grid maps these points instead of a regular nx by ny lattice.
    /// </summary>
    public int ngridpoints;
    public Complex[] gridpoints;
    /// <summary>
    /// gridgen_init resets nx and ny to -1, so unless the parameter file sets them,
    /// gridgen_first_check raises them to N_MIN, giving a 2 by 2 lattice.
    /// </summary>
    public int nx = 5, ny = 5;
    /// <summary>
    /// Stopping tolerance for the sigma solver and snapping distance for geometric tests;
    /// gridgen_first_check clamps it to [EPS_MIN, EPS_MAX].
    /// </summary>
    public double eps = 0.000000000001;
    /// <summary>
    /// nnodes is passed to sc_create and clamped to [NNODES_MIN, NNODES_MAX]. When newton is 0,
    /// find_sigmas uses a plain fixed-point update; any other value routes later iterations through
    /// Broyden.broyden_update.
    /// </summary>
    public int nnodes = 3, newton = 1;
    public VertList vertices = new VertList();// node data: coordinates and beta, -2.0 <= beta <=2.0
    public Triangulation d;
    /// <summary>
    /// One entry per interior diagonal of the triangulation, so an N-vertex polygon gives N - 3
    /// quadrilaterals, each made of the two triangles that share that diagonal.
    /// </summary>
    public int nquadrilaterals;
    public Quadrilateral[] quadrilaterals;
    /// <summary>
    /// Index where the last point lookup succeeded; both searches start here, so nearby consecutive
    /// points are found after few tests.
    /// </summary>
    public int lastqi;
    public int nz;
    /// <summary>
    /// Vertex coordinates as complex numbers in list order; the vertex ids in quadrilaterals index
    /// this array.
    /// </summary>
    public Complex[] zs;
    /// <summary>
    /// Turning value per vertex from calculate_betas: interior angle divided by pi, minus 1, so a
    /// counterclockwise simple polygon sums to -2.
    /// </summary>
    public double[] betas;
    public SCTransform sc;
    /// <summary>
    /// Target per quadrilateral: the log of the absolute cross-ratio of its four physical vertices,
    /// which F tries to match.
    /// </summary>
    public double[] cis;
    public int nsigmas;
    /// <summary>
    /// Kept across calls only when sigmas was already non-null; find_sigmas then also uses it as
    /// the next starting guess if its length still matches.
    /// </summary>
    public double[] sigmas;
    /// <summary>
    /// One prevertex array per quadrilateral, each as long as the vertex list, overwritten on every
    /// call to F; the arrays left by the final call feed all later mapping.
    /// </summary>
    public Complex[][] ws;
    /// <summary>
    /// Per-quadrilateral affine constants with z = A + B * zeta in the physical plane, indexed by
    /// quadrilateral id and rewritten by each F call.
    /// </summary>
    public Complex[] As;
    public Complex[] Bs;
    public int ncorners; //number of corners
    public static int BUFSIZE = 1024;
    /// <summary>
    /// Vertex counts outside [NMIN, NMAX] only produce console messages; processing continues.
    /// </summary>
    public static int NMIN = 3;
    public static int NMAX = 10000;
    public static double M_2PI = 6.283185307179586;
    /// <summary>
    /// Tolerance for both beta sums: the corner markers in get_rpoints and the computed betas in
    /// gridgen_check.
    /// </summary>
    public static double EPS = 0.000001;
    public static double EPS_DEF = 0.000000000001;
    public static double EPS_MAX = 0.001;
    public static double EPS_MIN = 0.00000000000001;
    /// <summary>
    /// Clamp range and default for nnodes; a failed parse in the parameter file leaves 0, which is
    /// raised to 5.
    /// </summary>
    public static int NNODES_MIN = 5;
    public static int NNODES_MAX = 20;
    public static int NNODES_DEF = 10;
    /// <summary>
    /// A value of 0 for nx or ny becomes N_DEF; other values are clamped to [N_MIN, N_MAX].
    /// </summary>
    public static int N_DEF = 25;
    public static int N_MIN = 2;
    public static int N_MAX = 10001;
    /// <summary>
    /// Thinning uses one millionth of the bounding-box width and height as its tolerances.
    /// </summary>
    public static double BIGDOUBLE = 1000000.0;
    public static int THIN_DEF = 1;
    public static int CHECKSIMPLEPOLY_DEF = 1;
    public static int NEWTON_DEF = 1;
    /// <summary>
    /// When newton is greater than 1, each Jacobian row gets 2 * M columns instead of one column
    /// per quadrilateral.
    /// </summary>
    public static int M = 4;
    /// <summary>
    /// Default count of interior points sampled along each diagonal in map_quadrilaterals.
    /// </summary>
    public static int NPPE_DEF = 3;
    public static Complex ZZERO = Complex.Zero;
    public static Complex I = Complex.ImaginaryOne;
    /// <summary>
    /// Static, so every GridGen instance shares the counter that Triangulate receives by ref.
    /// </summary>
    private static int delaulayID = 0;
    /// <summary>
    /// rzs holds the corner coordinates in list order; rvids holds each corner's position counted
    /// from the first vertex.
    /// </summary>
    public Complex[] rzs;
    public int[] rvids;
    /// <summary>
    /// Bounding box of the aligned image corners; grids are laid over it and boundary snapping uses
    /// it.
    /// </summary>
    public double newxmin, newymin,newxmax, newymax;
    /// <summary>
    /// Image-region angles: zero everywhere except at corners, where the value is -marker / 2.
    /// </summary>
    public double[] newbetas;
    public SCTransform newsc;
    /// <summary>
    /// Affine constants with z = A + B * zeta into the image region, one pair per quadrilateral.
    /// </summary>
    public Complex[] newAs;
    public Complex[] newBs;
    /// <summary>
    /// Image coordinates of every vertex; newrzs holds the same values at the corners only.
    /// </summary>
    public Complex[] newzs;
    public Complex[] newrzs;
    /// <summary>
    /// nppq is the capacity of one quadrilateral's image polygon: 4 vertices, up to nppe points on
    /// each of 4 sides, and a closing vertex, so nppe = 3 gives 17.
    /// </summary>
    public int nppe, nppq;
    /// <summary>
    /// Point count and points of each quadrilateral's image outline; z2q tests against these when
    /// nppe &gt; 0.
    /// </summary>
    public int[] nqivertices;
    public Complex[][] qivertices;
    public int lastqid;
    public int diagonal;


    /// <summary>
    /// Runs the same steps as gridgen_generategrid on this instance; vertices, the parameter fields
    /// and datafname must already be set, and the orientation and thinning step runs first.
    /// </summary>
    public void generategrid()
    {
      gridgen_first_check(this);
      get_rpoints(this);
      // The triangulation is built, the list goes through both processing phases, and it is
      // triangulated again, so that d matches the final vertex list.
      d = this.vertices.Triangulate(ref delaulayID, 2);
      this.vertices.ProcessPhase1();
      this.vertices.ProcessPhase2(ref delaulayID);
      d = this.vertices.Triangulate(ref delaulayID, 2);
      // The betas come from the geometry alone; the corner markers in each vertex's Z are used
      // separately by get_rpoints and set_newbetas.
      this.betas = calculate_betas(this.vertices);
      gridgen_check(this);
      this.quadrilaterals = set_quadrilaterals(this.d);
      // The quadrilateral count comes from the point count, one per diagonal of a triangulated
      // polygon.
      this.nquadrilaterals = d.PointCount - 3;
      this.nz = this.vertices.Count;
      this.zs = this.vertices.ToComplex();
      get_rvids(this);
      this.cis = calculate_cis(this.nquadrilaterals, this.quadrilaterals, this.d);
      this.sc = SCTransform.sc_create(this.vertices.Count, this.nnodes, this.betas);
      // The solver fills ws, As and Bs; set_newbetas and calculate_newzs read them, so they must
      // run after it.
      find_sigmas(this, F);
      set_newbetas(this);
      this.newsc = SCTransform.sc_create(this.vertices.Count, this.nnodes, this.newbetas);
      calculate_newzs(this);
      // The refined lookup polygons are built only when points per edge are requested; otherwise
      // z2q falls back to four-vertex tests.
      if (this.nppe> 0) map_quadrilaterals(this);
      generate_grid(this);
    }

    /*-----------------------------------------------------------------------
    NAME
	      gridgen_generategrid
 
    PURPOSE 
	      To read the parameters and vertices file, and generate the grid.

  INPUTS  
	      prmfname: prm file name

  OUTPUT
        VertList vertices
 
    RETURN
	      the corresponding GridGen object 
    **********************************************************************/
    public static GridGen gridgen_generategrid(string prmfname)
    {
      GridGen gg = null;

      // Reads both files and orients, thins and clamps before any corner or triangle work.
      gg = GridGen.gridgen_create(prmfname);
      // Must precede get_rvids and set_newbetas, because it validates the markers and allocates
      // rvids, rzs and newrzs.
      GridGen.get_rpoints(gg);
      gg.d = gg.vertices.Triangulate(ref delaulayID, 2);// just boundary
      gg.vertices.ProcessPhase1();
      gg.vertices.ProcessPhase2(ref delaulayID);
      gg.d = gg.vertices.Triangulate(ref delaulayID, 2); // boundary + interior
      // The betas are computed after the second triangulation, so they describe the final vertex
      // list.
      gg.betas = calculate_betas(gg.vertices);
      // Prints a warning if the betas do not sum to -2, but does not stop the pipeline.
      gridgen_check(gg);      
      gg.quadrilaterals = set_quadrilaterals(gg.d);
      // Sizes every per-quadrilateral array used later, including the solver's unknown vector.
      gg.nquadrilaterals = gg.d.PointCount - 3;
      gg.nz = gg.vertices.Count;
      gg.zs = gg.vertices.ToComplex();
      // Replaces the -1 placeholders in rvids with the corner positions.
      get_rvids(gg);
      // The cross-ratios of the physical quadrilaterals are the targets the solver must reproduce.
      gg.cis = calculate_cis(gg.nquadrilaterals, gg.quadrilaterals, gg.d);
      gg.sc = SCTransform.sc_create(gg.vertices.Count, gg.nnodes, gg.betas);
      // Solves for one value per quadrilateral; the F callback stores the final prevertices and
      // physical affine constants on gg.
      GridGen.find_sigmas(gg, F);
      // The second transform uses only the corner angles, so it describes a polygon with straight
      // sides between corners.
      set_newbetas(gg);
      gg.newsc = SCTransform.sc_create(gg.vertices.Count, gg.nnodes, gg.newbetas);
      // Places the image vertices by walking the quadrilaterals from the one holding the first
      // corner, then aligns sides to the axes.
      calculate_newzs(gg);
      if (gg.nppe > 0) map_quadrilaterals(gg);
      // Maps the requested lattice or the given grid points; the mapped values are not stored on
      // gg.
      generate_grid(gg);

      return gg;
    }

    /*-----------------------------------------------------------------------
    NAME
	      gridgen_create
 
    PURPOSE 
	      To read the parameters and vertices file, and determine xmin, xmax, ymin and ymax.

  INPUTS  
	      prmfname: prm file name

  OUTPUT
        Vertices are stored.
 
    RETURN
	      the corresponding GridGen object 
    **********************************************************************/
    public static GridGen gridgen_create(string prmfname)
    {
      GridGen gg;
      StreamReader prmFile = null;
      string line;
      string dataDir;
      string[] parts;

      gg = gridgen_init();
      gg.prmfname = prmfname;
      dataDir = Path.GetDirectoryName(prmfname);
      string gridfname = string.Empty;
      string outfname = string.Empty;
      // Each line is a keyword followed by a value; unknown keywords are ignored, and a repeated
      // keyword keeps its last value.
      prmFile = new StreamReader(prmfname);
      while ((line = prmFile.ReadLine()) != null)
      {
        // Trimming first avoids an empty leading part, so a line like "  nx\t50" splits into "nx"
        // and "50".
        parts = Regex.Split(line.Trim(), "\\s+");// splits on tabs and space
        // desired line has two parts
        if (parts.Length > 1)
        {
          // File names are resolved against the parameter file's directory.
          if (parts[0] == "input") gg.datafname = Path.Combine(dataDir, parts[1].Trim());
          // TryParse writes 0 to the field when the text is not a number, so a bad "nx" value
          // later becomes N_DEF through the zero check.
          if (parts[0] == "thin")  int.TryParse(parts[1], out gg.thin);
          if (parts[0] == "checksimplepoly") int.TryParse(parts[1], out gg.checksimplepoly);
          if (parts[0] == "nnodes") int.TryParse(parts[1], out gg.nnodes);
          if (parts[0] == "newton") int.TryParse(parts[1], out gg.newton);
          if (parts[0] == "precision") double.TryParse(parts[1], out gg.eps);
          // Only a non-empty grid file name switches generate_grid to the supplied fractional
          // points.
          if (parts[0] == "grid") gridfname = Path.Combine(dataDir, parts[1].Trim()); 
          if (parts[0] == "nx") int.TryParse(parts[1], out gg.nx);          
          if (parts[0] == "ny") int.TryParse(parts[1], out gg.ny);
          if (parts[0] == "output") outfname = Path.Combine(dataDir, parts[1].Trim());
          if (parts[0] == "nppe") int.TryParse(parts[1], out gg.nppe);
        }
      }
      prmFile.Close();

      // Any vertex list left by gridgen_init is replaced before the data file is read.
      gg.vertices = new VertList();
      // read the grid data file
      gg.vertices.ReadFromFile(gg.datafname);
      //read the outline only file
      if (!string.IsNullOrEmpty(gridfname))
      {
        // read the grid data file for just calcualting interior points of the outline
        VertList ogrdpts = new VertList();
        // The supplied grid points are kept only as complex values and a count; the temporary list
        // is released.
        ogrdpts.ReadFromFile(gridfname);
        gg.gridpoints = ogrdpts.ToComplex();
        gg.ngridpoints = ogrdpts.Count;
        ogrdpts = null; 
      }
      // Orientation, thinning and the clamping of nnodes, eps, nx and ny all depend on the
      // parameters parsed above.
      GridGen.gridgen_first_check(gg);
      return gg;
    }


    public static GridGen gridgen_init()
    {
      GridGen gg;

      gg = new GridGen();
      gg.prmfname = null;
      gg.datafname = null;
      gg.nrect = -1;
      gg.xrect = null;
      gg.yrect = null;
      // Minima start at the largest double and maxima at the most negative, so the first compared
      // value replaces each.
      gg.xmin = double.MaxValue;
      gg.xmax = double.MinValue;
      gg.ymin = double.MaxValue;
      gg.ymax = double.MinValue;
      gg.thin = THIN_DEF;
      gg.checksimplepoly = CHECKSIMPLEPOLY_DEF;
      gg.reversed = 0;
      // -1 is below N_MIN, so an unset nx or ny becomes 2 in gridgen_first_check.
      gg.nx = -1;
      gg.ny = -1;
      gg.ngridpoints = 0;
      gg.gridpoints = null;
      gg.eps = EPS_DEF;
      gg.nnodes = NNODES_DEF;
      gg.newton = NEWTON_DEF;
      gg.vertices = null;
      gg.d = null;
      gg.nquadrilaterals = 0;
      gg.lastqi = 0;
      gg.nz = 0;
      gg.zs = null;
      gg.betas = null;
      gg.sc = null;
      gg.nsigmas = 0;
      gg.sigmas = null;
      gg.ws = null;
      gg.As = null;
      gg.Bs = null;
      gg.ncorners = -1;
      gg.rzs = null;
      gg.rvids = null;
      gg.newxmin = double.MaxValue;
      gg.newxmax = double.MinValue;
      gg.newymin = double.MaxValue;
      gg.newymax = double.MinValue;
      gg.newbetas = null;
      gg.newsc = null;
      gg.newAs = null;
      gg.newBs = null;
      gg.newzs = null;
      gg.newrzs = null;
      gg.nppe = NPPE_DEF;
      // Recomputed in gridgen_first_check, because the parameter file can change nppe.
      gg.nppq = gg.nppe * 4 + 5;
      gg.nqivertices = null;
      gg.qivertices = null;
      gg.lastqid = -1;
      gg.diagonal = -1;

      return gg;
    }

    public static void gridgen_first_check(GridGen gg)
    {
      // check for trivial error conditions
      if (gg.vertices.Count == 0)
        Console.WriteLine("{0}: no XY points found", gg.datafname);

      // The count checks only print; a list with fewer than three points still reaches the area
      // and thinning steps.
      if (gg.vertices.Count < NMIN)
        Console.WriteLine("{0}: {1} points found -- too few (should be >= {2})", gg.datafname, gg.vertices.Count, NMIN);

      if (gg.vertices.Count > NMAX)
        Console.WriteLine("{0}: {1} points found -- too many (should be <= {2})", gg.datafname, gg.vertices.Count, NMAX);

      // reversed is reset first, so calling this twice after one reversal reports only the last
      // call's result.
      gg.reversed = 0;
      // make points counterclockwise, if they are not already
      if (Geometry1.PolygonArea(gg.vertices.Points) < 0.0)
      {
        Console.WriteLine("  clockwise, reversing");
        // Reversing makes the signed area positive, which calculate_betas and the corner-side
        // orientation rely on.
        gg.vertices.Reverse();
        gg.reversed = 1;
      }
      // find the max and min values of x and y
      gg.vertices.FindMinMax(ref gg.xmin, ref gg.xmax, ref gg.ymin, ref gg.ymax);
      int ntmp = gg.vertices.Count;
      if (gg.thin != 0)
      {
        Console.WriteLine("thinning:");
        // For a 500 by 200 outline the tolerances are 0.0005 and 0.0002.
        gg.vertices.Thin((gg.xmax - gg.xmin) / BIGDOUBLE,(gg.ymax - gg.ymin) / BIGDOUBLE);        
        if (gg.vertices.Count < NMIN)
          Console.WriteLine("{0}: {1} vertices after thinning -- too little (should be >= {2})", gg.datafname, gg.vertices.Count, NMIN);
      }

      // nnodes and eps are clamped silently; for example, precision 0.01 becomes 0.001.
      if (gg.nnodes < NNODES_MIN) gg.nnodes = NNODES_MIN;

      if (gg.nnodes > NNODES_MAX) gg.nnodes = NNODES_MAX;

      if (gg.eps < EPS_MIN) gg.eps = EPS_MIN;

      if (gg.eps > EPS_MAX) gg.eps = EPS_MAX;

      // nx and ny matter only for the regular lattice, so they are left alone when grid points
      // were supplied.
      if (gg.gridpoints == null)
      {
        if (gg.nx == 0) gg.nx = N_DEF;

        if (gg.ny == 0) gg.ny = N_DEF;

        if (gg.nx < N_MIN) gg.nx = N_MIN;

        if (gg.nx > N_MAX) gg.nx = N_MAX;

        if (gg.ny < N_MIN) gg.ny = N_MIN;

        if (gg.ny > N_MAX) gg.ny = N_MAX;
      }
      // With nppe read as 0 this gives 5: four corners plus the closing point.
      gg.nppq = gg.nppe * 4 + 5;
    }// end function gridgen_first_check

    /// <summary>
    /// To find the corners out of the whole boundary.
    /// </summary>
    /// <param name="gg"></param>
    private static void get_rpoints(GridGen gg)
    {
      // Each vertex's Z holds its corner marker; nonzero marks a corner.
      VertList point_list = gg.vertices;
      int pl = point_list.First;
      int n = point_list.Count;
      int i;
      double sum;
      int ncorners = 0;

      // The first pass validates each marker's size and counts corners and their total.
      for (i = 0, sum = 0.0; i < n; i++)
      {
        Vertex vt = point_list[pl];
        if (vt.Z != 0.0)
        {
          // error check -- beta out of bounds
          if (Math.Abs(vt.Z) > 2.0)
          {
            Console.WriteLine("vertex {0} ({1:g15},{2:g15}): |beta| = {3:g15} > 2",i,vt.X,vt.Y, Math.Abs(vt.Z));
            throw new InvalidOperationException(string.Format("vertex {0}: |beta| = {1:g15} > 2", i, Math.Abs(vt.Z)));
          }
          // Corners are counted in list order starting at First, the same order get_rvids later
          // uses.
          ncorners++;
          sum += vt.Z;
        }
        pl = point_list.Next(pl);
      }
      // error check
      if (ncorners < 3)
      {
        Console.WriteLine("less than 3 corners in the image region", ncorners);
        throw new InvalidOperationException("less than 3 corners in the image region");
      }
      // The corner markers must add up to 4 in absolute value, within EPS. Otherwise the method
      // throws before ncorners, rzs and rvids are set.
      if (Math.Abs(Math.Abs(sum) - 4.0) > EPS)
      {
        Console.WriteLine("sum of beta_i = {0:g15} != 4", sum);
        throw new InvalidOperationException(string.Format("sum of beta_i = {0:g15} != 4", sum));
      }
      // The sum is within EPS of 4 or -4 here; a sum of -4 gives fac = -1, which flips every
      // marker so they total +4.
      double fac = sum / 4.0;
      if (fac != 1.0)
      {
        for (i = 0; i < n; i++)
        {
          // This loop walks n steps from wherever the previous loop left pl.
          Vertex vt = point_list[pl];
          vt.Z *= fac;
          pl = point_list.Next(pl);
        }
      }
      gg.ncorners = ncorners;
      gg.rzs = new Complex[ncorners];
      gg.rvids = new int[ncorners];
      // All three corner arrays share the same length and the same corner order.
      gg.newrzs = new Complex[ncorners];
      // The -1 values are placeholders until get_rvids runs.
      for(i = 0; i < gg.ncorners; i++) { gg.rvids[i] = -1; }
      ncorners = 0;

      // Records each corner's coordinates in the same order as rvids.
      for (i = 0; i < n; i++)
      {
        Vertex vt = point_list[pl];
        if (vt.Z != 0.0)
        {
          gg.rzs[ncorners] = vt.X + I * vt.Y;
          ncorners++;
        }
        pl = point_list.Next(pl);
      }
    }//end get_rpoints

    /// <summary>
    /// Calculate betas of all data.
    /// </summary>
    /// <param name="lst">lst is vertex data with betas.</param>
    /// <returns></returns>
    private static double[] calculate_betas(VertList lst)
    {
      // The three vertices A, B and C slide one step per pass, so each edge difference is computed
      // once.
      int n = lst.Count;
      double[] betas = new double[n];
      int pl = lst.First;
      Vertex A, B, C;
      int i;
      // Starting from the predecessor of First makes betas[0] the angle at First itself.
      A = lst[lst.Prev(pl)];
      B = lst[pl];
      C = lst[lst.Next(pl)];
      double dx1 = B.X - A.X;
      double dy1 = B.Y - A.Y;
      double dx2 = C.X - B.X;
      double dy2 = C.Y - B.Y;
      for (i = 0; i < n; i++)
      {
        // L = (A - B) / (C - B), whose argument is the counterclockwise angle from edge BC to edge
        // BA, the interior angle at B for a counterclockwise outline.
        Complex L = -(dx1 + I * dy1) / (dx2 + I * dy2);
        // Atan2 gives (-pi, pi]; adding 2 pi maps negative angles into [0, 2 pi), so reflex angles
        // stay above pi.
        double alpha = Math.Atan2(L.Imaginary, L.Real);
        if (alpha < 0.0) alpha += M_2PI;
        // A right-angle corner gives 0.5 - 1 = -0.5, a straight vertex gives 0, and a 270-degree
        // corner gives 0.5.
        betas[i] = alpha / Math.PI - 1.0;
        pl = lst.Next(pl);
        A = B;
        B = C;
        C = lst[lst.Next(pl)];
        dx1 = dx2;
        dy1 = dy2;
        dx2 = C.X - B.X;
        dy2 = C.Y - B.Y;
      }
      return betas;
    }//end calculate_betas

    /// <summary>
    /// Calculate rectangular [ABCD] from a triangle [byid...]
    /// </summary>
    /// <param name="d">d is triangulation result.</param>
    /// <returns></returns>
    private static Quadrilateral[] set_quadrilaterals(Triangulation d)
    {
      // Pairs the two triangles on each interior diagonal into a quadrilateral with a consistent
      // vertex order, then records which quadrilaterals share a triangle.
      Quadrilateral[] quads;
      int nquads;
      Stack stack = new Stack();
      int[] corners;
      int[][] edges = d.Edges;
      // Vertices that differ by 1, or by m (the closing pair 0 and n-1), form boundary edges;
      // every other edge is an interior diagonal.
      int m = d.PointCount - 1;
      int i, j, k;
      for (i = 0, j = 0; i < d.EdgeCount; i++)
      {
        // For example, with 6 points edge (2,3) gives k = 1 and edge (0,5) gives k = 5, so both
        // are skipped, while (1,4) is pushed.
        k = Math.Abs(edges[i][0] - edges[i][1]);
        if (k != 1 && k != m)
        {
          stack.Push(edges[i][0]);
          stack.Push(edges[i][1]);
          j++;
        }
      }
      // Diagonals come off the stack in reverse order, so quadrilateral 0 is built from the last
      // diagonal found.
      nquads = j;
      // Sized by the triangulation's point count, which equals nquads for a triangulated simple
      // polygon.
      quads = new Quadrilateral[d.PointCount - 3];
      for (i = 0; i < nquads; i++)
      {
        quads[i] = new Quadrilateral();
        Quadrilateral quad = quads[i];
        int p, q, r, s;
        int[][] triangles = new int[2][];
        int index = 0;
        quad.id = i;
        // The second endpoint was pushed last, so p is edges[i][1] and q is edges[i][0].
        p = (int)stack.Pop(); q = (int)stack.Pop();
        // The triangles listed for both p and q are those containing the whole diagonal, at most
        // two for an interior edge.
        for (r = 0; r < d.PointTriangleCount[p]; r++)
        {
          int p2 = d.PointTriangles[p][r];
          for (s = 0; s < d.PointTriangleCount[q]; s++)
          {
            int q2 = d.PointTriangles[q][s];
            if (p2 == q2)
            {
              triangles[index] = d.Triangles[p2];
              quad.tids[index] = p2;
              index++;
            }
          }
        }
        // vids[0] and vids[2] are always the diagonal's ends; vids[1] and vids[3] are the opposite
        // vertices of the two triangles.
        quad.vids[0] = p; quad.vids[2] = q;
        for (j = 0; j < 3; j++)
        {
          int t = triangles[0][j];
          if (t != p && t != q) quad.vids[1] = t;
        }
        for (j = 0; j < 3; j++)
        {
          int t = triangles[1][j];
          if (t != p && t != q) quad.vids[3] = t;
        }
        // Finds p's slot in the first triangle; p is in it, so the loop stops.
        for (j = 0; triangles[0][j] != p; j++) ;
        if (triangles[0][(j + 1) % 3] == q)
        {
          int t = quad.vids[1];
          quad.vids[1] = quad.vids[3];
          quad.vids[3] = t;
          t = quad.tids[0];
          quad.tids[0] = quad.tids[1];
          quad.tids[1] = t;
        }
      }
      // Reused as the quadrilateral count for the neighbour search.
      m = d.PointCount - 3;
      corners = new int[m];
      // Two quadrilaterals are neighbours when they share a triangle; each triangle lies on at
      // most three diagonals, so a quadrilateral has at most four neighbours.
      for (i = 0; i < m; i++)
      {
        Quadrilateral quad1 = quads[i];
        int t1 = quad1.tids[0], t2 = quad1.tids[1];
        int index = 0;
        for (j = 0; j < m; j++)
        {
          Quadrilateral quad2 = quads[j];
          int t3 = quad2.tids[0], t4 = quad2.tids[1];
          if (j != i)
          {
            // After the swap above, tids[0] holds vids 0, 1 and 2 and tids[1] holds vids 0, 2 and
            // 3, which process_quadri relies on.
            if (t1 == t3 || t1 == t4 || t2 == t3 || t2 == t4)
            {
              corners[index++] = j;
            }
          }
        }
        quad1.nneighbours = index;
        quad1.neighbours = new int[quad1.nneighbours];
        // corners is scratch sized for the worst case; only the first index entries are copied.
        Array.Copy(corners, quad1.neighbours, index);
      }
      corners = null;
      stack = null;
      return quads;
    }//end set_quadrilaterals

    /// <summary>
    /// To calculate cis of all quadrilaterals.
    /// </summary>
    /// <param name="nquads">number of quadrilaterals.</param>
    /// <param name="quads">quadrilaterals.</param>
    /// <param name="d">Traingulation result.</param>
    /// <returns></returns>
    private static double[] calculate_cis(int nquads, Quadrilateral[] quads, Triangulation d)
    {
      // Uses the triangulation's vertices, whose indices match the vids stored in the
      // quadrilaterals.
      double[] result = new double[nquads];
      Vertex[] data = d.Vertices;
      int i;

      for (i = 0; i < nquads; i++)
      {
        Quadrilateral quad = quads[i];
        Vertex A, B, C, D;
        Complex a, b, c, d2;
        A = data[quad.vids[0]];
        B = data[quad.vids[1]];
        C = data[quad.vids[2]];
        D = data[quad.vids[3]];
        a = A.X + I * A.Y;
        b = B.X + I * B.Y;
        c = C.X + I * C.Y;
        d2 = D.X + I * D.Y;
        // For a square a = 1, b = i, c = -1, d = -i, the ratio is -2i / 2i = -1, so the result is
        // log 1 = 0.
        result[i] = Math.Log(Complex.Abs((d2 - a) * (b - c) / (c - d2) / (a - b)));
      }
      return result;
    }//end calculate_cis
    /// <summary>
    /// To diffuse a quadrilateral triangle.
    /// </summary>
    /// <param name="qs">quads</param>
    /// <param name="qindex">Current quad id</param>
    /// <param name="do_second_triangle">id & 1</param>
    /// <param name="x">When to run out of bounds.</param>
    /// <param name="w">complex array</param>
    /// <param name="done">If the quad value is done.</param>
    /// <param name="count">Count of quadrilaterals that are done.</param>
    private static void process_quadri(Quadrilateral[] qs, int qindex, int do_second_triangle, double[] x, Complex[] w, int[] done, ref int count)
    {
      // Places the one unknown prevertex of quadrilateral qindex from three known ones, then
      // recurses depth-first into unvisited neighbours.
      Quadrilateral quad = qs[qindex];
      double two_to_x;
      int i;

      // The negated exp(x) scales the ratio of known side differences; x = 0 gives -1.
      two_to_x = -Math.Exp(x[qindex]);
      // When the shared triangle is tids[0], vertices 0, 1 and 2 are known and vertex 3 is solved;
      // otherwise vertex 1 is solved from 2, 3 and 0.
      if (do_second_triangle != 0)
      {
        Complex wa, wb, wc;
        wa = w[quad.vids[0]];
        wb = w[quad.vids[1]];
        wc = w[quad.vids[2]];
        // Equal known points would make the denominator zero, so the unknown point is set to that
        // point instead.
        if (wc != wb)
        {
          Complex u;
          u = two_to_x * (wb - wa) / (wc - wb);
          w[quad.vids[3]] = (u * wc + wa) / (1 + u);
        }
        else
        {
          w[quad.vids[3]] = wc;
        }
      }
      else
      {
        // Mirrors the branch above, with vertex 1 as the unknown and vertices 2, 3 and 0 as the
        // known points.
        Complex wd, wc, wa;
        wd = w[quad.vids[2]];
        wc = w[quad.vids[3]];
        wa = w[quad.vids[0]];
        if (wa != wc)
        {
          Complex u;
          u = two_to_x * (wc - wd) / (wa - wc);
          w[quad.vids[1]] = (u * wa + wd) / (1 + u);
        }
        else
        {
          w[quad.vids[1]] = wa;
        }
      }
      // Marking before recursion stops the walk from returning through the shared triangle.
      done[qindex] = 1;
      count = count + 1;
      // A neighbour is processed only if it is still undone, so each quadrilateral reachable from
      // the start is solved once.
      for (i = 0; i < quad.nneighbours; i++)
      {
        int n_id = quad.neighbours[i];
        Quadrilateral neighbour_quad = qs[n_id];
        if (done[n_id] == 0)
        {
          // A neighbour whose tids[0] is shared with this quadrilateral already has vertices 0, 1
          // and 2 placed, so its vertex 3 is solved.
          if (neighbour_quad.tids[0] == quad.tids[0] || neighbour_quad.tids[0] == quad.tids[1])
            process_quadri(qs, n_id, 1, x, w, done, ref count);
          else
            process_quadri(qs, n_id, 0, x, w, done, ref count);
        }
      }
    }//end process_quardri

    /// <summary>
    /// Obtain phi and convert data to complex.
    /// </summary>
    /// <param name="nq"> Count of quads</param>
    /// <param name="qs">quads</param>
    /// <param name="qindex">current quad id</param>
    /// <param name="x">the boundary of X</param>
    /// <param name="w">the complex array converted by phi.</param>
    private static void calculate_fi(int nq, Quadrilateral[] qs, int qindex, double[] x, Complex[] w)
    {
      // Seeds the prevertex array w from quadrilateral qindex, then lets process_quadri fill every
      // other reachable vertex.
      int count = 0, i;
      int[] done= new int[nq]; 
      double two_to_x;
      double phi;
      double cosphi, sinphi;
      Quadrilateral quad = qs[qindex];
      // With x = 0, phi = atan(1) = pi/4, which puts the three seeds at 45, 135 and 225 degrees on
      // the unit circle; process_quadri then places the fourth at -45 degrees, a square.
      two_to_x = Math.Exp(x[qindex]);
      phi = Math.Atan(Math.Sqrt(two_to_x));
      sinphi = Math.Sin(phi);
      cosphi = Math.Cos(phi);
      // The seeds are e^{i phi}, its mirror across the imaginary axis, and its negative.
      w[quad.vids[0]] = cosphi + I * sinphi;
      w[quad.vids[1]] = -cosphi + I * sinphi;
      w[quad.vids[2]] = -cosphi - I * sinphi;
      // Starts with the fourth vertex of the seed quadrilateral, since its vertices 0, 1 and 2 are
      // now set.
      process_quadri(qs, qindex, 1, x, w, done, ref count);
      done = null;
    }//end calculate_fi

    /// <summary>
    /// Integration by recursion.
    /// </summary>
    /// <param name="sc">sctransform</param>
    /// <param name="vid">the id</param>
    /// <param name="w">conversion array</param>
    /// <returns></returns>
    private static Complex integrate(SCTransform sc, int vid, ref Complex[] w)
    {
      // Evaluates sc at prevertex w[vid] with fixed zero offsets and a unit factor; callers fit
      // their own A and B to the returned values.
      return SCTransform.sc_w2z(sc, w[vid], vid, ZZERO, ZZERO,-1,1+0.0*I,w);
    }//end integrate

    /// <summary>
    /// Calculate dzeta 0-3.
    /// </summary>
    /// <param name="nq">the count of quadrilateral</param>
    /// <param name="qs">quardilaterals</param>
    /// <param name="nz">Count og rectangular ids</param>
    /// <param name="zs">The original zs</param>
    /// <param name="qindex">current id</param>
    /// <param name="sc">sctransform</param>
    /// <param name="x">A threshold.</param>
    /// <param name="w">conversion array</param>
    /// <param name="A">result</param>
    /// <param name="B">result</param>
    /// <param name="dzetas">out dzetas.</param>
    private static void calculate_dzetas(int nq, Quadrilateral[] qs, int nz, Complex[] zs, int qindex, SCTransform sc, double[] x, ref Complex[] w, out Complex A, out Complex B, Complex[] dzetas)
    {
      // Rebuilds all prevertices with qindex as the seed, integrates the quadrilateral's four
      // vertices, and fits A and B to its diagonal ends.
      Quadrilateral quad = qs[qindex];
      int[] id = quad.vids;
      Complex z0, z2;
      int i;
      z0 = zs[id[0]];
      z2 = zs[id[2]];
      // w is rewritten in full for each seed, which is why ws keeps a separate array per
      // quadrilateral.
      calculate_fi(nq, qs, qindex, x, w);
      for (i = 0; i < 4; i++)
      {
        int vid = id[i];
        dzetas[i] = integrate(sc, vid, ref w);
      }
      // A + B * zeta then hits z0 at zeta0 and z2 at zeta2; for example zeta0 = 0, zeta2 = 1, z0 =
      // 3 and z2 = 3 + 2i give B = 2i and A = 3.
      B = (z2 - z0) / (dzetas[2] - dzetas[0]);
      A = z0 - B * dzetas[0];
    }//end calculate_dzetas

    /// <summary>
    /// Function F called by broyden.
    /// </summary>
    /// <param name="x"></param>
    /// <param name="f"></param>
    /// <param name="p"></param>
    private static void F(double[] x, ref double[] f, object p)
    {
      // p is the GridGen passed through find_sigmas and the Broyden routine.
      GridGen gg = (GridGen)p;
      // F_i(sigma_0,...,sigma_{n-1})= ln ((dzeta_1-dzeta_4)(dzeta_2-dzeta_3)/(dzeta_3-dzeta_4)/(dzeta_1-dzeta_2))- c_i
      // i = 0,...,n-1
      int nq = gg.nquadrilaterals;
      int nz = gg.nz;
      Complex[] dzetas = new Complex[4];
      for (int i = 0; i < nq; i++)
      {
        // Each call reseeds the prevertices from quadrilateral i, so gg.ws[i], As[i] and Bs[i]
        // always match the latest x.
        calculate_dzetas(nq, gg.quadrilaterals, nz, gg.zs, i, gg.sc, x, ref gg.ws[i], out gg.As[i], out gg.Bs[i], dzetas);
        Complex dzeta1=dzetas[0];
        Complex dzeta2 = dzetas[1];
        Complex dzeta3 = dzetas[2];
        Complex dzeta4 = dzetas[3];
        // Same cross-ratio form as calculate_cis, so f[i] is zero when the image quadrilateral's
        // cross-ratio matches the physical one.
        f[i] = Math.Log(Complex.Abs((dzeta4 - dzeta1) * (dzeta2 - dzeta3) / (dzeta3 - dzeta4) / (dzeta1 - dzeta2))) - gg.cis[i];
        // A NaN is only reported; it still enters the norm in find_sigmas.
        if (double.IsNaN(f[i])) Console.WriteLine("F(): NaN detected");
      }
    }//end F

    /// <summary>
    /// Procession broyden and d and sc update.
    /// </summary>
    /// <param name="gg">gridgen</param>
    /// <param name="F">function F</param>
    private static void find_sigmas(GridGen gg, Function F)
    {
      // Iterates on one unknown per quadrilateral until the residual norm from F is at most eps;
      // the arrays that F fills are the lasting output.
      int nquads = gg.nquadrilaterals;
      double[] x = new double[nquads];
      double[] fx = new double[nquads];
      double[][] jacobian = null;
      double prevnorm, norm = Double.MaxValue;
      int iter = 0, stagcount = 0;
      
      // The target cross-ratios are the starting guess unless a stored solution of the right
      // length exists.
      if (gg.sigmas != null && gg.nsigmas == nquads)
        Array.Copy(gg.sigmas, x, nquads);
      else
        Array.Copy(gg.cis, x, nquads);
      // ws and the affine arrays must exist before the first F call, which writes into them.
      gg.ws = new Complex[nquads][];
      for (int i = 0; i < nquads; i++)
      {
        gg.ws[i] = new Complex[gg.vertices.Count];
      }
      gg.As = new Complex[gg.vertices.Count];
      gg.Bs = new Complex[gg.vertices.Count];
      int i1 = 0;
      // With newton = 1 the Jacobian starts as minus the identity.
      if (gg.newton == 1)
      {
        jacobian = new double[nquads][];
        for (i1 = 0; i1 < nquads; i1++)
        {
          jacobian[i1] = new double[nquads];
          Array.Clear(jacobian[i1], 0, nquads);
          jacobian[i1][i1] = -1.0;
        }
      }
      else if (gg.newton > 1)
      {
        // For newton above 1 each row is 2 * M wide and zero-filled; broyden_update receives it
        // unchanged in shape.
        jacobian = new double[nquads][];
        for (i1 = 0; i1 < nquads; i1++)
        {
          jacobian[i1] = new double[2 * M];
          Array.Clear(jacobian[i1], 0, 2 * M);
        }
      }
      // Each pass saves the previous norm, updates x and fx, and recomputes the Euclidean norm of
      // fx.
      do
      {
        prevnorm = norm;
        norm = 0.0;
        if (gg.newton != 0)
        {
          // The first pass only evaluates F at the starting guess; later passes hand x, fx and the
          // Jacobian to the Broyden routine.
          if (iter == 0)
            F(x, ref fx, gg);
          else
            Broyden.broyden_update(F, nquads, x, ref fx, ref jacobian, gg);
        }
        else
        {
          // Fixed-point step x -= F(x), for example x = 0.3 with f = 0.1 gives 0.2.
          F(x, ref fx, gg);
          for (i1 = 0; i1 < nquads; i1++) x[i1] -= fx[i1];
        }
        // The loop continues while the norm exceeds eps; with a Newton mode it also stops once the
        // previous norm fell to eps, and the first pass never stops that way because prevnorm is
        // MaxValue.
        for (i1 = 0; i1 < nquads; i1++) norm += fx[i1] * fx[i1];
        norm = Math.Sqrt(norm);
        if (norm < prevnorm) stagcount = 0; else stagcount++;
        iter++;
      } while (norm > gg.eps && (gg.newton == 0 || prevnorm > gg.eps));
      if (jacobian != null) jacobian = null;
      fx = null;
      // x is kept only when sigmas was already non-null.
      if (gg.sigmas != null)
      {
        if (gg.sigmas != null)
          gg.sigmas = null;
        gg.nsigmas = nquads;
        gg.sigmas = x;
      }
      else
      {
        x = null;
      }
    }// end find_sigmas

    /// <summary>
    /// Check point list data.
    /// </summary>
    /// <param name="gg">GridGen</param>
    private static void gridgen_check(GridGen gg)
    {
      // The betas must come from calculate_betas on the same list, since the loop reads one per
      // vertex.
      int n = gg.vertices.Count;
      double sum = 0.0;
      double[] betas = gg.betas;
      for (int i = 0; i < n;i++)
      {
        sum += betas[i];
      }
      // A counterclockwise simple polygon sums to -2; any other sum only prints a message and
      // returns.
      if (Math.Abs(sum + 2.0) > EPS)
      {
        Console.WriteLine("gridgen_check(): sum of betas = {0:g15} (should be 2)", sum);
        return;
      }
    }// end gridgen_check

    /// <summary>
    /// iterate to get the corner ids.
    /// </summary>
    /// <param name="gg"></param>
    private static void get_rvids(GridGen gg)
    {
      // Records the position from First of each vertex whose marker is nonzero and not NaN, in the
      // order get_rpoints counted them.
      VertList point_list = gg.vertices;
      int pl = point_list.First;
      int n = point_list.Count;
      int i, k;

      for (i = 0, k = 0; i < n; i++)
      {
        Vertex vt = point_list[pl];
        if (vt.Z != 0.0 && !double.IsNaN(vt.Z))
        {
          // Positions are counted along the list, the same indexing that zs and the triangulation
          // use.
          gg.rvids[k] = i;
          k++;
        }
        pl = point_list.Next(pl);
      }
    }//end get_rvids

    /// <summary>
    /// calculate newbetas
    /// </summary>
    /// <param name="gg"></param>
    private static void set_newbetas(GridGen gg)
    {
      // Gives the image polygon straight sides between corners and turns of half the marker at
      // each corner.
      Vertex[] data = gg.d.Vertices;
      int ncorners = gg.ncorners;
      int i, k;

      // Non-corner entries stay 0, meaning no turn in the image region.
      gg.newbetas = new double[gg.d.PointCount];
      for (i = 0; i < ncorners; i++)
      {
        k = gg.rvids[i];
        Vertex vt = data[k];
        if (vt.Z != 0.0)
        {
          // After normalization markers sum to 4, so these sum to -2; four markers of 1 give four
          // turns of -0.5, four right angles.
          gg.newbetas[k] = -vt.Z * 0.5;
        }
      }
    }//end set_newbetas


    /// <summary>
    /// Find the quadrilateral that holds the first corner.
    /// </summary>
    /// <param name="gg"></param>
    /// <returns></returns>
    private static int get_first_quadrilateral(GridGen gg)
    {
      // Returns the quadrilateral that contains the first corner and, when several do, also the
      // vertex after it; returns -1 if none matches.
      int result = -1;
      int nquads = gg.nquadrilaterals;
      // corner2 is the next vertex along the outline, not the next corner, so the chosen
      // quadrilateral holds the first boundary edge leaving the first corner.
      int corner1 = gg.rvids[0];
      int corner2 = (corner1 + 1) % gg.d.PointCount;
      int quadid;
      int ncandidates = 0;
      int[] candidates = new int[nquads];
      
      for (quadid = 0; quadid < nquads; quadid++)
      {
        int[] vids = gg.quadrilaterals[quadid].vids;
        if (corner1 == vids[0] || corner1 == vids[1] || corner1 == vids[2] || corner1 == vids[3])
          candidates[ncandidates++] = quadid;
      }
      // With one candidate the second test is skipped; with none the loop finds nothing and -1 is
      // returned.
      if (ncandidates == 1)
        result = candidates[0];
      else
      {
        for (quadid = 0; quadid < ncandidates; quadid++)
        {
          int[] vids = gg.quadrilaterals[candidates[quadid]].vids;
          if (corner2 == vids[0] || corner2 == vids[1] || corner2 == vids[2] || corner2 == vids[3])
          {
            result = candidates[quadid];
            break;
          }
        }
      }
      candidates = null;
      return result;
    }//end get)first_quadrilateral

    /// <summary>
    /// Find new coordinates
    /// </summary>
    /// <param name="nq"></param>
    /// <param name="qs"></param>
    /// <param name="qid"></param>
    /// <param name="pqid"></param>
    /// <returns></returns>
    private static int find_newvertex(int nq,Quadrilateral[] qs, int qid, int pqid)
    {
      // Returns the vertex of quadrilateral qid that is not in pqid, or -1 if all four are shared.
      int[] prev_vids = qs[pqid].vids;
      int[] cur_vids = qs[qid].vids;
      int i, j;
      int result = -1;

      // Neighbours share a triangle, so three vertices match and the remaining one is the result.
      for (i = 0; i < 4; i++)
      {
        int id = cur_vids[i];
        for (j = 0; j < 4; j++)
          if (id == prev_vids[j]) break;
        if (j == 4)
        {
          result = id;
          break;
        }
      }
      return result;
    }//end find_ewvertex

    private static void calculate_zs(int nq, Quadrilateral[] qs, int nz, Complex[] zs, int qindex, int vid, SCTransform sc, Complex[][] w, ref int count, int[] done, Complex[] A, Complex[] B)
    {
      // Walks the quadrilaterals depth-first from the starting one, placing the single new vertex
      // of each one in zs.
      Quadrilateral quad = qs[qindex];
      int[] ids = quad.vids;
      Complex z0, z2;
      int i;
      z0 = zs[ids[0]];
      z2 = zs[ids[2]];

      // The first call skips placement, because the caller has already placed all four vertices of
      // the starting quadrilateral.
      if (count != 0)
      {
        Complex dzeta0, dzeta2, dzeta;
        dzeta0 = integrate(sc, ids[0], ref w[qindex]);
        dzeta2 = integrate(sc, ids[2], ref w[qindex]);
        dzeta = integrate(sc, vid, ref w[qindex]);
        // The diagonal ends vids 0 and 2 are already placed here, either by the parent or by an
        // earlier visit, so A and B are fitted to them in the target plane.
        B[qindex] = (z2 - z0)/(dzeta2 - dzeta0);
        A[qindex] = z0 - B[qindex] * dzeta0;
        zs[vid] = A[qindex] + B[qindex] * dzeta;
      }
      count = count + 1;
      done[qindex] = 1;
      
      // Each unvisited neighbour gets its one vertex not shared with this quadrilateral placed
      // through its own prevertices.
      for (i = 0; i < quad.nneighbours; i++)
      {
        int n_id = quad.neighbours[i];
        if (done[n_id] == 0)
        {
          vid = find_newvertex(nq, qs, n_id, qindex);
          calculate_zs(nq,qs, nz, zs, n_id, vid, sc, w, ref count, done, A, 
         B);
        }
      }
    }//end calculate_zs

    /// <summary>
    /// Bounding box of the first n points; with n = 0 the outputs stay at the extreme start values.
    /// </summary>
    private static void find_zminmax(int n, Complex[] zs, out double xmin, out double xmax, out double ymin, out double ymax)
    {
      int i;
      xmin = double.MaxValue;
      xmax = double.MinValue;
      ymin = double.MaxValue;
      ymax = double.MinValue;

      for (i = 0; i < n; i++)
      {
        Complex z = zs[i];
        double x = z.Real, y = z.Imaginary;
        if (x < xmin)
          xmin = x;
        if (x > xmax)
          xmax = x;
        if (y < ymin)
          ymin = y;
        if (y > ymax)
          ymax = y;
      }
    }//end find_zminmax

    private static void align_newzs(int n, Complex[] rzs, int[] rvids, int nz, Complex[] zs, double[] betas, double eps)
    {
      double d;
      int i;
      // Corners within five times eps of 0 or 1 in either coordinate are snapped; with eps = 1e-12
      // a real part of 0.999999999999 becomes 1.
      double delta = eps * 5;

      for (i = 0; i < n; i++)
      {
        if (Math.Abs(rzs[i].Real) < delta)
          rzs[i] = I * rzs[i].Imaginary;
        else if (Math.Abs(1.0 - rzs[i].Real) < delta)
          rzs[i] = 1.0 + I * rzs[i].Imaginary;
        if (Math.Abs(rzs[i].Imaginary) < delta)
          rzs[i] = rzs[i].Real;
        else if (Math.Abs(1.0 - rzs[i].Imaginary) < delta)
          rzs[i] = rzs[i].Real + I * 1.0;
      }
      // The snapped corners are written back to their vertex positions before the sides are
      // straightened.
      for (i = 0; i < n; i++)
        zs[rvids[i]] = rzs[i];
      // d accumulates the image turns of the corners passed so far; each half-unit step means the
      // next side runs along the other axis.
      for (i = 0, d = 0.0; i < n; i++)
      {

        int rid = rvids[i];
        int rid2 = rvids[(i + 1) % n];
        Complex z = zs[rid];
        // Only sides at a multiple of 0.5 in total turn are straightened; other sides keep their
        // computed coordinates.
        if (Math.Abs(d % 0.5) < eps)
        {
          int j, k;

          // The first side has d = 0 and j = 0, so it is vertical; after one right-angle corner d
          // = -0.5 and j = 1, so the next side is horizontal.
          j = (int)Math.Abs(d / 0.5);
          if (j % 2 == 0)
          {
            double x = z.Real;
            // Covers the vertices after this corner up to and including the next corner, wrapping
            // past the end of the list.
            for (j = 0, k = (rid + 1) % nz; j < (rid2 + nz - rid) % nz; j++)
            {
              zs[k] = x + I * zs[k].Imaginary;
              k = (k + 1) % nz;
            }
          }
          else
          {
            // Odd multiples give horizontal sides, so every vertex on the side takes this corner's
            // y.
            double y = z.Imaginary;
            for (j = 0, k = (rid + 1) % nz; j < (rid2 + nz - rid) % nz; j++)
            {
              zs[k] = zs[k].Real + I * y;
              k = (k + 1) % nz;
            }
          }
        }
        // The next corner's turn is added after its side is processed, so each side uses the turns
        // before it.
        d += betas[rid2];
      }
      // rzs is refreshed so it holds the straightened corner positions.
      for (i = 0; i < n; i++)
        rzs[i] = zs[rvids[i]];
    }//end align_newzs

    private static void write_zarray(int n, Complex[] z, string fileName)
    {
      StreamWriter file;
      int i;

      // Writes one point per line as real and imaginary parts separated by a tab.
      file = new StreamWriter(fileName);
      for (i = 0; i < n; i++)
      {
        file.WriteLine("{0}\t{1}", z[i].Real, z[i].Imaginary);
      }
      file.Close();
    }//end write_zarray

    private static void calculate_newzs(GridGen gg)
    {
      int nz = gg.nz;
      int nq = gg.nquadrilaterals;
      int[] done = new int[nq];
      int count = 0;
      // rid is the first corner; the start quadrilateral is chosen so that rid and its next vertex
      // rid2 share it.
      int rid = gg.rvids[0];
      int qid;
      Quadrilateral qd = null;
      gg.newzs = new Complex[nz];
      gg.newAs = new Complex[nq];
      gg.newBs = new Complex[nq];
      // first_quadrilateral을 찾는다.
      qid = get_first_quadrilateral(gg);
      qd = gg.quadrilaterals[qid];
      {
        Complex[] As = gg.newAs;
        Complex[] Bs = gg.newBs;
        int[] ids = qd.vids;
        int rid2 = (rid + 1) % nz;
        int index1 = -1, index2 = -1;
        Complex[] dzetas = new Complex[4];
        int i;

        // The start quadrilateral's prevertices from the solver are integrated through the image
        // transform.
        for (i = 0; i < 4; i++)
        {
          int vid = ids[i];
          dzetas[i] = integrate(gg.newsc, vid, ref gg.ws[qid]);
        }
        // Finds which slots of the quadrilateral hold the first corner and the vertex after it.
        for (i = 0; i < 4; i++)
        {
          if (ids[i] == rid)
            index1 = i;
          if (ids[i] == rid2)
            index2 = i;
        }
        // These constants map the first corner to i and the next vertex to 0: A + B * zeta1 = i
        // and A + B * zeta2 = i - i = 0.
        Bs[qid] = -I * 1.0 / (dzetas[index2] - dzetas[index1]);
        As[qid] = 1.0 * I - Bs[qid] * dzetas[index1];
        // All four vertices of the start quadrilateral are placed directly, which is why
        // calculate_zs skips its first call.
        for (i = 0; i < 4; i++)
        {
          gg.newzs[ids[i]] = As[qid] + Bs[qid] * dzetas[i];
        }
        // Starting with count 0 and vid -1 spreads the placement to every quadrilateral reachable
        // from the start.
        calculate_zs(nq, gg.quadrilaterals, nz, gg.newzs, qid, -1, gg.newsc, gg.ws, ref count, done, gg.newAs, gg.newBs);
      }
      // newrzs
      for (int i = 0; i < gg.ncorners; i++)
      {
        int k = gg.rvids[i];
        gg.newrzs[i] = gg.newzs[k];
      }
      // Alignment changes newzs and newrzs before the bounding box is taken, so the box reflects
      // the snapped corners.
      align_newzs(gg.ncorners, gg.newrzs, gg.rvids, gg.nz, gg.newzs, gg.newbetas, gg.eps);
      find_zminmax(gg.ncorners, gg.newrzs, out gg.newxmin, out gg.newxmax, out gg.newymin, out gg.newymax);
      // The image corners also become the rectangle description in nrect, xrect and yrect.
      gg.nrect = gg.ncorners;
      gg.xrect = new double[gg.ncorners];
      gg.yrect = new double[gg.ncorners];
      for (int i = 0; i < gg.ncorners; i++)
      {
        gg.xrect[i] = gg.newrzs[i].Real;
        gg.yrect[i] = gg.newrzs[i].Imaginary;
      }
      done = null;
    }//end calculate_newzs

    /// <summary>
    /// Start from last quadrilateral of previous point, to find the quadrilateral holding z.
    /// </summary>
    /// <param name="gg"></param>
    /// <param name="z"></param>
    /// <param name="zs"></param>
    /// <param name="eps"></param>
    /// <returns></returns>
    private static int z2q_simple(GridGen gg, Complex z, Complex[] zs, double eps)
    {
      int nq = gg.nquadrilaterals;
      int i;
      // Tests quadrilaterals cyclically from lastqi and moves lastqi to the hit, so every
      // quadrilateral is tried at most once.
      int qid = gg.lastqi;

      for (i = 0; i < nq; i++)
      {
        Quadrilateral qd = gg.quadrilaterals[qid];
        // Tests the straight-sided quadrilateral through the four vertices in zs, within eps.
        if (Geometry1.in_quadrilateral(z, zs, qd.vids, eps))
        {
          gg.lastqi = qid;
          return qid;
        }
        else
        {
          qid = (qid + 1) % nq;
        }
      }
      return -1;
    }//end z2q

    private static int z2q(GridGen gg, Complex z, Complex[] zs, double eps)
    {
      // The refined outlines exist only when map_quadrilaterals ran, which matches this nppe test.
      if (gg.nppe > 0)
      {
        int nq = gg.nquadrilaterals;
        int i;
        int qid = gg.lastqi;
        for (i = 0; i < nq; i++)
        {
          // Tests the outline whose diagonal sides follow the mapped diagonal points, which is
          // closer to the true image of the quadrilateral.
          if (Geometry1.in_poly(z, gg.nqivertices[qid],gg.qivertices[qid], eps) != 0)
          {
            gg.lastqi = qid;
            return qid;
          }
          qid = (qid + 1) % nq;
        }
      }
      else
      {
        return z2q_simple(gg, z, zs, eps);
      }
      return -1;
    }

    /// <summary>
    /// Conformal mapping from one grid to another grid
    /// </summary>
    /// <param name="gg">gridgen</param>
    /// <param name="z">a complex number.</param>
    /// <returns></returns>
    public static Complex map_point(GridGen gg, Complex z)
    {
      // Maps an image-region point back to the physical plane; the result stays NaN when no
      // quadrilateral holds z or the inversion fails.
      Complex result = new Complex(Double.NaN, Double.NaN);
      double eps = gg.eps;
      Quadrilateral[] qs = gg.quadrilaterals;
      int count = gg.nz;
      Complex[] zs = gg.newzs;
      Complex[][] ws = gg.ws;
      int qid, i;
      Complex w = ZZERO;
      bool onvertex = false;
      
      // Also moves lastqi, so consecutive calls near each other search less.
      qid = z2q(gg, z, zs, eps);
      int idx = -1, idx2 = -1;
      double distance = double.MaxValue;
      if (qid < 0)
        return result;
      int[] vids = qs[qid].vids;
      // A point within eps of a vertex takes that vertex's prevertex directly; otherwise the
      // nearest vertex becomes the start for inversion.
      for (i = 0; i < 4; i++)
      {
        int id = vids[i];
        double d = Complex.Abs(z - zs[id]);
        if (d < eps)
        {
          w = gg.ws[qid][id];
          idx = id;
          onvertex = true;
          break;
        }
        else
        {
          if (d < distance)
          {
            idx2 = id;
            distance = d;
          }
        }
      }
      if (onvertex)
        i = 0;
      else
        w = SCTransform.sc_z2w(gg.newsc, z, zs[idx2], ws[qid][idx2], gg.newAs[qid], ZZERO, gg.newAs[qid], ZZERO, gg.newBs[qid], ws[qid],  eps * 10.0, out i);

      // Status 0 or 1 from the inversion is accepted; a vertex hit is treated as status 0.
      if (i < 2)
      {
        // The prevertex is evaluated through the physical transform with the same quadrilateral's
        // As and Bs, giving the physical point.
        result = SCTransform.sc_w2z(gg.sc, w, idx, ZZERO, gg.As[qid], -1, gg.Bs[qid], ws[qid]);
        // For status 1 the lookup is repeated on the physical result; only its update of lastqi is
        // kept.
        if (i != 0) // on a border line
          z2q_simple(gg, result, gg.zs, eps);// re-determine correct quadrilateral id.
      }
      return result;
    }//end map_point

    /// <summary>
    /// Snaps each coordinate within eps of the image bounding box to that edge; with newxmax = 1
    /// and eps = 1e-12, x = 0.9999999999995 becomes 1.
    /// </summary>
    public static void align_onboundaries(GridGen gg, ref Complex z)
    {
      double eps = gg.eps;
      double x = z.Real;
      double y = z.Imaginary;
      if (Math.Abs(x - gg.newxmin) < eps)
        x = gg.newxmin;
      else if (Math.Abs(x - gg.newxmax) < eps)
        x = gg.newxmax;
      if (Math.Abs(y - gg.newymin) < eps)
        y = gg.newymin;
      else if (Math.Abs(y - gg.newymax) < eps)
        y = gg.newymax;
      z = x + I * y;
    }//end align_onboundaries

    /// <summary>
    /// Mapping quadrilaterals to newsc
    /// </summary>
    /// <param name="gg"></param>
    private static void map_quadrilaterals(GridGen gg)
    {
      // Builds, for each quadrilateral, an image-region outline whose diagonal sides follow the
      // mapped images of the diagonals instead of straight lines.
      int nppe = gg.nppe;
      int nq = gg.nquadrilaterals;
      Complex[][] zs_q = new Complex[nq][];
      int i, j;

      for (i = 0; i < nq; i++)
      {
        zs_q[i] = new Complex[nppe];
      }
      // Samples points along each diagonal in the physical plane, inverts them through sc, and
      // maps the prevertices forward through newsc.
      for (i = 0; i < nq; i++)
      {
        Quadrilateral qd = gg.quadrilaterals[i];
        Complex[] new_zs = zs_q[i];
        Complex z0 = gg.zs[qd.vids[0]];
        Complex z2 = gg.zs[qd.vids[2]];
        for (j = 0; j < nppe; j++)
        {
          // The points sit at fractions (j + 1) / (nppe + 1) from z0, so nppe = 3 gives 1/4, 1/2
          // and 3/4, never the endpoints.
          Complex z = (z0 * (nppe - j) + z2 * (j + 1)) / (nppe + 1);
          // The inversion starts from the nearer end: with nppe = 3, j = 0 starts at vids[0] and j
          // = 1 and 2 start at vids[2].
          int idx = (j < nppe / 2) ? qd.vids[0] : qd.vids[2];
          int k;
          Complex w = SCTransform.sc_z2w(gg.sc, z, gg.zs[idx], gg.ws[i][idx], gg.As[i], ZZERO, gg.As[i], ZZERO, gg.Bs[i], gg.ws[i], gg.eps * 10.0, out k);
          new_zs[j] = SCTransform.sc_w2z(gg.newsc, w, -1, ZZERO, gg.newAs[i], -1, gg.newBs[i], gg.ws[i]);
        }
      }
      // Each diagonal is keyed as (smaller id << 16) + larger id, unique while ids stay below
      // 65536, which NMAX keeps.
      Dictionary<int, Quadrilateral> neighbours = new Dictionary<int, Quadrilateral>();
      for (i = 0; i < nq; i++)
      {
        Quadrilateral qd = gg.quadrilaterals[i];
        int hash;
        if (qd.vids[0] < qd.vids[2])
          hash = (qd.vids[0] << 16) + qd.vids[2];
        else
          hash = (qd.vids[2] << 16) + qd.vids[0];
        // Add throws on a repeated key, and each quadrilateral has its own diagonal.
        neighbours.Add(hash, qd);
      }

      // qi vertices;
      gg.nqivertices = new int[nq];
      // Each outline walks the four sides, adding the start vertex of each side and, for a side
      // that is another quadrilateral's diagonal, that diagonal's sampled points.
      gg.qivertices = new Complex[nq][];
      for (i = 0; i < nq; i++)
      {
        gg.qivertices[i] = new Complex[gg.nppq];
        Quadrilateral qd = gg.quadrilaterals[i];
        Complex[] qivs = gg.qivertices[i];

        for (int k = 0; k < 4; k++)
        {
          int id1 = qd.vids[k];
          int id2 = qd.vids[(k + 1) % 4];
          int diff = Math.Abs(id1 - id2);
          
          qivs[gg.nqivertices[i]] = gg.newzs[id1];
          gg.nqivertices[i]++;
          // Ids differing by 1, or by nz - 1 for the closing pair, form boundary sides, which stay
          // straight.
          if (diff != 1 && diff != gg.nz - 1)
          {
            int hash;
            if (id1 < id2)
              hash = (id1 << 16) + id2;
            else
              hash = (id2 << 16) + id1;
            Quadrilateral qd2 = neighbours.ContainsKey(hash) ? neighbours[hash] : null;
            Complex[] zs_q2 = zs_q[qd2.id];
            // The sampled points run from that quadrilateral's vids[0] to vids[2], so they are
            // added forward when this side starts at vids[0] and reversed otherwise.
            if (id1 == gg.quadrilaterals[qd2.id].vids[0])
            {
              for (j = 0; j < nppe; j++)
              {
                qivs[gg.nqivertices[i]] = zs_q2[j];
                gg.nqivertices[i]++;
              }
            }
            else
            {
              for (j = nppe - 1; j >= 0; j--)
              {
                qivs[gg.nqivertices[i]] = zs_q2[j];
                gg.nqivertices[i]++;
              }
            }
          }
        }
        // Repeating the first vertex closes the outline for in_poly.
        qivs[gg.nqivertices[i]] = gg.newzs[qd.vids[0]];
        gg.nqivertices[i]++;
      }
      neighbours = null;
      zs_q = null;
    }//end map_quadrilaterals

    /// <summary>
    /// Generate new grid.
    /// </summary>
    /// <param name="gg"></param>
    private static void generate_grid(GridGen gg)
    {
      int i, j;
      Complex z;
      int count = 0;

      // Without supplied grid points a regular nx by ny lattice is laid over the image bounding
      // box; otherwise each point is read as x and y fractions of that box.
      if (gg.gridpoints == null)
      {
        int nx = gg.nx, ny = gg.ny;
        // nx is at least 2 after clamping; a box from 0 to 1 with nx = 5 gives step 0.25.
        double stepx = (gg.newxmax - gg.newxmin) / (nx - 1);
        double stepy = (gg.newymax - gg.newymin) / (ny - 1);
        Complex z0 = gg.newxmin + I * gg.newymin;
        for (j = 0; j < ny; j++)
        {
          Complex z2 = z0 + I * stepy * j;
          for (i = 0; i < nx; i++)
          {
            z = z2 + stepx * i;
            align_onboundaries(gg, ref z);
            // Points outside the image corner polygon are skipped rather than mapped.
            if (Geometry1.in_poly(z, gg.ncorners, gg.newrzs, gg.eps) != 0)
            {
              // The mapped value is discarded; only count changes.
              map_point(gg, z);
              count++;
            }
          }
        }
      }
      else
      {
        double delx = gg.newxmax - gg.newxmin;
        double dely = gg.newymax - gg.newymin;
        Complex z0 = gg.newxmin + I * gg.newymin;
        int n = gg.ngridpoints;
        Complex[] gridpoints = gg.gridpoints;

        for (i = 0; i < n; i++)
        {
          // Fractions 0 and 1 land on the box edges; for a box from 0 to 2, a fraction of 0.5
          // gives x = 1.
          Complex z2 = z0 + delx * gridpoints[i].Real + I * dely * gridpoints[i].Imaginary;
          align_onboundaries(gg, ref z2);
          if (Geometry1.in_poly(z2, gg.ncorners, gg.newrzs, gg.eps) != 0)
          {
            map_point(gg, z2);
            count++;
          }
        }
      }
    }//end generate_grid

    /// <summary>
    /// Map a regular nx by ny grid of the image region.
    /// </summary>
    /// <param name="gg">GridGen</param>
    /// <param name="nx">number of x(col)</param>
    /// <param name="ny">number of y(row)</param>
    /// <returns></returns>
    public static Complex[,] generate_grid(GridGen gg, int nx, int ny)
    {
      // Returns an array indexed [column, row]; points outside the image corner polygon hold NaN.
      if (nx <= 0 || ny <= 0)
        return null;
      int i, j;
      int count = 0;
      // A box from 0 to 1 with nx = 5 gives columns at 0, 0.25, 0.5, 0.75 and 1.
      double stepx = (gg.newxmax - gg.newxmin) / (nx - 1);
      double stepy = (gg.newymax - gg.newymin) / (ny - 1);
      Complex z0 = gg.newxmin + I * gg.newymin;
      Complex z1, z2;
      Complex [,] result = new Complex[nx, ny];
      for (j = 0; j < ny; j++)
      {
        z1 = z0 + I * stepy * j;
        for (i = 0; i < nx; i++)
        {
          z2 = z1+ stepx * i;
          align_onboundaries(gg, ref z2);
          // Snapping before the test keeps edge points, shifted by rounding, inside the polygon.
          if (Geometry1.in_poly(z2, gg.ncorners, gg.newrzs, gg.eps) != 0)
          {
            result[i, j] = map_point(gg, z2);
            count++;
          }
          else
            result[i, j] = new Complex(double.NaN, double.NaN);
        }
      }
      return result;
    }//end generate_grid

    /// <summary>
    /// Map a grid given by x and y ratios of the image region.
    /// </summary>
    /// <param name="gg"></param>
    /// <param name="xfac">ratio of X(col)</param>
    /// <param name="yfac">ratio of Y(row)</param>
    /// <returns></returns>
    public static Complex[,] generate_grid(GridGen gg, double[] xfac, double[] yfac)
    {
      // Each output cell [i, j] maps the point at fractions xfac[i] and yfac[j] of the image
      // bounding box, or holds NaN outside the corner polygon.
      if (xfac == null || yfac == null)
        return null;
      int count = 0;
      int nx = xfac.Length;
      int ny = yfac.Length;
      // 0 maps to the box minimum and 1 to its maximum; for a width of 2 and xfac[i] = 0.25, x
      // lies 0.5 past newxmin.
      double delx = gg.newxmax - gg.newxmin;
      double dely = gg.newymax - gg.newymin;
      Complex z0 = gg.newxmin + I * gg.newymin;
      Complex[,] result = new Complex[nx, ny];
      // Rows run in parallel; each task writes only its own column j of the result.
      Parallel.For(0, ny, j =>
      {
        Complex z2 = z0 + I * dely * yfac[j];
          for (int i = 0; i < nx; i++)
          {
            Complex z = z2 + delx * xfac[i];
            align_onboundaries(gg, ref z);
            if (Geometry1.in_poly(z, gg.ncorners, gg.newrzs, gg.eps) != 0)
            {
              result[i, j] = map_point(gg, z);
              count++;
            }
            else
              result[i, j] = new Complex(double.NaN, double.NaN);
          }
      });
      return result;
    }

  }//end class
}//end ns
