/*
 * Holds a mutable string in mString, set by initialize, with in-place trimming and substring and
 * an integer parse that yields 0 when parsing fails.
 */
using System.Collections.Generic;

namespace PDF
{
	class NiStringHelper
	{
		public string mString;
		
		public void initialize(string pString){
			mString = pString;
		}
		public int toInt32() {
			int result = 0;
			int.TryParse(mString, out result); 
			return result;
		}
		public void strip() {
			int pos = 0;
			while (pos < mString.Length && (mString[pos] == ' ' || mString[pos] == '\t' || mString[pos] == '\n' || mString[pos] == '\r')) {
				++pos;
			}
			mString = mString.Remove(0, pos);
			pos = mString.Length - 1;
			while (pos >= 0 && (mString[pos] == ' ' || mString[pos] == '\t' || mString[pos] == '\n' || mString[pos] == '\r')) {
				--pos;
			}
			mString = mString.Remove(pos + 1);
		}
		/// <summary>
		/// pEnd is exclusive, not a length: on abcdef, substr(1, 4) keeps bcd.
		/// </summary>
		public void substr(int pBegin, int pEnd) {
			mString = mString.Substring(pBegin, pEnd - pBegin);
		}

	}
}
