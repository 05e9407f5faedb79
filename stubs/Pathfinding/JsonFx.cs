// Stand-in for the A* Pathfinding Project's JsonFx: src/ only names the namespace in a `using`.
namespace Pathfinding.Serialization.JsonFx { public class JsonReader { } }
