using EVRALIX.Common;
using System;
using System.Linq;

namespace EVRALIX.EFDC {
    // C$     MDCH    Modified Standard Flow Channels
    // C$     MDCH      Parameter Line 14
    // C$       MDCHTYP Type of standard flow channel (1-4)
    // C$      IMDCHH   I index for the open channel HEAD cell and face(1-IC)  
    // C$      JMDCHH   J index for the open channel HEAD cell and face(1-JC)  
    // C$      IMDCHU   I index for first cell to recieve U addded flow  
    // C$      JMDCHU   J index for first cell to recieve V addded flow  
    // C$      IMDCHV   I index for first cell to recieve V addded flow  
    // C$      JMDCHV   J index for first cell to recieve V addded flow  
    // C$      CHANLEN  Length of added conveyance (from head cell to first rcv cell)(m)
    // C$      PMDCH    Porous fraction of open channel added conveyance cell
    /// <summary>
    /// Provides support for midifiers that setup a connection bewteen two cells to transfer flows
    /// </summary>
    public class ChannelModifier {

        /// <summary>
        /// Type of modifier (1-5): U (west), V (south), Division Culvert, Modified Culvert, Variable Pond Control
        /// </summary>
        public int MDCHTYP;

        /// <summary>
        /// The EFDC I-index of the 'Host' cell.
        /// </summary>
        public int IMDCHH;

        /// <summary>
        /// The EFDC J-index of the 'Host' cell.
        /// </summary>
        public int JMDCHH;

        /// <summary>
        /// The EFDC I-index of the 'Receiver' cell for U-direction face (West) modifiers.
        /// </summary>
        public int IMDCHU;

        /// <summary>
        /// The EFDC J-index of the 'Receiver' cell for U-direction face (West) modifiers.
        /// </summary>
        public int JMDCHU;

        /// <summary>
        /// The EFDC I-index of the 'Receiver' cell for V-direction face (South) modifiers.
        /// </summary>
        public int IMDCHV;

        /// <summary>
        /// The EFDC J-index of the 'Receiver' cell for V-direction face (South) modifiers.
        /// </summary>
        public int JMDCHV;

        /// <summary>
        /// The length (m) of the modifier between the host and receiver cells.
        /// </summary>
        public float CHANLEN;

        /// <summary>
        /// The porous fraction of the host cell.
        /// </summary>
        public float PMDCH;

        /// <summary>
        /// Returns the host cell.
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public Cell Host(Model model) {
            return model.Grid.Cell(IMDCHH,JMDCHH);
        }

        /// <summary>
        /// Returns the receiver cell
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public Cell Reciever(Model model) {
            // Only type 1 uses the U receiver pair. Every other type, including the culvert and
            // pond types, uses the V pair.
            if(MDCHTYP==1) {
                return model.Grid.Cell(IMDCHU,JMDCHU);
            } else {
                return model.Grid.Cell(IMDCHV,JMDCHV);
            }
        }

        public override int GetHashCode() {
            // The hash covers only the six indices. Type, length and porosity are not included.
            return (IMDCHH,JMDCHH,IMDCHU,JMDCHU,IMDCHV,JMDCHV).GetHashCode();
        }

        public override string ToString() {
            string unitString = "({0},{1}) -> ({2},{3})";
            // As in Reciever, every type other than 1 is formatted with the V receiver pair.
            if(MDCHTYP==1) {
                // divert flow from host into the west adjacent cell
                return String.Format(unitString,IMDCHH,JMDCHH,IMDCHU,JMDCHU);
            } else {
                // divert flow from host into the south adjacent cell
                return String.Format(unitString,IMDCHH,JMDCHH,IMDCHV,JMDCHV);
            }
        }
    }
}
