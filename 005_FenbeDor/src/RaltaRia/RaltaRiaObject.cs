namespace RaltaRia;

using NCommon;

/// <summary>
/// Empty placeholder type in the RaltaRia namespace.
/// </summary>
class RaltaRiaObject
{}
