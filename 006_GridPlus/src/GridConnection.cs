/*
 * Joins a local curvilinear grid onto the nearest grid in a collection and returns a new merged
 * grid. Connect scans the selected block of the local grid and uses FindNode to pick the nearest
 * existing grid. It then pairs each active block node with its closest valid node in that grid,
 * keeping one pair per existing node. Linear regressions over the paired indices, tested with
 * IsClose, choose a mapping from existing-grid indices to local indices, built with Index or with
 * block edge offsets. ConnectGrids applies that mapping to lay both grids into one enlarged array,
 * re-activates cells along the joined edge and resets every node's code.
 */
using EVRALIX.Common.Numerical;
using EVRALIX;
using ProjNet.CoordinateSystems.Transformations;
using System.Collections.Generic;
using System;

namespace GridPlus {
  /// <summary>
  /// 使用线性方程自相关性图来匹配局部网格和已有网格
  /// </summary>
  public class GridConnection {
    /// <summary>
    /// Indices of one matched pair: (I1, J1) in the local grid and (I2, J2) in the existing grid.
    /// </summary>
    public int I1, J1, I2, J2;
    /// <summary>
    /// Squared distance between the paired nodes, as FindNode reports it; it is only ever compared
    /// with other such values.
    /// </summary>
    public double Dist;

    public int[] Indices
    {
      get
      {
        // Builds a new array on every read, in the order local I, local J, existing I, existing J;
        // Connect and ConnectGrids read positions 0 to 3 in that order.
        return [I1, J1, I2, J2];
      }
    }

    /// <summary>
    /// 匹配出的相关线性构造函数
    /// </summary>
    /// <param name="i1">网格1节点 I 坐标</param>
    /// <param name="j1">网格1节点 J 坐标</param>
    /// <param name="i2">网格2节点 I 坐标</param>
    /// <param name="j2">网格2节点 J 坐标</param>
    /// <param name="dist">网格节点之间距离</param>
    public GridConnection(int i1, int j1, int i2, int j2, double dist) {
      Update(i1, j1, i2, j2, dist);
    }

    /// <summary>
    /// 更新节点匹配关系
    /// </summary>
    /// <param name="i1">网格1节点 I 坐标</param>
    /// <param name="j1">网格1节点 J 坐标</param>
    /// <param name="i2">网格2节点 I 坐标</param>
    /// <param name="j2">网格2节点 J 坐标</param>
    /// <param name="dist">网格节点之间距离</param>
    public void Update(int i1, int j1, int i2, int j2, double dist) {
      I1 = i1;
      J1 = j1;
      I2 = i2;
      J2 = j2;
      Dist = dist;
    }

