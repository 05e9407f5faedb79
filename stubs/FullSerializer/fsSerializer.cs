// Stand-in for FullSerializer: src/ only names the namespace in a `using`.
namespace FullSerializer { public class fsSerializer { } }
