namespace EVRALIX.EFDC.Abstractions
{
    /// <summary>
    /// Interface for accessing node data in the mesh
    /// </summary>
    public interface INodeData
    {
        /// <summary>
        /// Unique identifier for the node
        /// </summary>
        int Id { get; }
        
        /// <summary>
        /// X coordinate of the node
        /// </summary>
        double X { get; }
        
        /// <summary>
        /// Y coordinate of the node
        /// </summary>
        double Y { get; }
        
        /// <summary>
        /// Z coordinate (elevation) of the node
        /// </summary>
        double Z { get; }
    }
}
