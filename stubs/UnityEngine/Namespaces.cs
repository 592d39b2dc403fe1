// Stand-in for libraries the game only names in using directives (Unity's networking, Prime31's
// plugins, GameCenter, SimpleJSON): no type of theirs is used, so empty namespaces are enough.
namespace UnityEngine.Networking { }
namespace Prime31 { }
namespace GameCenter { }
namespace SimpleJSON { }
