namespace PDF;

using NCommon;

/// <summary>
/// Empty placeholder type in the PDF namespace.
/// </summary>
class PDFObject
{}
