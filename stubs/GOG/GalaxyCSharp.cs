// Stand-in for GOG Galaxy's C# SDK: src/ only names the namespace in a `using`.
namespace GalaxyCSharp { public static class GalaxyInstance { } }
