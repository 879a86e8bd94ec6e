namespace EVRALIX.EFDC.Input.Cards
{
    /// <summary>
    /// The InputMaster.AddToErrorLog codes that cards C7 to C9 name: a card whose data line has
    /// too few values logs 1 ("Not enough data"), one whose values fail to read logs 2 ("Error
    /// parsing"), as the other cards log them.
    /// </summary>
    public enum InputCategory
    {
        MissingLinesErrorsC01 = 1,
        MissingDataErrorsC00 = 2,
    }
}
