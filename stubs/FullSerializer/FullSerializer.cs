// Replacement for FullSerializer (outside code that can't be had): only its namespace, which src/ names in using lines.
namespace FullSerializer
{
	// A namespace needs a type to exist.
	internal class FullSerializerPlaceholder
	{
	}
}
