/*
 * Holds superscript and subscript character sets and a fixed backslash path string as compile-time
 * constants.
 */
namespace EVRALIX.Common.SystemHelpers
{
    public class SpecialString
    {
        public const string SuperScripts = "⁰¹²³⁴⁵⁶⁷⁸⁹⁺⁻⁼⁽⁾ᵃᵇᶜᵈᵉᶠᵍʰⁱʲᵏˡᵐⁿᵒᵖʳˢᵗᵘᵛʷˣʸᶻ";
        public const string SubScripts = "₀₁₂₃₄₅₆₇₈₉₊₋₌₍₎ₐ\t\t\tₑ\t\tₕᵢⱼₖₗₘₙₒₚᵣₛₜᵤᵥ\tₓ\t\t";
        public const string EVRALIX_EEMS = @"EVRALIX\EEMS";
    }
}
