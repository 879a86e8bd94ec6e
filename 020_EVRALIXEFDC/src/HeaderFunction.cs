/*
 * Delegate shape for methods handing back a model's header through an out string, with the format
 * defaulting to EEMS10.
 */
using static Constants.Enums;


namespace EVRALIX.EFDC;

public delegate void HeaderFunction(Model model, out string header, InputFormat fileFormat = InputFormat.EEMS10);
