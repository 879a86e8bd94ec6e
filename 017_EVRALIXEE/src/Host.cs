
/*
 * Holds a host's name, slot counts and user, and starts as localhost with zero slots and an empty
 * user.
 */
namespace EVRALIX.EE
{
    public class Host
    {
        public string Name { get; set;  }
        public int    Slots { get; set; }
        public int    MaxSlots { get; set; }
        public string User { get; set; }

        public Host()
        {
            Name = "localhost";
            Slots = 0;
            MaxSlots = 0;
            User = "";
        }

        /// <summary>
        /// Prints only Name, so hosts differing just in slots or user print alike.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

}
