namespace RaltaRia;

using NCommon;
using NXType = NiXPSObjects.NXType;

/// <summary>
/// Empty placeholder type in the RaltaRia namespace.
/// </summary>
class RaltaRiaObject
{}
