/*
 * Passes an EFDC model, a parameter, a data object of any type, a time index, an array of selected
 * cells and class and layer option codes to event handlers, exposing each through a read-only
 * property.
 */
using System;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;

namespace EVRALIX
{
	public class EFDCDataEventArgs : EventArgs
	{
		protected object m_data;
        protected int[] m_cells;
        protected Model m_model;
        protected Parameter m_par;
        protected double m_timeVal;
        protected int m_timeIdx;
        protected int m_clsOpt;
        protected int m_lyrOpt;

        public object Data
        {
            get { return m_data; }
        }

        public int[] SelectedCells
        {
            get { return m_cells; }
        }

        public Model Model
        {
            get { return m_model; }
        }

        public Parameter Quantity
        {
            get { return m_par; }
        }

        public int TimeIndex
        {
            get { return m_timeIdx; }
        }
        public double TimeValue
        {
            get { return m_timeVal; }
        }

        public int ClassOption
        {
            get { return m_clsOpt; }
        }
        public int LayerOption
        {
            get { return m_lyrOpt; }
        }

        /// <summary>
        /// The cells array is stored by reference, so later changes the caller makes to it show
        /// through SelectedCells.
        /// </summary>
        public EFDCDataEventArgs(Model model, Parameter par, object data, int timeIdx, int[] cells, int clsOpt, int lyrOpt)
        {
            m_data = data;
            m_cells = cells;
            m_model = model;
            m_par = par;
            m_timeIdx = timeIdx;
            m_clsOpt = clsOpt;
            m_lyrOpt = lyrOpt;
        }
    }
}
