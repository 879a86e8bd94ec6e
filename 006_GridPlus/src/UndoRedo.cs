/*
 * Keeps undo and redo history for layers by writing each snapshot into one temporary binary file
 * and keeping only its offset and size on two stacks. Save writes a snapshot, pushes it for undo
 * and clears the redo stack. Undo moves an action to the redo stack and restores the layer to its
 * latest earlier snapshot, or to a baseline from SaveBaseline; Redo reloads the popped action's
 * own snapshot. Layer creation and removal are reversed by removing or re-adding the layer in the
 * LayerManager, with LayerUpdated raised so listeners refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Geometry;

namespace GridPlus
{
    public class UndoRedo
    {
        protected LayerManager m_layers;
        /// <summary>
        /// Each stack holds snapshot records; the tops are the most recent action to undo and to
        /// redo.
        /// </summary>
        private Stack<UndoRedoAction> stackUndo = new Stack<UndoRedoAction>();
        private Stack<UndoRedoAction> stackRedo = new Stack<UndoRedoAction>();
        /// <summary>
        /// Holds the first snapshot of each layer, keyed by layer GUID; it is used when no earlier
        /// entry for that layer remains on the undo stack.
        /// </summary>
        private Dictionary<Guid, UndoRedoAction> m_baselines = new Dictionary<Guid, UndoRedoAction>();

        /// <summary>
        /// Number of snapshots written so far, used as each record's Index; zero means the file has
        /// not been created yet.
        /// </summary>
        protected int m_index;
        protected string m_fileName;
        /// <summary>
        /// Stream offset after the most recent write or read.
        /// </summary>
        protected long m_position;
        public event EventHandler<EventArgs> LayerUpdated;

        public bool UndoEmpty => stackUndo.Count == 0;
        public bool RedoEmpty => stackRedo.Count == 0;

        public string FileName => m_fileName;

        /// <summary>
        /// GetTempFileName creates an empty file, which is deleted so the first write can open the
        /// path with FileMode.CreateNew. With appName, the same temp name prefixed by appName and
        /// '_' is used instead, and any file already there is removed for the same reason.
        /// </summary>
        public UndoRedo(LayerManager lyrs, string appName)
        {
            m_layers = lyrs;
            m_fileName = Path.GetTempFileName();
            if (File.Exists(m_fileName)) File.Delete(m_fileName);
            if (!string.IsNullOrEmpty(appName))
            {
                m_fileName = Path.Combine(Path.GetDirectoryName(m_fileName), appName +"_"+ Path.GetFileName(m_fileName));
                if (File.Exists(m_fileName)) File.Delete(m_fileName);
            }
            m_index = 0;
            m_position = 0;
        }

        /// <summary>
        /// Records a spline as a series of steps: the layer is given the first 1, 2, …, n points in
        /// turn and snapshotted after each, the first as a creation and the rest as node additions.
        /// For 3 points this writes 3 snapshots, so each undo removes one node. The last call
        /// restores the full list; with no points nothing is saved and the layer receives the empty
        /// list.
        /// </summary>
        public void Save(EVRALIX.Common.ViewLayers.SplineLayer layer, List<Point3D> points)
        {
            List<Point3D> pnts = new List<Point3D>();
            for (int i = 0; i < points.Count; i++)
            {
                pnts.Add(points[i]);
                layer.UpdatePoints(pnts);
                if (i == 0) Save((object)layer, ActionType.CreateSplineLayer);
                else Save((object)layer, ActionType.AddSplineNode);
            }
            layer.UpdatePoints(points);
        }
        /// <summary>
        /// Uses the same step-by-step recording for an overlay polyline, with the polyline action
        /// types.
        /// </summary>
        public void Save(OverlayLayer layer, List<Point3D> points)
        {
            List<Point3D> pnts = new List<Point3D>();
            for (int i = 0; i < points.Count; i++)
            {
                pnts.Add(points[i]);
                layer.UpdatePoints(pnts);
                if (i == 0) Save((object)layer, ActionType.CreatePolyline);
                else Save((object)layer, ActionType.AddPolylineNode);
            }
            layer.UpdatePoints(points);
        }

        public void Save(object obj, ActionType type)
        {
            var item = WriteSnapshot(obj, type);
            stackUndo.Push(item);
            // A new action invalidates any redo history; its snapshots stay in the file, which is
            // only appended to.
            stackRedo.Clear();
        }

        public void SaveBaseline(Layer layer)
        {
            // Only the first baseline per layer is kept; later calls for the same GUID, and calls
            // with a null layer, do nothing.
            if (layer == null || m_baselines.ContainsKey(layer.GUID)) return;
            m_baselines[layer.GUID] = WriteSnapshot(layer, ActionType.Baseline);
        }

        public void SeedBaselines()
        {
            foreach (var item in m_layers.Layers)
                if (item is Layer layer)
                    SaveBaseline(layer);
        }

        /// <summary>
        /// Appends a snapshot to the file and returns a record of its offset and size. A Layer
        /// writes itself through SaveUndo and a LayerManager through Save; any other object writes
        /// nothing, giving a size of 0.
        /// </summary>
        private UndoRedoAction WriteSnapshot(object obj, ActionType type)
        {
            long pos = 0;
            Layer layer = obj as Layer;
            var item = new UndoRedoAction();
            item.Layer = layer;
            item.Type = type;
            item.Time = DateTime.Now;
            // The first snapshot creates the file. CreateNew fails if the file already exists,
            // which the constructor prevents by deleting it.
            FileMode fm = m_index == 0 ? FileMode.CreateNew : FileMode.Append;
            using (BinaryWriter bw = new BinaryWriter(new FileStream(m_fileName, fm, FileAccess.Write)))
            {
                pos = bw.BaseStream.Position;
                if (layer != null) layer.SaveUndo(bw, (int)type);
                else if (obj is LayerManager lyrs) lyrs.Save(bw, (int)type);
                m_position = bw.BaseStream.Position;
                item.Postion = pos;
                item.Size = (int)(m_position - pos);
            }
            item.Index = m_index++;
            return item;
        }

        private void Load(UndoRedoAction action, out DateTime time, out int actionType, bool isRedo = false)
        {
            long pos = action.Postion;
            long size = 0;
            Layer layer = action.Layer;

            using (BinaryReader br = new BinaryReader(new FileStream(m_fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
            {
                br.BaseStream.Position = pos;
                // The header stored with each record gives its layer GUID, type and size, so a
                // record that does not match the layer can be skipped.
                RecordHeader header = Layer.LoadHeader(br, true);
                size = header.Size;
                time = header.Time;
                actionType = header.ActionType;

                if (header.GUID.Equals(Guid.Empty))
                {   // the layer is the layer manager record
                    m_layers.LoadData(br, false);
                }
                else if (layer.GUID.Equals(header.GUID) && (int)layer.Type == header.LayerType)
                {   // update the layer - don't load the header again
                    layer.LoadData(br, false);
                    layer.RedrawLabels();
                    layer.ReDraw();
                }
                else br.BaseStream.Position = pos + size; // don't update - use header size to move the stream position

                m_position = br.BaseStream.Position;
                // Redoing a creation loads the layer's data first and then adds the layer back,
                // since Undo removed it from the manager.
                if (isRedo && IsCreateLayer(action.Type))
                {   // redoing a creation re-adds the layer to the layer manager
                    m_layers.AddLayer(layer, true, true);
                    LayerUpdated?.Invoke(null, null);
                }
            }
        }

        private bool IsCreateLayer(ActionType type)
        {
            ActionType[] createTypes = new ActionType[] {   ActionType.CreateOverlayLayer, ActionType.CreateTransectLayer, ActionType.CreateSplineLayer,
                                                            ActionType.CreateCurvilinearGrid, ActionType.CreateRegularGrid, ActionType.CreateRadialGrid, ActionType.CreateGridFromSplines,
                                                            ActionType.CreateSpline, ActionType.CreatePolyline};
            return createTypes.Contains(type);
        }

        private bool IsRemoveLayer(ActionType type)
        { return type == ActionType.RemoveLayers; }

        /// <summary>
        /// Undoes up to levels actions and stops early when the undo stack runs out. Each popped
        /// action moves to the redo stack before its effect is reversed.
        /// </summary>
        public void Undo(int levels = 1)
        {
            DateTime time = DateTime.Now;
            int type = 0;
            for (int i = 1; i <= levels; i++)
            {
                if (stackUndo.Count == 0) break;
                UndoRedoAction action = stackUndo.Pop();   // get the latest operation
                stackRedo.Push(action);
                Layer layer = action.Layer;
                if (IsCreateLayer(action.Type))
                {   // reverse the creation of the layer
                    if (layer != null) m_layers.Layers.Remove(layer);
                    LayerUpdated?.Invoke(null, null);
                }
                else if (IsRemoveLayer(action.Type))
                {   // reverse the removal of the layers
                    if (layer != null) m_layers.AddLayer(layer, true, true);
                    LayerUpdated?.Invoke(null, null);
                }
                else
                {
                    // An edit is undone by reloading the layer's most recent earlier snapshot.
                    // With an undo stack of A-create, A-edit1, A-edit2, undoing edit2 reloads
                    // edit1's snapshot. With no earlier entry the baseline is used, and with
                    // neither only LayerUpdated is raised.
                    var prev = FindPreviousLayerState(layer);
                    if (prev != null) Load(prev, out time, out type, false);
                    else LayerUpdated?.Invoke(null, null);
                }
            }
        }

        private UndoRedoAction FindPreviousLayerState(Layer layer)
        {
            if (layer == null) return null;

            // Enumerating a Stack runs from top to bottom, so the first match is the newest
            // remaining snapshot for this layer.
            foreach (var item in stackUndo)
                if (item.Layer != null && item.Layer.GUID.Equals(layer.GUID))
                    return item;

            if (m_baselines.TryGetValue(layer.GUID, out var baseline))
                return baseline;

            return null;
        }

        /// <summary>
        /// Redoes up to levels actions; extra levels past an empty redo stack do nothing. A redone
        /// action's snapshot holds the state after that action, so loading it reapplies the change.
        /// </summary>
        public void Redo(int levels = 1)
        {
            DateTime time = DateTime.Now;
            int type = 0;
            for (int i = 1; i <= levels; i++)
            {
                if (stackRedo.Count > 0)
                {
                    var action = stackRedo.Pop();   // get the latest operation
                    stackUndo.Push(action);
                    if (IsRemoveLayer(action.Type)) // remove the layer again
                    {
                        if (action.Layer != null) m_layers.Layers.Remove(action.Layer);
                        LayerUpdated?.Invoke(null, null);
                    }
                    else Load(action, out time, out type, true);
                }
            }
        }

        /// <summary>
        /// When Dispose was never called, the finalizer path still deletes the temp file.
        /// </summary>
        ~UndoRedo()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            // After an explicit Dispose the finalizer is no longer needed.
            if (disposing) GC.SuppressFinalize(this);

            // delete the temporary undo file
            if (!string.IsNullOrEmpty(m_fileName) && File.Exists(m_fileName))
            {
                try
                {
                    File.Delete(m_fileName);
                }
                catch { }
                // Clearing the name makes later Dispose calls skip deletion, even if this delete
                // failed.
                m_fileName = null;
            }
        }
    }
}
