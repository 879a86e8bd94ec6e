using System.Collections.Generic;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// A run of changes to the same field of the same kind of element, drawn
    /// together as a single row.
    /// </summary>
    /// <remarks>
    /// A change to one parameter is a single line. But several hundred weirs of
    /// which each changed the same way is a single fact, which would otherwise be
    /// buried in several hundred lines saying the same thing.
    /// </remarks>
    public sealed class DeckChangeGroup
    {
        /// <summary>
        /// Single changes are built here too, with no members and an empty noun. Count still
        /// reports one for them and IsGroup is false.
        /// </summary>
        public DeckChangeGroup(string path, string before, string after, IReadOnlyList<string> members,
                               string memberNoun, bool inactive)
        {
            Path = path;
            Before = before;
            After = after;
            Members = members;
            MemberNoun = memberNoun;
            Inactive = inactive;
        }

        /// <summary>
        /// The shared path, with <c>[*]</c> standing where the list number was, so
        /// that it can be told apart from a group with a different shape.
        /// </summary>
        public string Path { get; }

        /// <summary>The value in the older deck, or <see cref="string.Empty"/> when the members disagree.</summary>
        public string Before { get; }

        /// <summary>
        /// This is emptied together with Before: if the members disagree on either value, both are
        /// empty.
        /// </summary>
        public string After { get; }

        /// <summary>
        /// The names the group stands for, in the order the deck lists them.
        /// </summary>
        public IReadOnlyList<string> Members { get; }

        /// <summary>
        /// The path segment in front of the one that varies, or
        /// <see cref="string.Empty"/> when there is none.
        /// </summary>
        public string MemberNoun { get; }

        /// <summary>True when every member is doing nothing in the deck it was read from.</summary>
        public bool Inactive { get; }

        /// <summary>
        /// True when the row stands for more than one member.
        /// </summary>
        public bool IsGroup => Members.Count > 1;

        /// <summary>How many changes the row stands for.</summary>
        public int Count => Members.Count > 0 ? Members.Count : 1;
    }
}
