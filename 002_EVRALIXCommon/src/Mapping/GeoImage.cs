/*
 * Describes an image file by its path, its pixel size and an Affine that maps pixel coordinates to
 * world coordinates. SaveFileGeo writes this as key=value lines to a caller-supplied writer. It
 * uses the affine's control points, or the four image corners if there are none. SaveFileWorld
 * passes the world-file output straight to the Affine.
 */
using EVRALIX.Common.Geometry;
using System;
using System.IO;

namespace EVRALIX.Common.Mapping
{
    /// <summary>
    /// 地理图像文件(用于图像纠正)
    /// </summary>
    public class GeoImage
    {
        /// <summary>
        /// 文件全路径和名称
        /// </summary>
        public string FileName
        {
            get { return m_filename; }
            set { m_filename = value; }
        }
        /// <summary>
        /// 仿射变换数据
        /// </summary>
        public Affine Affine
        {
            get { return m_trans; }
            set { m_trans = value; }
        }
        /// <summary>
        /// 像素宽
        /// </summary>
        public int Width
        {
            get { return m_width; }
            set { m_width = value; }
        }
        /// <summary>
        /// 像素高
        /// </summary>
        public int Height
        {
            get { return m_height; }
            set { m_height = value; }
        }
        protected string m_filename;
        /// <summary>
        /// Starts as a fresh Affine, so a new GeoImage has a transform before any is assigned.
        /// </summary>
        protected Affine m_trans = new Affine();
        protected int m_width;
        protected int m_height;
        /// <summary>
        /// 构造函数
        /// </summary>
        public GeoImage()
        {

        }
        /// <summary>
        /// 保存至格式为Ra的文件
        /// </summary>
        /// <param name="fo"></param>
        public void SaveFileGeo(StreamWriter fo)
        {
            int count = m_trans.Count;
            double[,] points = m_trans.Data;
            // With no control points, four corner rows are built. Columns 0 and 1 hold the pixel
            // position, and columns 2 and 3 hold the world position computed by the affine. For a
            // 100x50 image the pixel corners are (0,0), (100,0), (100,50), (0,50).
            if (count == 0)
            {
                // 未加载控制点，使用图像四角坐标
                count = 4;
                points = new double[count, 4];
                points[0, 0] = 0; points[0, 1] = 0;
                points[1, 0] = m_width; points[1, 1] = 0;
                points[2, 0] = m_width; points[2, 1] = m_height;
                points[3, 0] = 0; points[3, 1] = m_height;
                points[0, 2] = m_trans.XCoord(0, 0);
                points[0, 3] = m_trans.YCoord(0, 0);
                points[1, 2] = m_trans.XCoord(m_width, 0);
                points[1, 3] = m_trans.YCoord(m_width, 0);
                points[2, 2] = m_trans.XCoord(m_width, m_height);
                points[2, 3] = m_trans.YCoord(m_width, m_height);
                points[3, 2] = m_trans.XCoord(0, m_height);
                points[3, 3] = m_trans.YCoord(0, m_height);
            }
            // Finds the two points farthest apart in pixel space and uses them as the two
            // reference points below. If there is only one point, ref1 and ref2 both stay 0.
            double x, y, dist2;
            double maxDist2 = 0.0;
            int ref1 = 0;
            int ref2 = 0;
            for (int i = 0; i < count; i++)
            {
                for (int j = i + 1; j < count; j++)
                {
                    x = points[i, 0] - points[j, 0];
                    y = points[i, 1] - points[j, 1];
                    dist2 = Math.Abs(x * x + y * y);

                    // The strict comparison keeps the first pair found among equal distances. For
                    // the 100x50 corners, pairs 0-2 and 1-3 both give 12500, so 0 and 2 are
                    // chosen.
                    if (maxDist2 < dist2)
                    {
                        maxDist2 = dist2;
                        ref1 = i;
                        ref2 = j;
                    }
                }
            }
            // Only the file name is written, after a .\ prefix; the directory part of m_filename
            // is dropped.
            fo.WriteLine("FileName=.\\{0}", Path.GetFileName(m_filename));
            fo.WriteLine("Angle=0");
            // The corner coordinates always come from the affine at pixel (width,height) and
            // (0,0), whatever control points exist.
            fo.WriteLine("LR_X={0}", m_trans.XCoord(m_width, m_height));
            fo.WriteLine("LR_Y={0}", m_trans.YCoord(m_width, m_height));
            fo.WriteLine("UL_X={0}", m_trans.XCoord(0, 0));
            fo.WriteLine("UL_Y={0}", m_trans.YCoord(0, 0));
            fo.WriteLine("pPt1X={0}", points[ref1, 0]);
            fo.WriteLine("pPt1Y={0}", points[ref1, 1]);
            fo.WriteLine("pPt2X={0}", points[ref2, 0]);
            fo.WriteLine("pPt2Y={0}", points[ref2, 1]);
            fo.WriteLine("wPt1X={0}", points[ref1, 2]);
            fo.WriteLine("wPt1Y={0}", points[ref1, 3]);
            fo.WriteLine("wPt2X={0}", points[ref2, 2]);
            fo.WriteLine("wPt2Y={0}", points[ref2, 3]);
            fo.WriteLine("pWid={0}", m_width);
            fo.WriteLine("pHei={0}", m_height);
            // Count is either the affine's point count or 4 from the corner fallback. The numbered
            // Point lines that follow start at 1.
            fo.WriteLine("Count={0}", count);
            for (int i = 0; i < count; i++)
            {
                fo.WriteLine("Point{0}={1},{2},{3},{4}", i + 1, points[i, 0], points[i, 1], points[i, 2], points[i, 3]);
            }
        }
        /// <summary>
        /// 保存至图像坐标文件
        /// </summary>
        ///<param name="filename">文件名</param>
        public void SaveFileWorld(string filename)
        {
            m_trans.SaveFileWorld(filename);
        }
        /// <summary>
        /// 重载ToString()
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns the stored path, which is null until FileName is set.
            return m_filename;
        }
    }
}
