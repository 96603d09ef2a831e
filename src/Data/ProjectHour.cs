/*
 * Declares a class in the data namespace that has no fields or members.
 */
namespace PPMAdv.Data
{
	public class ProjectHour
	{

	}
}
