/*
 * Keeps one process-wide set of card objects, created and registered by the static constructor,
 * which runs once before the class is first used. Each card is stored twice: in a dictionary keyed
 * by its CardId, which TryGet searches without regard to case, and in the public Cards list, which
 * keeps the order of the Register calls. A card can thus be found from an identifier taken from
 * input text, or all cards can be walked in a fixed sequence. Every card object is a single shared
 * instance, so any state a card holds is seen by every caller that reaches it through either
 * collection.
 */
using EVRALIX.EFDC.Input.Cards.C1_C17;
using EVRALIX.EFDC.Input.Cards.C18_C35;
using EVRALIX.EFDC.Input.Cards.C36_C46;
using EVRALIX.EFDC.Input.Cards.C47_C91;

namespace EVRALIX.EFDC.Input.Cards;

public static class CardRegistry
{
    /// <summary>
    /// Keys compare with OrdinalIgnoreCase, so "c47" and "C47" find the same card; because Register
    /// assigns through the indexer, a second card with an equal id replaces the first here while
    /// both stay in Cards.
    /// </summary>
    private static readonly Dictionary<string, EfdcCard> _cards = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Holds every registered card in call order, duplicates included, so anything iterating it
    /// sees exactly the sequence of the Register calls below.
    /// </summary>
    public static readonly List<EfdcCard> Cards = new();

    /// <summary>
    /// Runs once, before the first access to any CardRegistry member; the order of these calls
    /// fixes the order of Cards, so a new card has to be registered at the point in the sequence
    /// where it should appear.
    /// </summary>
    static CardRegistry()
    {
        Register(new CardC1());
        Register(new CardC1A());
        Register(new CardC2());
        Register(new CardC2A());
        Register(new CardC3());
        Register(new CardC4());
        Register(new CardC5());
        Register(new CardC6());
        Register(new CardC7());
        Register(new CardC8());
        Register(new CardC9());
        Register(new CardC9A());
        Register(new CardC10());
        Register(new CardC11());
        Register(new CardC11A());
        Register(new CardC11B());
        Register(new CardC12());
        Register(new CardC12A());
        Register(new CardC12B());
        Register(new CardC13());
        Register(new CardC14());
        Register(new CardC14A());
        Register(new CardC14B());
        Register(new CardC14C());
        Register(new CardC14D());
        Register(new CardC15());
        Register(new CardC16());
        Register(new CardC17());
        Register(new CardC18());
        Register(new CardC19());
        Register(new CardC20());
        Register(new CardC21());
        Register(new CardC22());
        Register(new CardC23());
        Register(new CardC24());
        Register(new CardC25());
        Register(new CardC26());
        Register(new CardC27());
        Register(new CardC28());
        Register(new CardC29());
        Register(new CardC30());
        Register(new CardC31());
        Register(new CardC32());
        Register(new CardC32A());
        Register(new CardC32B());
        Register(new CardC33());
        Register(new CardC33A());
        Register(new CardC34());
        Register(new CardC35());
        Register(new CardC36());
        Register(new CardC36A());
        Register(new CardC36B());
        Register(new CardC37());
        Register(new CardC39());
        Register(new CardC40());
        Register(new CardC41());
        Register(new CardC42());
        Register(new CardC42A());
        Register(new CardC43());
        Register(new CardC43A());
        Register(new CardC43B());
        Register(new CardC43C());
        Register(new CardC43D());
        Register(new CardC43E());
        Register(new CardC44());
        Register(new CardC44A());
        Register(new CardC45());
        Register(new CardC45A());
        Register(new CardC45B());
        Register(new CardC45C());
        Register(new CardC45D());
        Register(new CardC45E());
        Register(new CardC46());
        Register(new CardC46A());
        Register(new CardC46B());
        Register(new CardC46C());
        Register(new CardC46D());
        Register(new CardC46E());
        Register(new CardC46F());
        Register(new CardC46G());
        Register(new CardC47());
        Register(new CardC48());
        Register(new CardC49());
        Register(new CardC50());
        Register(new CardC51());
        Register(new CardC52());
        Register(new CardC53());
        Register(new CardC54());
        Register(new CardC55());
        Register(new CardC56());
        Register(new CardC57());
        Register(new CardC58());
        Register(new CardC59());
        Register(new CardC60());
        Register(new CardC61());
        Register(new CardC62());
        Register(new CardC63());
        Register(new CardC64());
        Register(new CardC65());
        Register(new CardC66());
        Register(new CardC66A());
        Register(new CardC66B());
        Register(new CardC67());
        Register(new CardC68());
        Register(new CardC69());
        Register(new CardC70());
        Register(new CardC71());
        Register(new CardC71A());
        Register(new CardC71B());
        Register(new CardC72());
        Register(new CardC73());
        Register(new CardC74());
        Register(new CardC75());
        Register(new CardC76());
        Register(new CardC77());
        Register(new CardC78());
        Register(new CardC79());
        Register(new CardC80());
        Register(new CardC81());
        Register(new CardC82());
        Register(new CardC83());
        Register(new CardC84());
        Register(new CardC85());
        Register(new CardC86());
        Register(new CardC87());
        Register(new CardC88());
        Register(new CardC89());
        Register(new CardC90());
        Register(new CardC91());
        Register(new CardC91A());
        Register(new CardC91B());
        Register(new CardC91C());
    }

    /// <summary>
    /// Indexer assignment instead of Add means a repeated CardId never throws: the newest card wins
    /// in lookups and the list gets both.
    /// </summary>
    private static void Register(EfdcCard card)
    {
        _cards[card.CardId] = card;
        Cards.Add(card);
    }

    /// <summary>
    /// Returns false with card left null when the id is not registered; the ! only quiets the
    /// nullable warning, and a null cardId makes the dictionary throw ArgumentNullException.
    /// </summary>
    public static bool TryGet(string cardId, out EfdcCard card) => _cards.TryGetValue(cardId, out card!);
}
