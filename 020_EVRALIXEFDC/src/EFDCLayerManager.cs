/*
 * Keeps the viewer's layer list in a fixed stacking order by layer type. When a layer is added
 * with ordering on, AddLayer scans the list from the front for the first layer that is the new
 * layer's own kind or one of the kinds it must sit in front of. It inserts the new layer at that
 * spot, or appends it when nothing matches. Earlier indexes therefore hold the kinds placed above
 * later ones, with imagery, rasters and terrain toward the end. After each ordered insert, tile
 * layers are moved later with Swap, which can also be called on its own to exchange two entries.
 */
using EVRALIX.Common.Griding;
using EVRALIX.Common.ViewLayers;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Viewer图层管理类
    /// </summary>
    public class EFDCLayerManager : LayerManager
    {

        /// <summary>
        /// The viewer may be null; it is passed to the base class unchanged, and AddLayer later
        /// copies the stored m_viewer onto each layer it places itself.
        /// </summary>
        public EFDCLayerManager(EVRALIX.Common.OpenGL.Viewer viewer = null) : base(viewer)
        {
        }

        /// <summary>
        /// The first type test that matches the new layer picks the set of kinds it must go in
        /// front of, so a layer that passes several tests follows the earliest branch. Within one
        /// kind the newest layer lands first, because the search stops at the first layer of its
        /// own kind.
        /// </summary>
        public override void AddLayer(Layer layer, bool isOrder = true, bool boundCheck = true)
        {
            int count = m_layers.Count;
            // An empty list has nothing to order against, and isOrder false asks for no ordering,
            // so both cases go straight to the base class.
            if (count == 0 || !isOrder)
            {
                base.AddLayer(layer, isOrder, boundCheck);
                return;
            }

            // count means no match was found; if the chosen loop below finds nothing, the layer is
            // appended at the end.
            int index = count;
            // Set before placement because the Insert branch below does not go through
            // base.AddLayer.
            layer.Viewer = m_viewer;
            {
                // Example: with the list [EE_Surface, DemLayer, GeoImageLayer], a new
                // GeoImageLayer matches only index 2 and is inserted there, giving [EE_Surface,
                // DemLayer, new GeoImageLayer, old GeoImageLayer].
                if (layer is GeoImageLayer)
                {
                    for (int i = 0; i < count; i++)
                    {
                        if (m_layers[i] is GeoImageLayer)
                        {
                            index = i;
                            break;
                        }
                    }
                }
                else if (layer is RasterLayer)
                {
                    for (int i = 0; i < count; i++)
                    {
                        if (m_layers[i] is RasterLayer || m_layers[i] is GeoImageLayer)
                        {
                            index = i;
                            break;
                        }
                    }
                }
                else if (layer is DemLayer)
                {
                    for (int i = 0; i < count; i++)
                    {
                        if (m_layers[i] is DemLayer || m_layers[i] is RasterLayer || m_layers[i] is GeoImageLayer)
                        {
                            index = i;
                            break;
                        }
                    }
                }
                else if (layer is EE_Surface)//应该在 地形和 栅格 之上
                {
                    // Example: adding an EE_Surface to [DemLayer, RasterLayer] stops at index 0,
                    // so the surface is placed in front of the terrain.
                    for (int i = 0; i < count; i++)
                    {
                        if (m_layers[i] is EE_Surface || m_layers[i] is DemLayer || m_layers[i] is RasterLayer || m_layers[i] is GeoImageLayer)
                        {
                            index = i;
                            break;
                        }
                    }
                }
                else if (layer is EE_Volume)//应该在 EE_Surface 之上
                {
                    // Unlike the EE_Surface search, this one also stops at an LPTLayer, so a
                    // volume is placed in front of LPTLayer entries as well.
                    for (int i = 0; i < count; i++)
                    {
                        if (m_layers[i] is EE_Volume || m_layers[i] is EE_Surface || m_layers[i] is LPTLayer || m_layers[i] is DemLayer || m_layers[i] is RasterLayer || m_layers[i] is GeoImageLayer)
                        {
                            index = i;
                            break;
                        }
                    }
                }
                else if (layer is EE_Vector2D)//应该在 EE_Volume 之上
                {
                    for (int i = 0; i < count; i++)
                    {
                        if (m_layers[i] is EE_Vector2D || m_layers[i] is LPTLayer || m_layers[i] is EE_Volume || m_layers[i] is EE_Surface || m_layers[i] is DemLayer || m_layers[i] is RasterLayer || m_layers[i] is GeoImageLayer)
                        {
                            index = i;
                            break;
                        }
                    }
                }
                else if (layer is EE_Vector3D)//应该在 EE_Vector2D 之上
                {
                    for (int i = 0; i < count; i++)
                    {
                        if (m_layers[i] is EE_Vector3D || m_layers[i] is EE_Vector2D || m_layers[i] is LPTLayer || m_layers[i] is EE_Volume || m_layers[i] is EE_Surface || m_layers[i] is DemLayer || m_layers[i] is RasterLayer || m_layers[i] is GeoImageLayer)
                        {
                            index = i;
                            break;
                        }
                    }
                }
                else if (layer is LPTLayer)//应该在 EE_Vector3D 之上
                {
                    for (int i = 0; i < count; i++)
                    {
                        if (m_layers[i] is EE_Vector3D || m_layers[i] is EE_Vector2D || m_layers[i] is LPTLayer || m_layers[i] is EE_Volume || m_layers[i] is EE_Surface || m_layers[i] is DemLayer || m_layers[i] is RasterLayer || m_layers[i] is GeoImageLayer)
                        {
                            index = i;
                            break;
                        }
                    }
                }
                else if (layer is OverlayLayer)
                {
                    // The OverlayLayer, CVL_Grid and GridLayer searches all stop at OverlayLayer,
                    // and each stops at some of the other two kinds. Their relative order
                    // therefore depends on the order in which they are added, not on kind alone.
                    for (int i = 0; i < count; i++)
                    {
                        if (m_layers[i] is OverlayLayer || m_layers[i] is GridLayer || m_layers[i] is CVL_Grid || m_layers[i] is EE_Vector3D || m_layers[i] is EE_Vector2D || m_layers[i] is EE_Volume || m_layers[i] is EE_Surface || m_layers[i] is LPTLayer || m_layers[i] is DemLayer || m_layers[i] is RasterLayer || m_layers[i] is GeoImageLayer)
                        {
                            index = i;
                            break;
                        }
                    }
                }
                else if (layer is CVL_Grid)
                {
                    for (int i = 0; i < count; i++)
                    {
                        if (m_layers[i] is CVL_Grid || m_layers[i] is OverlayLayer || m_layers[i] is EE_Vector3D || m_layers[i] is EE_Vector2D || m_layers[i] is EE_Volume || m_layers[i] is EE_Surface || m_layers[i] is LPTLayer || m_layers[i] is DemLayer || m_layers[i] is RasterLayer || m_layers[i] is GeoImageLayer)
                        {
                            index = i;
                            break;
                        }
                    }
                }
                else if (layer is GridLayer)
                {
                    for (int i = 0; i < count; i++)
                    {
                        if (m_layers[i] is GridLayer || m_layers[i] is CVL_Grid || m_layers[i] is OverlayLayer || m_layers[i] is EE_Vector3D || m_layers[i] is EE_Vector2D || m_layers[i] is LPTLayer || m_layers[i] is EE_Volume || m_layers[i] is EE_Surface || m_layers[i] is DemLayer || m_layers[i] is RasterLayer || m_layers[i] is GeoImageLayer)
                        {
                            index = i;
                            break;
                        }
                    }
                }
                else if (layer is MaskLayer)
                {
                    for (int i = 0; i < count; i++)
                    {
                        if (m_layers[i] is MaskLayer || m_layers[i] is GridLayer || m_layers[i] is CVL_Grid || m_layers[i] is OverlayLayer || m_layers[i] is EE_Vector3D || m_layers[i] is EE_Vector2D || m_layers[i] is LPTLayer || m_layers[i] is EE_Volume || m_layers[i] is EE_Surface || m_layers[i] is DemLayer || m_layers[i] is RasterLayer || m_layers[i] is GeoImageLayer)
                        {
                            index = i;
                            break;
                        }
                    }
                }
                else if (layer is ConnectionLayer)
                {
                    for (int i = 0; i < count; i++)
                    {
                        if (m_layers[i] is ConnectionLayer || m_layers[i] is MaskLayer || m_layers[i] is GridLayer || m_layers[i] is CVL_Grid || m_layers[i] is OverlayLayer || m_layers[i] is EE_Vector3D || m_layers[i] is EE_Vector2D || m_layers[i] is LPTLayer || m_layers[i] is EE_Volume || m_layers[i] is EE_Surface || m_layers[i] is DemLayer || m_layers[i] is RasterLayer || m_layers[i] is GeoImageLayer)
                        {
                            index = i;
                            break;
                        }
                    }
                }
                else if (layer is BoundaryLayer)
                {
                    for (int i = 0; i < count; i++)
                    {
                        if (m_layers[i] is BoundaryLayer || m_layers[i] is LPTLayer || m_layers[i] is ConnectionLayer || m_layers[i] is MaskLayer || m_layers[i] is GridLayer || m_layers[i] is CVL_Grid || m_layers[i] is OverlayLayer || m_layers[i] is EE_Vector3D || m_layers[i] is EE_Vector2D || m_layers[i] is EE_Volume || m_layers[i] is EE_Surface || m_layers[i] is DemLayer || m_layers[i] is RasterLayer || m_layers[i] is GeoImageLayer)
                        {
                            index = i;
                            break;
                        }
                    }
                }
                else
                {
                    // Any other layer type uses the widest set of kinds, so it lands in front of
                    // the first known-kind layer. For example, with [BoundaryLayer, DemLayer] it
                    // goes to index 0.
                    for (int i = 0; i < count; i++)
                    {
                        if (m_layers[i] is BoundaryLayer || m_layers[i] is LPTLayer || m_layers[i] is ConnectionLayer || m_layers[i] is MaskLayer || m_layers[i] is GridLayer || m_layers[i] is CVL_Grid || m_layers[i] is OverlayLayer || m_layers[i] is EE_Vector3D || m_layers[i] is EE_Vector2D || m_layers[i] is EE_Volume || m_layers[i] is EE_Surface || m_layers[i] is DemLayer || m_layers[i] is RasterLayer || m_layers[i] is GeoImageLayer)
                        {
                            index = i;
                            break;
                        }
                    }
                }

                // An index below count means a matching layer was found and the new layer goes in
                // front of it. Otherwise base.AddLayer appends it with the same flags.
                if (index < count)
                {
                    Insert(index, layer);
                }
                else
                {
                    base.AddLayer(layer, isOrder, boundCheck);
                }

                // The loop runs over the old count, so i + 1 reaches at most count, which is the
                // last index once one layer has been added. A tile layer swapped one place later
                // is met again at i + 1 and swapped again, so it is carried to the end: [C, T, A,
                // B] becomes [C, A, B, T]. With two tile layers in a row, [T1, T2, A] becomes [T2,
                // A, T1], since T2 is moved to a position the scan has already passed.
                for (int i = 0; i < count; i++)
                {
                    if (m_layers[i] is TileLayer)
                    {
                        Swap(i, i + 1);
                    }
                }
            }
        }


        /// <summary>
        /// 调整图层顺序时调用
        /// </summary>
        /// <param name="indexA"></param>
        /// <param name="indexB"></param>
        public void Swap(int indexA, int indexB)
        {
            //交换
            var layerA = m_layers[indexA];
            // Only the two entries in m_layers trade places; passing the same index twice leaves
            // the list unchanged.
            m_layers[indexA] = m_layers[indexB];
            m_layers[indexB] = layerA;
        }
    }

}
