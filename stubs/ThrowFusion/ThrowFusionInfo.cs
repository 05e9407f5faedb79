// Stand-in for ThrowFusion: src/ only names the namespace in a `using`.
namespace ThrowFusion { public static class ThrowFusionInfo { } }
