// Stand-in for the engine's inspector attributes: they only mark fields (SerializeField fields are
// copied by Instantiate, like public ones).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
