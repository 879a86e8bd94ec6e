/*
 * Pairs an integer ID with a display name and a selection flag; ToString returns Name, so list
 * controls show the name.
 */
using System.Drawing.Design;

namespace EVRALIX.EFDC
{
    public class ArrOut
    {
        public int ID;
        public string Name;
        public bool Selected;
        public ArrOut(int id, string name, bool selected = false)
        {
            ID = id;
            Name = name;
            Selected = selected;

        }
        public override string ToString()
        {
            return Name;
        }
    }

}
