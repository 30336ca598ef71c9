// Replacement for the A* Pathfinding Project (outside code that can't be had): only its namespace, which src/ names in using lines.
namespace Pathfinding
{
	// A namespace needs a type to exist.
	internal class PathfindingPlaceholder
	{
	}
}
