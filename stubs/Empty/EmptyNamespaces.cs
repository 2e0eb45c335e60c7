// Stand-in for outside namespaces the game imports but never calls into: Firebase, Firebase
// Analytics, Facebook, P31, RestClient, Unity UI and UI Extensions. C# only lets a namespace be
// imported if it holds at least one type, so each has one internal placeholder class.
namespace Firebase { internal class Placeholder { } }
namespace Firebase.Analytics { internal class Placeholder { } }
namespace Facebook { internal class Placeholder { } }
namespace P31 { internal class Placeholder { } }
namespace RestClient { internal class Placeholder { } }
namespace RestClient.Utils { internal class Placeholder { } }
namespace UnityEngine.UI { internal class Placeholder { } }
namespace UnityEngine.UI.Extensions { internal class Placeholder { } }
