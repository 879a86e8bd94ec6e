/*
 * Pairs a card name with a HeaderFunction that writes that card's header text for a Model into an
 * out string. The static helpers add to, remove from and list the names in a caller-owned
 * List<InputCard>, in insertion order.
 */
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.EFDC
{
    public delegate void HeaderFunction(Model model, out string header, Constants.Enums.InputFormat inputFormat = Constants.Enums.InputFormat.EEMS10);

    public class InputCard
    {
        public string Name { get; set; }

        public HeaderFunction Function { get; set; }

        public InputCard(string name, HeaderFunction function)
        {
            Name = name;
            Function = function;
        }

        public static void AddCard(List<InputCard> cards, string name, HeaderFunction function)
        {
            cards.Add(new InputCard(name, function));
        }

        public static void RemoveCard(List<InputCard> cards, string name)
        {
            // Removes every card whose Name matches exactly (ordinal, case-sensitive). Duplicates
            // all go, and an absent name leaves the list unchanged.
            cards.RemoveAll(c => c.Name == name);
        }

        public static string ListCards(List<InputCard> cards)
        {
            return string.Join(",", cards.Select(x => x.Name).ToArray());
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
