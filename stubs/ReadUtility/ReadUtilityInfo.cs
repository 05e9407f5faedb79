// Stand-in for ReadUtility: src/ only names the namespace in a `using`.
namespace ReadUtility { public static class ReadUtilityInfo { } }
