using EVRALIX.Common.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.EFDC
{

	/// <summary>
	/// Arrays here are indexed [I, J] with I = Col - 1 and J = Row - 1. Node arrays are one larger
	/// than the cell counts in each direction, since IC by JC cells have IC + 1 by JC + 1 corners.
	/// </summary>
	public static class GridNodes
	{
		/// <summary>
		/// Gets the locations of the grid cell centers in a 3D arrays representing the grid temporarily removes any rotation.
		/// this can be used to create spatial shape file with the grid shape
		/// </summary>
		/// <param name="grid"></param>
		/// <param name="XYC"></param>
		/// <param name="M"></param>
		/// <param name="N"></param>
		public static void GetGridCells(Grid grid, out double[,,] XYC, out int M, out int N)
		{
			M = grid.IC;
			N = grid.JC;

			XYC = new double[M, N, 4];
			Array.Clear(XYC, 0, M * N * 4);

			foreach (var c in grid.Cells)
			{
				// Col and Row are 1-based and must lie within IC and JC.
				int I = c.Col - 1;
				int J = c.Row - 1;

				XYC[I, J, 0] = c.Xc;
				XYC[I, J, 1] = c.Yc;
				XYC[I, J, 2] = c.BELV;

				// Slot 3 marks a cell as present; positions without a cell stay all zero.
				XYC[I, J, 3] = 1;
			}
		}

		/// <summary>
		/// Gets the locations of the grid nodes in a 3D arrays representing the grid temporarily removes any rotation.
		/// this can be used to create spatial shape file with the grid shape
		/// </summary>
		/// <param name="grid"></param>
		/// <param name="XYC"></param>
		/// <param name="M"></param>
		/// <param name="N"></param>
		public static void GetGridNodes(Grid grid, out double[,,] XYC, out int M, out int N)
		{
			// Runs before the loop because corner positions are read from cell.Nodes.
			grid.RotateCellCorners();

			M = grid.IC + 1;
			N = grid.JC + 1;

			XYC = new double[M, N, 4];
			Array.Clear(XYC, 0, M * N * 4);

			int I, J;

			for (int c = 0; c < grid.Cells.Count; c++)
			{
				Cell cell = grid.Cells[c];

				// Nodes[0..3] map to corners (I,J), (I,J+1), (I+1,J+1) and (I+1,J). Each corner
				// also sums the cell's BELV, and slot 3 counts the cells sharing it, from 1 to 4.
				I = cell.Col - 1;
				J = cell.Row - 1;

				// capture all 4 nodes from each cell
				XYC[I, J, 0] += cell.Nodes[0].Item1;
				XYC[I, J, 1] += cell.Nodes[0].Item2;
				XYC[I, J, 2] += cell.BELV;
				XYC[I, J, 3] += 1;

				XYC[I, J + 1, 0] += cell.Nodes[1].Item1;
				XYC[I, J + 1, 1] += cell.Nodes[1].Item2;
				XYC[I, J + 1, 2] += cell.BELV;
				XYC[I, J + 1, 3] += 1;

				XYC[I + 1, J + 1, 0] += cell.Nodes[2].Item1;
				XYC[I + 1, J + 1, 1] += cell.Nodes[2].Item2;
				XYC[I + 1, J + 1, 2] += cell.BELV;
				XYC[I + 1, J + 1, 3] += 1;

				XYC[I + 1, J, 0] += cell.Nodes[3].Item1;
				XYC[I + 1, J, 1] += cell.Nodes[3].Item2;
				XYC[I + 1, J, 2] += cell.BELV;
				XYC[I + 1, J, 3] += 1;
			}

			// every node belongs to 4 cells, so now average the results
			for (J = 0; J < N; J++)
			{
				for (I = 0; I < M; I++)
				{
					// Corners no cell touches keep zeros and a zero count. Example: a corner
					// shared by cells with BELV 2, 4, 4 and 6 gets 16 / 4 = 4.
					if (XYC[I, J, 3] > 0)
					{
						XYC[I, J, 0] /= XYC[I, J, 3];
						XYC[I, J, 1] /= XYC[I, J, 3];
						XYC[I, J, 2] /= XYC[I, J, 3];
					}
				}
			}
		}

		/// <summary>
		/// create triangle line visualizations for the nodes thay or do and do not have connecting cells, looks pretty
		/// </summary>
		/// <param name="grid"></param>
		/// <returns></returns>
		public static List<(int I, int J, Polyline3D line)> GetGridLines(Grid grid)
		{
			double[,,] XYC;
			int I, J, M, N;

			GetGridNodes(grid, out XYC, out M, out N);

			List<(int I, int J, Polyline3D line)> lines = new();
			// Flush replaces line with a new object, so a polyline already added to lines is never
			// changed again.
			Polyline3D line = new();

			void AddNode(int i, int j) => line.Add(new Point3D(XYC[i, j, 0], XYC[i, j, 1], XYC[i, j, 2]));

			void Flush(int I, int J)
			{
				// Runs holding a single corner are dropped.
				if (line.PointCount > 1)
				{
					// The first pass always passes I + 1 and the second passes I = 0, so lines
					// along a corner column are named I1, I2 and so on, and lines along a corner
					// row J1, J2 and so on.
					line.Name = I > 0 ? $"I{I}" : $"J{J}";
					lines.Add((I, J, line));
				}

				line = new();
			}

			for (I = 0; I < M; I++)
			{
				for (J = 0; J < N - 1; J++)
				{
					// The segment from corner (I, J) to (I, J + 1) is drawn when a cell lies on
					// either side of it; otherwise the current run ends.
					if (grid.Cell(I + 1, J + 1) != null || grid.Cell(I, J + 1) != null)
					{
						if(line.PointCount == 0)
							AddNode(I, J);

						AddNode(I, J + 1);
					}
					else
						Flush(I + 1, 0);
				}

				Flush(I + 1, 0);
			}

			// bad form but repeat the process going the other direction
			for (J = 0; J < N; J++)
			{
				for (I = 0; I < M - 1; I++)
				{
					// Same rule in the other direction: the segment from (I, J) to (I + 1, J) is
					// kept when a cell lies on either side of it.
					if (grid.Cell(I + 1, J + 1) != null || grid.Cell(I + 1, J) != null)
					{
						if(line.PointCount == 0)
							AddNode(I, J);
							
						AddNode(I + 1, J);
					}
					else
						Flush(0, J + 1);
				}

				Flush(0, J + 1);
			}

			return lines;
		}

		/// <summary>
		/// Finds the bounds of corners with a nonzero count in slot 3 without moving data. Expects
		/// at least one such corner. Edges are narrowed in the order high I, high J, low I, low J.
		/// </summary>
		public static void CheckEmptyGridNodes(double[,,] XYC, int M, int N, out int M1, out int N1, out int M2, out int N2)
		{
			M1 = 0;
			M2 = M - 1;
			N1 = 0;
			N2 = N - 1;

			int I, J;
			bool loop = true;

			while (loop)
			{
				I = M2;

				for (J = N1; J <= N2; J++)
					if (XYC[I, J, 3] > 0.0)
					{
						loop = false;
						break;
					}

				if (loop) M2--;
			}

			loop = true;

			while (loop)
			{
				J = N2;

				for (I = N1; I <= M2; I++)
					if (XYC[I, J, 3] > 0.0)
					{
						loop = false;
						break;
					}

				if (loop) N2--;
			}

			loop = true;

			while (loop)
			{
				I = M1;

				for (J = N1; J <= N2; J++)
					if (XYC[I, J, 3] > 0.0)
					{
						loop = false;
						break;
					}

				if (loop) M1++;
			}

			loop = true;

			while (loop)
			{
				J = N1;

				for (I = M1; I <= M2; I++)
					if (XYC[I, J, 3] > 0.0)
					{
						loop = false;
						break;
					}

				if (loop) N1++;
			}
		}

		/// <summary>
		/// Trims empty edge columns and rows in place. Leading empty ones are removed by shifting
		/// data down one index per removal. The array keeps its original size, and M and N give the
		/// part in use. Example: M = 5 with columns 0 and 1 empty gives M = 3, with old column 2
		/// now at index 0.
		/// </summary>
		public static void ReduceGridNodes(ref double[,,] XYC, ref int M, ref int N)
		{

			int I, J, K;
			bool loop = true;

			while (loop)
			{
				I = M - 1;

				for (J = 0; J < N; J++)
					if (XYC[I, J, 3] > 0.0)
					{
						loop = false;
						break;
					}

				if (loop) M--;
			}

			loop = true;

			while (loop)
			{
				J = N - 1;

				for (I = 0; I < M; I++)
					if (XYC[I, J, 3] > 0.0)
					{
						loop = false;
						break;
					}

				if (loop) N--;
			}

			loop = true;

			while (loop)
			{
				I = 0;

				for (J = 0; J < N; J++)
					if (XYC[I, J, 3] > 0.0)
					{
						loop = false;
						break;
					}

				if (loop)
				{
					for (I = 0; I < M - 1; I++)
						for (J = 0; J < N; J++)
							for (K = 0; K < 4; K++)
								XYC[I, J, K] = XYC[I + 1, J, K];

					M--;
				}
			}

			loop = true;

			while (loop)
			{
				J = 0;

				for (I = 0; I < M; I++)
					if (XYC[I, J, 3] > 0.0)
					{
						loop = false;
						break;
					}

				if (loop)
				{
					for (J = 0; J < N - 1; J++)
						for (I = 0; I < M; I++)
							for (K = 0; K < 4; K++)
								XYC[I, J, K] = XYC[I, J + 1, K];

					N--;
				}
			}
		}

		/// <summary>
		/// Given a set of X and Y vector quantities, generate a list of vectors for each node by interpolating between the 4-sourounding cells
		/// </summary>
		/// <param name="grid"></param>
		/// <param name="input"></param>
		/// <param name="output"></param>
		/// <param name="M"></param>
		/// <param name="N"></param>
		public static void GetNodeVectors(Grid grid, float[][] input, out float[,,] output, out int M, out int N)
		{
			// input[0] and input[1] hold the two components, indexed by position in grid.Cells, so
			// both need at least grid.Cells.Count entries.
			M = grid.IC + 1;
			N = grid.JC + 1;

			output = new float[M, N, 2];

			int[,] count = new int[M, N];

			Array.Clear(output, 0, M * N * 2);
			Array.Clear(count, 0, M * N);

			int I, J;

			for (int c = 0; c < grid.Cells.Count; c++)
			{
				Cell cell = grid.Cells[c];

				I = cell.Col - 1;
				J = cell.Row - 1;

				// Each cell adds its vector to its four corners, giving a plain mean that is not
				// weighted by distance. Example: a corner shared by cells with 1.0 and 3.0 gets
				// 2.0.
				output[I, J, 0] += input[0][c];
				output[I, J, 1] += input[1][c];
				count[I, J]++;

				output[I, J + 1, 0] += input[0][c];
				output[I, J + 1, 1] += input[1][c];
				count[I, J + 1]++;

				output[I + 1, J + 1, 0] += input[0][c];
				output[I + 1, J + 1, 1] += input[1][c];
				count[I + 1, J + 1]++;

				output[I + 1, J, 0] += input[0][c];
				output[I + 1, J, 1] += input[1][c];
				count[I + 1, J]++;
			}

			for (J = 0; J < N; J++)
			{
				for (I = 0; I < M; I++)
				{
					if (count[I, J] > 0)
					{
						output[I, J, 0] /= count[I, J];
						output[I, J, 1] /= count[I, J];
					}
					else
					{
						// Unlike GetGridNodes, corners with no cell get NaN rather than zero.
						output[I, J, 0] = float.NaN;
						output[I, J, 1] = float.NaN;
					}
				}
			}
		}

		/// <summary>
		/// Given a set of cell values, generate a list of values for each node by averaging the 4-sourounding cells
		/// </summary>
		/// <param name="grid"></param>
		/// <param name="input"></param>
		/// <param name="output"></param>
		/// <param name="M"></param>
		/// <param name="N"></param>
		public static void GetNodeValues(Grid grid, float[] input, out float[,] output, out int M, out int N)
		{
			// input is indexed by position in grid.Cells.
			M = grid.IC + 1;
			N = grid.JC + 1;

			output = new float[M, N];

			int[,] count = new int[M, N];

			Array.Clear(output, 0, M * N);
			Array.Clear(count, 0, M * N);

			int I, J;

			for (int c = 0; c < grid.Cells.Count; c++)
			{
				Cell cell = grid.Cells[c];

				I = cell.Col - 1;
				J = cell.Row - 1;

				output[I, J] += input[c];
				count[I, J]++;

				output[I, J + 1] += input[c];
				count[I, J + 1]++;

				output[I + 1, J + 1] += input[c];
				count[I + 1, J + 1]++;

				output[I + 1, J] += input[c];
				count[I + 1, J]++;
			}

			for (J = 0; J < N; J++)
			{
				for (I = 0; I < M; I++)
				{
					if (count[I, J] > 0)
					{
						output[I, J] /= count[I, J];
					}
					else
					{
						// Corners no cell touches are NaN, so they can be told apart from a true
						// zero average.
						output[I, J] = float.NaN;
					}
				}
			}
		}
	}
}
