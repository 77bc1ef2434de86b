/*
 * Declares an enum whose only values are New and Load.
 */
namespace PELDEBEX.Client.Entity
{
    public enum Mode
    {
        /// <summary>
        /// New is zero, so an unassigned Mode defaults to it.
        /// </summary>
        New,
        Load,
    }
}
