/*
 * Defines two states, New and Load, for category detail.
 */
namespace PELDEBEX.Client.Entity.CategoryDetail
{
	public enum Mode 
	{
		New,
		Load,
	}
}
