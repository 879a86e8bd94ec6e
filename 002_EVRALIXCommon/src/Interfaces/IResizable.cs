namespace EVRALIX.Common.Interfaces
{
    /// <summary>
    /// Something whose arrays follow one model size (e.g. the number of water quality zones).
    /// </summary>
    public interface IResizable
    {
        void Resize(int size);
    }
}
