// Namespaces that the scripts name only in using lines (Stats.cs, StatsToggle.cs, TutorialPopup.cs,
// ResultsMenu.cs, GAPI/UserStorageSpec.cs); C# needs a type in each for the namespace to exist.
namespace p3.events { internal static class Namespace {} }
namespace enums { internal static class Namespace {} }
namespace levels { internal static class Namespace {} }
namespace EvreNexUtils { internal static class Namespace {} }
