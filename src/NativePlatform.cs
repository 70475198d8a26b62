/*
 * Adds no members to AbstractPlatform; it is an abstract intermediate base.
 */
namespace Platform
{
	public abstract class NativePlatform : AbstractPlatform
	{
	}
}
