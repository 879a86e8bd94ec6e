using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.EFDC
{
	/// <summary>
	/// A card composing an EFDC input for the the inp.cs file.
	/// </summary>
	public class InputCard
	{
		/// <summary>
		/// The name of the card.
		/// </summary>
		public string Name { get; set; }
		/// <summary>
		/// The header function to run for this card when reading the input.inp (this is to look ahead and split the file)
		/// </summary>
		public HeaderFunction Function { get; set; }

		/// <summary>
		/// Create a new card for the input file.
		/// </summary>
		/// <param name="name">The name of the card on disk (for example the M in B0M).</param>
		/// <param name="function">The function to call when compiling the input.</param>
		public InputCard(string name, HeaderFunction function)
		{
			Name = name;
			Function = function;
		}

		public static void AddCard(List<InputCard> cards, string name, HeaderFunction function)
		{
			// Duplicate names are not checked, so a name can appear more than once.
			cards.Add(new InputCard(name, function));
		}

		public static void RemoveCard(List<InputCard> cards, string name)
		{
			// Removes every card with this name. A name that is not present changes nothing.
			cards.RemoveAll(c => c.Name == name);
		}

		public static string ListCards(List<InputCard> cards)
		{
			// Example: "A,B,C". An empty list gives an empty string.
			return string.Join(",", cards.Select(x => x.Name).ToArray());
		}

		public override string ToString()
		{
			return Name;
		}
	}
}
