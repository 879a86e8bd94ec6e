/*
 * Mirrors a CurvilinearGrid into parallel MC by NC arrays of X, Y, Z, Flag and Code, and can write
 * them back. The constructor stores the grid's coordinate system and fills the arrays through
 * GetGrid. ChangeSize refills the arrays at a new size from a grid, and SetGrid pushes the arrays
 * into a grid, deriving each node's Code and Active state from the stored Code.
 */
using EVRALIX.Common.Numerical;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems;
using System;

namespace GridPlus {
  // 网格数据格式
  public class GridData {
    // 网格坐标和控制条件
    public int MC, NC;
    public double[,] XC, YC, ZC; // MC*NC
    public byte[,] Flag, Code;    // MC*NC

    // 网格投影
    private ProjNet.CoordinateSystems.CoordinateSystem _coordSys;

    public GridData(CurvilinearGrid g) {
      _coordSys = g.CoordSys;
      GetGrid(g);
    }

    /// <summary>
    /// New arrays already hold 0, so init only changes X, Y and Z, which become NaN.
    /// </summary>
    public void SetSize(int nx, int ny, bool init = false) {
      MC = nx;
      NC = ny;
      XC = new double[MC, NC];
      YC = new double[MC, NC];
      ZC = new double[MC, NC];
      Flag = new byte[MC, NC];
      Code = new byte[MC, NC];
      if (init) {
        for (int j = 0; j < NC; j++) {
          for (int i = 0; i < MC; i++) {
            XC[i, j] = double.NaN;
            YC[i, j] = double.NaN;
            ZC[i, j] = double.NaN;
            Flag[i, j] = 0;
            Code[i, j] = 0;
          }
        }
      }
    }

    // 改变网格大小, 只复制给定大小范围内的数据
    public void ChangeSize(CurvilinearGrid g, int M, int N) {
      SetSize(M, N, false);
      for (int j = 0; j < N; j++) {
        for (int i = 0; i < M; i++) {
          // Slots outside g, slots whose node is null, and every slot when g is null get NaN
          // coordinates and zero Flag and Code.
          if (g != null && i >= 0 && i < g.NX && j >= 0 && j < g.NY && g.Nodes[i, j] != null) {
            var nd = g.Nodes[i, j];
            XC[i, j] = nd.X;
            YC[i, j] = nd.Y;
            ZC[i, j] = nd.Z;
            Flag[i, j] = nd.Flag;
            Code[i, j] = nd.Code;
          } else {
            XC[i, j] = double.NaN;
            YC[i, j] = double.NaN;
            ZC[i, j] = double.NaN;
            Flag[i, j] = 0;
            Code[i, j] = 0;
          }
        }
      }
    }

    // 从grid控制文件中提取数据
    public void GetGrid(CurvilinearGrid g) {
      // Called with init false, so slots whose node is null keep 0 coordinates rather than NaN.
      SetSize(g.NX, g.NY, false);
      GridNode gnd;
      for (int i = 0; i < MC; i++) {
        for (int j = 0; j < NC; j++) {
          gnd = g.Nodes[i, j];
          if (gnd != null) {
            // A node with Flag 0 has its X and Y replaced by NaN but keeps its Z, Flag and Code.
            if (gnd.Flag == 0) {
              XC[i, j] = double.NaN;
              YC[i, j] = double.NaN;
            } else {
              XC[i, j] = gnd.X;
              YC[i, j] = gnd.Y;
            }
            ZC[i, j] = gnd.Z;
            Flag[i, j] = gnd.Flag;
            Code[i, j] = gnd.Code;
          }
        }
      }
    }

    // 设置grid控制文件
    public void SetGrid(ref CurvilinearGrid g, int nx = 0, int ny = 0) {
      // The array size is used only when both nx and ny are 0.
      if (nx == 0 && ny == 0) {
        nx = MC;
        ny = NC;
      }
      g.SetGridSize(nx, ny, false);
      GridNode gnd;
      for (int i = 0; i < nx; i++) {
        for (int j = 0; j < ny; j++) {
          gnd = g.Nodes[i, j];
          gnd.X = XC[i, j];
          gnd.Y = YC[i, j];
          gnd.Z = ZC[i, j];
          gnd.Flag = Flag[i, j];
          // Any positive Code becomes CartesianInterior and marks the node active; 0 gives NONE
          // and an inactive node.
          gnd.Code = (byte)(Code[i, j] > 0 ? BCType.CartesianInterior : BCType.NONE);
          gnd.Active = Code[i, j] > 0 ? true : false;
        }
      }
    }

    /// <summary>
    /// Stores the given arrays themselves rather than copies, so later writes to x or y show
    /// through XC and YC.
    /// </summary>
    public void SetCoords(double[,] x, double[,] y) {
      XC = x;
      YC = y;
    }
    // 复制数组
    public static T[,] CopyArray<T>(T[,] X) {
      int row = X.GetLength(0);
      int col = X.GetLength(1);
      T[,] A = new T[row, col];
      // Array.Copy treats both rank-2 arrays as one row-major run of X.Length elements, giving a
      // copy of the same shape; elements of a reference type are shared, not cloned.
      Array.Copy(X, A, X.Length);
      return A;
    }
  }
}
