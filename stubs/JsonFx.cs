// Stands in for the JsonFx JSON library: the game imports its namespace and uses nothing from it.
namespace JsonFx.Json
{
	/// <summary>Keeps the namespace in the compiled library, so the game's using directive finds it.</summary>
	internal static class JsonNamespace
	{
	}
}
