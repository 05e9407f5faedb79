// Stand-in for the A* Pathfinding Project's JsonFx serializer namespace, which src/ only names in a using.
namespace Pathfinding.Serialization.JsonFx
{
    static class JsonFxNamespace { }
}
