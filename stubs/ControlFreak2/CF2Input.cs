// Stand-in for ControlFreak2 (Dan's Game Tools): src/ only names the namespace in a `using`.
namespace ControlFreak2 { public static class CF2Input { } }
