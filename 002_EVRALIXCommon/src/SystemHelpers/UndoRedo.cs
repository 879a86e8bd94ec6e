using EVRALIX.Common.ViewLayers;
using System;
using System.Collections.Generic;
using System.IO;

namespace EVRALIX.Common.SystemHelpers
{
    /// <summary>
    /// Undo/Redo level.
    /// </summary>
    public class UndoRedoAction
    {
        /// <summary>
        /// The index  of the level.
        /// </summary>
        public int Index;
        /// <summary>
        /// The time stamp of the level.
        /// </summary>
        public DateTime Time;
        /// <summary>
        /// The type of the level.
        /// </summary>
        public int Type;
        /// <summary>
        /// The layer of the level.
        /// </summary>
        public Layer Layer;
        /// <summary>
        /// The position in the undo file.
        /// </summary>
        public long Postion;
        /// <summary>
        /// The size in the undo file.
        /// </summary>
        public int Size;
        /// <summary>
        /// The name of the action.
        /// </summary>
        public string Name;

        /// <summary>
        /// The indices of the selection.
        /// </summary>
        public int[] Indices;

        /// <summary>
        /// The hash code of the level.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // Hash uses only the time stamp, so two actions made in the same clock tick hash
            // equal.
            return Time.GetHashCode();
        }
    }

    /// <summary>
    /// Undo/Redo class.
    /// </summary>
    public class UndoRedo
    {
        /// <summary>
        /// The UndoActions stack.
        /// </summary>
        public Stack<UndoRedoAction> UndoActions = new();

        /// <summary>
        /// The RedoActions stack.
        /// </summary>
        public Stack<UndoRedoAction> RedoActions = new();

        /// <summary>
        /// The index of the UndoRedo.
        /// </summary>
        protected int m_index;
        /// <summary>
        /// The filename of the UndoRedo.
        /// </summary>
        protected string m_fileName;
        /// <summary>
        /// The position of the UndoRedo file.
        /// </summary>
        protected long m_position;
        /// <summary>
        /// The selection object
        /// </summary>
        protected SelectedObject m_object;

        /// <summary>
        /// Gets the selection object.
        /// </summary>
        public SelectedObject Object
        {
            get
            {
                return m_object;
            }
        }

        /// <summary>
        /// The Read event handler.
        /// </summary>
        public EventHandler Read;

        /// <summary>
        /// The Write event handler.
        /// </summary>
        public EventHandler Write;

        /// <summary>
        /// Initializes a new instance of the <see cref="UndoRedo"/> class.
        /// </summary>
        public UndoRedo()
        {
            // Every state is written into this one temporary file; Dispose deletes it.
            m_fileName = Path.GetTempFileName();
            m_index = 0;
            m_position = 0;
        }

        /// <summary>
        /// Remove reference to dead layer.
        /// </summary>
        /// <param name="lyr">The dead layer.</param>
        public void RemoveLayer(Layer lyr)
        {
            RemoveLayer(lyr, UndoActions);
            RemoveLayer(lyr, RedoActions);
        }

        /// <summary>
        /// Rebuilds the stack without the layer's actions, keeping the order of those that stay:
        /// the temporary stack reverses the order, and popping it back restores it.
        /// </summary>
        private void RemoveLayer(Layer lyr, Stack<UndoRedoAction> stack)
        {
            Stack<UndoRedoAction> stackTmp = new();

            while (stack.Count > 0)
            {
                var action = stack.Pop();
                if (action.Layer.ID != lyr.ID)
                {
                    stackTmp.Push(action);
                }
            }

            while (stackTmp.Count > 0)
            {
                var action = stackTmp.Pop();
                stack.Push(action);
            }
        }

        /// <summary>
        /// Saves the layer to the undo redo.
        /// </summary>
        public void SaveUndoRedo(Layer layer, int[] indices, int type, string text)   
        {
            // Type 0 starts a new history: the undo list is cleared and the file is overwritten
            // from the start.
            if (type == 0)
            {
                m_index = 0;
                m_position = 0;
                UndoActions.Clear();
            }

            UndoRedoAction action = new()
            {
                Time = DateTime.Now,
                Layer = layer,
                Type = type,
                Name = text
            };

            // Indices are copied so later changes to the caller's array do not alter the saved
            // selection.
            if (indices != null)
            {
                action.Indices = new int[indices.Length];
                Array.Copy(indices, action.Indices, indices.Length);
            }

            // Create a new file for the first level, otherwise append to it.
            FileMode mode = m_index == 0 ? FileMode.Create : FileMode.Append;
            using (BinaryWriter bw = new(new FileStream(m_fileName, mode, FileAccess.Write)))
            {
                // Records where this state starts and how long it is, so it can be read back by
                // seeking. Size is cast to int, so one state must stay under 2 GB.
                action.Postion = bw.BaseStream.Position;
                layer.WriteUndoRedo(bw);
                m_position = bw.BaseStream.Position;
                action.Size = (int)(m_position - action.Postion);
            }
            action.Index = m_index++;
            UndoActions.Push(action);
            // A new action makes the redo history invalid.
            RedoActions.Clear();
        }

        /// <summary>
        /// Loads the layer from the undo redo.
        /// </summary>
        /// <param name="action">The UndoRedoLevel to load.</param>
        /// <returns>Success or not.</returns>
        public bool LoadUndoRedo(UndoRedoAction action)
        {
            
            using (BinaryReader br = new(new FileStream(m_fileName, FileMode.Open, FileAccess.Read)))
            {
                // Seeks to the state's start; ReadUndoRedo must read exactly what WriteUndoRedo
                // wrote.
                br.BaseStream.Position = action.Postion;
                action.Layer.ReadUndoRedo(br);

                m_position = br.BaseStream.Position;
                // With no saved indices, the selection object from the previous load is left as it
                // was.
                if (action.Indices != null)
                {
                    m_object = action.Layer.GetSelectedObject(action.Indices);
                }

                action.Layer.ReDraw();
            }
            return true;
        }

        /// <summary>
        /// Undo.
        /// </summary>
        /// <returns>Success or not</returns>
        public bool Undo(int levels = 1)
        {
            UndoRedoAction action = null;
            for (int i = 1; i <= levels; ++i)
            {
                if (UndoActions.Count > 0)
                {
                    action = UndoActions.Pop();
                    RedoActions.Push(action);
                }
            }
            // The state restored is the new top of the undo stack, not the one popped. When the
            // stack empties, nothing is loaded and false is returned. Asking for more levels than
            // exist stops when the stack is empty.
            return UndoActions.Count > 0 && LoadUndoRedo(UndoActions.Peek());
        }

        /// <summary>
        /// Redo.
        /// </summary>
        /// <returns>Success or not</returns>
        public bool Redo(int levels = 1)
        {
            UndoRedoAction action = null;
            for (int i = 1; i <= levels; ++i)
            {
                if (RedoActions.Count > 0)
                {
                    action = RedoActions.Pop();
                    UndoActions.Push(action);
                }
            }

            // Returns false when there was nothing to redo.
            return action is not null && LoadUndoRedo(action);
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~UndoRedo()
        {
            Dispose(false);
        }

        /// <summary>
        /// Deletes the undo file.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Actual dispose method.
        /// </summary>
        /// <param name="disposing">Disposiing if true.</param>
        private void Dispose(bool disposing)
        {
            // Disposing explicitly means the finalizer does not have to run the same cleanup
            // again.
            if (disposing)
            {
                GC.SuppressFinalize(this);
            }

            if (!string.IsNullOrEmpty(m_fileName))
            {
                if (System.IO.File.Exists(m_fileName))
                {
                    // Errors while deleting are ignored, so disposing never throws.
                    try
                    {
                        System.IO.File.Delete(m_fileName);
                    }
                    catch
                    {
                    }
                    m_fileName = null;
                }
            }
        }
    }
}
