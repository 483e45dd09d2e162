namespace TalbeLio.Utility.UnitWork.Entity
{
    /// <summary>
    /// Base of every entity that a repository handles.
    /// </summary>
    public class EntityBase
    {
    }
}
