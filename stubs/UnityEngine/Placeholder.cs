// Stand-in for the Unity engine (filled in as the engine's types are written).
namespace UnityEngine { }
