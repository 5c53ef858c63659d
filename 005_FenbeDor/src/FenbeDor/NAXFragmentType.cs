/*
 * Holds one fragment type value and converts it to and from its label. sLabels is indexed by the
 * enum value, so the two lists must stay in the same order.
 */
using System;

namespace FenbeDor {
  internal class NAXFragmentType {
    public NAXFragmentTypeType mValue;
    
    public NAXFragmentType(NAXFragmentTypeType pValue) {
      mValue = pValue;
    }
  
    /// <summary>
    /// The integer is cast as given, with no range check.
    /// </summary>
    public NAXFragmentType(int pValue) {
      mValue = ((NAXFragmentTypeType)(pValue));
    }
    
    /// <summary>
    /// The match is exact and checks only the first three labels; e.g. "Header" gives 1, while
    /// "header" throws ERR_PDF_VALUE_NOT_RECOGNIZED.
    /// </summary>
    public NAXFragmentType(string pString) {
      for (uint p = 0; (p < 3); p = (p + 1)) {
        if ((pString == sLabels[p])) {
          mValue = ((NAXFragmentTypeType)(((int)(p))));
          return;
        }
      }
      throw new System.Exception("ERR_PDF_VALUE_NOT_RECOGNIZED");
    }

    public enum NAXFragmentTypeType {
      
      // Value = 0
      Content = 0,
      
      // Value = 1
      Header = 1,
      
      // Value = 2
      Footer = 2,
      
      // Value = 3
      NAXFragmentTypeMax = 3,
    }
    
    public static string[] sLabels = new string[] {
            "Content",
            "Header",
            "Footer"};
    
    public string asString() {
      return sLabels[((int)(mValue))];
    }
  }
}
