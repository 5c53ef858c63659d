using System;

namespace PDF
{
	#region Global

	#region Enums

	//--- PDFOBJECTTYPE ---------------------------------------------------------
    /// <summary>
    /// The PDFObjectType of a PDFObject
    /// </summary>
	public enum PDFObjectType
	{
        /// <summary>
        /// null type object
        /// </summary>
		ePDFNull,
        /// <summary>
        /// Boolean object
        /// </summary>
		ePDFBoolean,
        /// <summary>
        /// Numeric object
        /// </summary>
		ePDFNumeric,
        /// <summary>
        /// String object
        /// </summary>
		ePDFString,
        /// <summary>
        /// Name object
        /// </summary>
		ePDFName,
        /// <summary>
        /// Array object
        /// </summary>
		ePDFArray,
        /// <summary>
        /// Dictionary object
        /// </summary>
		ePDFDictionary,
        /// <summary>
        /// Binary data object
        /// </summary>
		ePDFBData,
        /// <summary>
        /// Indirect Reference object
        /// </summary>
		ePDFIndirectReference,
        /// <summary>
        /// Reference to an indirect object
        /// </summary>
		ePDFReference,
        /// <summary>
        /// Dictionary followed by stream data
        /// </summary>
		ePDFStream,
        /// <summary>
        /// Boolean object (true or false)
        /// </summary>
		ePDFBool,
        /// <summary>
        /// Not recognized
        /// </summary>
		ePDFUnknown
	}

    #endregion //Enums

    #endregion //Global
}
