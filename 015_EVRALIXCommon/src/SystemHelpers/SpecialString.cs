/*
 * SuperScripts and SubScripts align by index, so index 19 pairs ᵉ with ₑ. Tabs mark letters that
 * lack a subscript.
 */
namespace EVRALIX.Common.SystemHelpers
{
    public class SpecialString
    {
        public const string SuperScripts = "⁰¹²³⁴⁵⁶⁷⁸⁹⁺⁻⁼⁽⁾ᵃ" + "ᵇᶜᵈᵉᶠᵍʰ" + "ⁱʲᵏˡᵐⁿᵒᵖ" + "ʳˢᵗᵘᵛʷˣʸᶻ";
        public const string SubScripts = "₀₁₂₃₄₅₆₇₈₉₊₋₌₍₎ₐ" + "\t\t\tₑ\t\tₕ" + "ᵢⱼₖₗₘₙₒₚ" + "ᵣₛₜᵤᵥ\tₓ\t\t";
        public const string Evralix = "EVRALIX";
        public const string Eems = "EEMS";
    }
}