    /// <summary>
    /// 将现有网格和局部网格通过回归关系拼合
    /// </summary>
    /// <param name="grid">现有网格</param>
    /// <param name="grids">现有网格集合</param>
    /// <param name="block">局部网格选区</param>
    public static CurvilinearGrid Connect(CurvilinearGrid grid, List<CurvilinearGrid> grids, GridBlock block) {
      // A null block or collection yields null, as does finding no nearest grid or no matching
      // mapping further down.
      if (block == null || grids == null) { // 数据输入错乱
        return null;
      }
      // 找到最接近的现有网格
      CurvilinearGrid grd1 = null;
      ICoordinateTransformation coordTrans;
      GridNode gnd;
      double x, y;
      // Holds squared distances, to match what FindNode returns.
      double minDist = double.MaxValue;

      // Only the first active node, in I-major order, that gets a match in any grid decides grd1:
      // all grids are compared at that node, then both breaks end the scan.
      for (int i = block.I1; i <= block.I2; i++) {
        for (int j = block.J1; j <= block.J2; j++) {
          if (grid.NodeActive(i, j)) {
            foreach (var grd in grids) {
              // The transform is built per candidate, since each grid in the collection carries
              // its own coordinate system.
              coordTrans = Cartography.GetCoordTrans(grid.CoordSys, grd.CoordSys);
              if (Cartography.IsCoordinatesValid(grid.Nodes[i, j].X, grid.Nodes[i, j].Y, grid.CoordSys)) {
                (x, y) = Cartography.Transform(coordTrans, grid.Nodes[i, j].X, grid.Nodes[i, j].Y);
                gnd = FindNode(grd, x, y, out double minDist1);
                // The strict comparison keeps the earlier grid in the list when two grids tie on
                // distance.
                if (gnd != null && minDist > minDist1) {
                  minDist = minDist1;
                  grd1 = grd;
                }
              }
            }
            if (grd1 != null) {
              break;
            }
          }
        }
        if (grd1 != null) {
          break;
        }
      }
      if (grd1 == null) {
        return null;
      }
      // 以近距离连接的现有grid为主进行投影转换
      coordTrans = Cartography.GetCoordTrans(grid.CoordSys, grd1.CoordSys);
      // 找到两个网格在边界上的连接，多个局部区域投影会以有重叠
      var grds = new List<GridConnection>();
      // Several block nodes can project onto the same grd1 node; the inner loop keeps one
      // connection per grd1 node, so the list ends with at most one entry per existing node.
      for (int i = block.I1; i <= block.I2; i++) {
        for (int j = block.J1; j <= block.J2; j++) {
          if (grid.NodeActive(i, j) && Cartography.IsCoordinatesValid(grid.Nodes[i, j].X, grid.Nodes[i, j].Y, grid.CoordSys)) {
            (x, y) = Cartography.Transform(coordTrans, grid.Nodes[i, j].X, grid.Nodes[i, j].Y);
            gnd = FindNode(grd1, x, y, out double dist1);
            if (gnd != null) {
              bool isNew = true;
              for (int p = 0; p < grds.Count; p++) {
                if (grds[p].I2 == gnd.I && grds[p].J2 == gnd.J) {
                  // When a closer block node claims the same grd1 node, the local end is replaced:
                  // local (4,7) at 2.0 and then (5,7) at 0.5, both nearest existing (10,3), leave
                  // the entry as (5,7,10,3,0.5).
                  if (grds[p].Dist > dist1) {
                    grds[p].Update(i, j, gnd.I, gnd.J, dist1);
                  }
                  isNew = false;
                }
              }
              if (isNew == true) {
                grds.Add(new GridConnection(i, j, gnd.I, gnd.J, dist1));
              }
            }
          }
        }
      }
      // 更新重合区域
      bool first = true;
      var block1 = new GridBlock(grid);
      var block2 = new GridBlock(grd1);
      var pairs = new List<int[]>();
      for (int i = 0; i < grds.Count; i++) {
        // 转换关系
        pairs.Add(grds[i].Indices);
        // block1 and block2 receive each connection's local and existing indices, with true passed
        // only for the first pair; FindEdge on them later gives the side codes used by the
        // fallback mappings.
        block1.Update(grds[i].I1, grds[i].J1, first);
        block2.Update(grds[i].I2, grds[i].J2, first);
        first = false;
      }
      // linear regression
      int n = pairs.Count;
      // With fewer than two pairs, no regression is run and the method returns null.
      if (n > 1) {
        double[] itotal = new double[n], jtotal = new double[n], iprime = new double[n], jprime = new double[n];
        double[] parJI, parIJ, parII, parJJ;
        for (var i = 0; i < n; i++) {
          jtotal[i] = pairs[i][0]; // ii, jj
          jprime[i] = pairs[i][1];
          itotal[i] = pairs[i][2]; // ij, ji
          iprime[i] = pairs[i][3];
        }
        // 回归分析，找到最多连接的情况
        parII = Regression.Compute(itotal, jtotal);
        parJJ = Regression.Compute(iprime, jprime);
        parIJ = Regression.Compute(itotal, jprime);
        parJI = Regression.Compute(iprime, jtotal);
        // 找到连接变换的覆盖边界
        int side1 = block1.FindEdge();
        int side2 = block2.FindEdge();
        if (IsClose(Math.Abs(parIJ[0]), 1) && IsClose(Math.Abs(parIJ[2]), 1) // II/JJ = 1/-1
        && IsClose(Math.Abs(parJI[0]), 1) && IsClose(Math.Abs(parJI[2]), 1)) {
          // 默认方向旋转后连接
          Func<int, int, int[]> func = (int i, int j) => {
            // For example, parJI = [-1, 20, ...] with existing j = 3 gives local i = 17.
            int ni = Index(parJI, j);
            int nj = Index(parIJ, i);
            return [ni, nj];
          };
          // Side 0 reaches the default case in ConnectGrids, so no extra cells are activated for
          // the regression-only mappings.
          return ConnectGrids(grid, grd1, func, pairs, 0);
        } else if (IsClose(Math.Abs(parII[0]), 1) && IsClose(Math.Abs(parII[2]), 1) // II/JJ = 1/1
        && IsClose(Math.Abs(parJJ[0]), 1) && IsClose(Math.Abs(parJJ[2]), 1)) {
          // 默认方向仅平移后连接
          Func<int, int, int[]> func = (int i, int j) => {
            int ni = Index(parII, i);
            int nj = Index(parJJ, j);
            return [ni, nj];
          };
          return ConnectGrids(grid, grd1, func, pairs, 0);
        } else {
          // Fallback when neither pair of fits is exact: one local index comes from the block
          // offset arithmetic, mirrored or shifted relative to block1's and block2's I1/J1, and
          // the other comes from a regression. A side code outside 1 to 4 breaks out to the final
          // return null.
          switch (side1) {
            case 1: // left
              switch (side2) {
                case 1: // left
                  // 反向后平移
                  Func<int, int, int[]> func = (int i, int j) => {
                    // func is declared in this first section; the whole switch block is one C#
                    // scope, so later sections only assign it. Here, with block1.I1 = 5 and
                    // block2.I1 = 3, existing i = 3 maps to local 5 and i = 4 to local 4, running
                    // the existing grid the opposite way.
                    int ni = block1.I1 - (i - block2.I1);
                    int nj = Index(parJJ, j);
                    return [ni, nj];
                  };
                  return ConnectGrids(grid, grd1, func, pairs, side1);
                case 2: // top
                  func = (int i, int j) => {
                    int ni = block1.I1 - (j - block2.J1);
                    int nj = Index(parIJ, i);
                    return [ni, nj];
                  };
                  return ConnectGrids(grid, grd1, func, pairs, side1);
                case 3: // right
                  func = (int i, int j) => {
                    // This is the same offset without reversal: with block1.I1 = 5 and block2.I1 =
                    // 3, existing i = 4 maps to local 6.
                    int ni = block1.I1 + (i - block2.I1);
                    int nj = Index(parJJ, j);
                    return [ni, nj];
                  };
                  return ConnectGrids(grid, grd1, func, pairs, side1);
                case 4: // bottom
                  func = (int i, int j) => {
                    int ni = block1.I1 + (j - block2.J1);
                    int nj = Index(parIJ, i);
                    return [ni, nj];
                  };
                  return ConnectGrids(grid, grd1, func, pairs, side1);
              }
              // Reached only when side2 is outside 1 to 4, and leads to the return of null.
              break;
            case 2: // top
              switch (side2) {
                case 1: // left
                  Func<int, int, int[]> func = (int i, int j) => {
                    int ni = Index(parJI, j);
                    int nj = block1.J1 - (i - block2.I1);
                    return [ni, nj];
                  };
                  return ConnectGrids(grid, grd1, func, pairs, side1);
                case 2: // top
                  func = (int i, int j) => {
                    int ni = Index(parII, i);
                    int nj = block1.J1 - (j - block2.J1);
                    return [ni, nj];
                  };
                  return ConnectGrids(grid, grd1, func, pairs, side1);
                case 3: // right
                  func = (int i, int j) => {
                    int ni = Index(parJI, j);
                    int nj = block1.J1 + (i - block2.I1);
                    return [ni, nj];
                  };
                  return ConnectGrids(grid, grd1, func, pairs, side1);
                case 4: // bottom
                  func = (int i, int j) => {
                    int ni = Index(parII, i);
                    int nj = block1.J1 + (j - block2.J1);
                    return [ni, nj];
                  };
                  return ConnectGrids(grid, grd1, func, pairs, side1);
              }
              break;
            case 3: // right
              switch (side2) {
                case 1: // left
                  Func<int, int, int[]> func = (int i, int j) => {
                    int ni = block1.I1 + (i - block2.I1);
                    int nj = Index(parJJ, j);
                    return [ni, nj];
                  };
                  return ConnectGrids(grid, grd1, func, pairs, side1);
                case 2: // top
                  func = (int i, int j) => {
                    int ni = block1.I1 + (j - block2.J1);
                    int nj = Index(parIJ, i);
                    return [ni, nj];
                  };
                  return ConnectGrids(grid, grd1, func, pairs, side1);
                case 3: // right
                  func = (int i, int j) => {
                    int ni = block1.I1 - (i - block2.I1);
                    int nj = Index(parJJ, j);
                    return [ni, nj];
                  };
                  return ConnectGrids(grid, grd1, func, pairs, side1);
                case 4: // bottom
                  func = (int i, int j) => {
                    int ni = block1.I1 - (j - block2.J1);
                    int nj = Index(parIJ, i);
                    return [ni, nj];
                  };
                  return ConnectGrids(grid, grd1, func, pairs, side1);
              }
              break;
            case 4: // bottom
              switch (side2) {
                case 1: // left
                  Func<int, int, int[]> func = (int i, int j) => {
                    int ni = Index(parJI, j);
                    int nj = block1.J1 + (i - block2.I1);
                    return [ni, nj];
                  };
                  return ConnectGrids(grid, grd1, func, pairs, side1);
                case 2: // top
                  func = (int i, int j) => {
                    int ni = Index(parII, i);
                    int nj = block1.J1 + (j - block2.J1);
                    return [ni, nj];
                  };
                  return ConnectGrids(grid, grd1, func, pairs, side1);
                case 3: // right
                  func = (int i, int j) => {
                    int ni = Index(parJI, j);
                    int nj = block1.J1 - (i - block2.I1);
                    return [ni, nj];
                  };
                  return ConnectGrids(grid, grd1, func, pairs, side1);
                case 4: // bottom
                  func = (int i, int j) => {
                    int ni = Index(parII, i);
                    int nj = block1.J1 - (j - block2.J1);
                    return [ni, nj];
                  };
                  return ConnectGrids(grid, grd1, func, pairs, side1);
              }
              break;
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Builds the merged grid: func maps each existing-grid index pair to local indices, and (ai,
    /// aj) shift the result so no index is negative. grd's nodes are written first, transformed
    /// into grid's system, and grid's nodes then overwrite any overlap. connectors hold [local I,
    /// local J, existing I, existing J], and side picks which connector cells to activate.
    /// </summary>
    private static CurvilinearGrid ConnectGrids(CurvilinearGrid grid, CurvilinearGrid grd,
      Func<int, int, int[]> func, List<int[]> connectors, int side) {
      // 左下角为坐标 0,0 的新网格的 NX, NY, 如果小于0则为偏移值
      // 如果偏移值大于0则表示该方向上没有超出网格现有坐标
      int pi, pj, qi, qj, nx, ny, mx, my;
      // This transform runs opposite to the one in Connect: grd's coordinates go into grid's
      // system, which the new grid adopts.
      var coordTrans = Cartography.GetCoordTrans(grd.CoordSys, grid.CoordSys);
      int[] ntheta;
      // The extents come only from the images of (0,0) and (grd.NX, grd.NY), the latter one step
      // past grd's last node; the affine mappings are monotone in each index, so these two corners
      // bound every mapped node.
      int[] ntheta00 = func(0, 0);
      int[] ntheta11 = func(grd.NX, grd.NY);
      // 确定新网格最左下角偏移量
      if (ntheta00[0] < ntheta11[0]) {
        pi = ntheta00[0];
        qi = ntheta11[0];
      } else {
        qi = ntheta00[0];
        pi = ntheta11[0];
      }
      if (ntheta00[1] < ntheta11[1]) {
        pj = ntheta00[1];
        qj = ntheta11[1];
      } else {
        qj = ntheta00[1];
        pj = ntheta11[1];
      }
      int ai = pi < 0 ? -pi : 0;
      int aj = pj < 0 ? -pj : 0;
      mx = (grid.NX > qi + 1 ? grid.NX : qi + 1) + ai;
      my = (grid.NY > qj + 1 ? grid.NY : qj + 1) + aj;
      // 创建新网格
      CurvilinearGrid grid1 = new CurvilinearGrid {
        Name = string.Format("{0} + {1}", grid.Name, grd.Name)
      };
      grid1.SetGridSize(mx, my, true);
      grid1.SetCoordSys(grid.CoordSys, false);
      // 转化旧网格节点
      for (int i = 0; i < grd.NX; i++) {
        for (int j = 0; j < grd.NY; j++) {
          ntheta = func(i, j);
          nx = ntheta[0] + ai;
          ny = ntheta[1] + aj;
          // Existing nodes go through coordTrans so that all coordinates in grid1 share grid's
          // coordinate system.
          grid1.Nodes[nx, ny].SetGridNode(grd.Nodes[i, j], true, coordTrans);
        }
      }
      // 写入新网格
      for (int i = 0; i < grid.NX; i++) {
        nx = i + ai;
        for (int j = 0; j < grid.NY; j++) {
          ny = j + aj;
          // This is written after grd's nodes, so where both map to the same slot, the local
          // grid's node is the one kept.
          grid1.Nodes[nx, ny].SetGridNode(grid.Nodes[i, j], true);
        }
      }
      // 根据边界确定旧网格覆盖的范围
      // 在某一边添加了网格，则该边是超出原网格范围的，
      // 需要处理原网格在超出范围上的覆盖-单元格激活-否则边界上的单元格失活
      switch (side) {
        // Cases 1 and 2 step one column left or one row down from each connector's shifted local
        // node before activating a cell; cases 3 and 4 activate the cell at the node itself.
        case 1:
          for (int i = 0; i < connectors.Count; i++) {
            nx = connectors[i][0] + ai - 1;
            ny = connectors[i][1] + aj;
            grid1.ActiveCell(nx, ny);
          }
          break;
        case 2:
          for (int i = 0; i < connectors.Count; i++) {
            nx = connectors[i][0] + ai;
            ny = connectors[i][1] + aj - 1;
            grid1.ActiveCell(nx, ny);
          }
          break;
        case 3:
          for (int i = 0; i < connectors.Count; i++) {
            nx = connectors[i][0] + ai;
            ny = connectors[i][1] + aj;
            grid1.ActiveCell(nx, ny);
          }
          break;
        case 4:
          for (int i = 0; i < connectors.Count; i++) {
            nx = connectors[i][0] + ai;
            ny = connectors[i][1] + aj;
            grid1.ActiveCell(nx, ny);
          }
          break;
        default:
          break;
      }
      // 更新连接边界节点类型
      for (int j = 0; j < my; j++) {
        for (int i = 0; i < mx; i++) {
          // Every node of the merged grid is recoded, not just the joined edge: active cells get
          // CartesianInterior and all others NONE.
          grid1.Nodes[i, j].Code = (byte)(grid1.CellActive(i, j) ? BCType.CartesianInterior : BCType.NONE);
        }
      }

      return grid1;
    }

    /// <summary>
    /// 判定回归线性关系是否接近指定值
    /// </summary>
    /// <param name="check">当前回归值</param>
    /// <param name="value">比对值</param>
    /// <param name="tol">绝对偏差值</param>
    /// <returns>被比较值是否收敛在绝对偏差值范围内</returns>
    private static bool IsClose(double check, double value, double tol = 1E-09) {
      // Strict absolute test: 0.9999999999 against 1 differs by 1e-10 and passes, while
      // 0.999999998 differs by 2e-9 and fails.
      return Math.Abs(check - value) < tol;
    }

    /// <summary>
    /// 回归线性方程对已有网格坐标编号换算局部与新网格的坐标号
    /// </summary>
    /// <param name="param">回归参数</param>
    /// <param name="value">已有网格坐标编号</param>
    /// <returns>局部与新网格的坐标号</returns>
    private static int Index(double[] param, int value) {
      // Math.Round rounds halves to even by default: param [-1, 12] with value 3 gives 9, and a
      // raw result of 2.5 becomes 2.
      return (int)Math.Round(param[0] * value + param[1]);
    }

    /// <summary>
    /// 在已有的网格中找到距离最近的有效网格点
    /// </summary>
    /// <param name="grd">网格</param>
    /// <param name="x">网格点X坐标</param>
    /// <param name="y">网格点Y坐标</param>
    /// <param name="minDist">最小距离</param>
    /// <returns>找到的有效网格点</returns>
    private static GridNode FindNode(CurvilinearGrid grd, double x, double y, out double minDist) {
      double dist;
      double dx, dy, d1, d2;
      // A brute-force scan of every node; the distance is squared with no square root, so callers
      // compare squared values.
      minDist = double.MaxValue;
      GridNode grdNode = null;
      for (int i = 0; i < grd.NX; i++) {
        for (int j = 0; j < grd.NY; j++) {
          var gnd = grd.Nodes[i, j];
          if (gnd != null) {
            // Each non-null node is stamped with its own array indices during the scan, which is
            // how Connect reads gnd.I and gnd.J from the returned node.
            gnd.I = i;
            gnd.J = j;
            // Invalid nodes and nodes with Flag 0 are skipped; if none remain, the result is null
            // and minDist stays double.MaxValue.
            if (gnd.IsValid && gnd.Flag != 0) {
              dx = x - gnd.X;
              dy = y - gnd.Y;
              d1 = dx * dx;
              d2 = dy * dy;
              dist = d1 + d2;
              // The strict comparison keeps the first node found, in I-major order, when distances
              // tie.
              if (minDist > dist) {
                minDist = dist;
                grdNode = gnd;
              }
            }
          }
        }
      }
      return grdNode;
    }
  }
}
