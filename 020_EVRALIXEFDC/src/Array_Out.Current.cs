/*
 * Holds the output group flags INVAR, HYD, TURB, HEAT and WQ, where 1 checks a group in the tree
 * view, plus a missing-value constant and an error message.
 */
namespace EVRALIX.EFDC
{
    public class Array_Out
    {
        protected const float missing_value = -999f;
        public int INVAR;
        public int HYD;
        public int TURB;
        public int HEAT;
        public int WQ;
        protected Model m_model;
        protected string m_error;
        public string ErrorMessage { get { return m_error; } }

        public Array_Out(Model model)
        {
            m_model = model;
        }




    }
}
