/*
 * Converts a line-join kind between its enum value, its integer code and its text label, where
 * each label's position in sLabels equals its enum value.
 */
using System;

namespace FenbeDor {
	class NAXLineJoin {
		public enum NAXLineJoinType {
			Miter = 0,
			Bevel = 1,
			Round = 2,
			NAXLineJoinMax = 3,
		};
		public NAXLineJoinType mValue;

		public NAXLineJoin(NAXLineJoinType pValue) {
			mValue = pValue;
		}
		public NAXLineJoin(int pValue) {
			mValue = (NAXLineJoinType)(pValue);
		}
		public NAXLineJoin(string pString) {
			// NAXLineJoinMax bounds the search to the three labels. Matching is exact and
			// case-sensitive, so "miter" throws.
			for (uint i = 0; i < (uint)(NAXLineJoinType.NAXLineJoinMax); i++) {
				if (pString == sLabels[i]) {
					mValue = (NAXLineJoinType)(i);
					return;
				}
			}
			throw new Exception("ERR_PDF_VALUE_NOT_RECOGNIZED");
		}

		public string asString() {
			return sLabels[(int)(mValue)];
		}

		public static string[] sLabels = new string[] {
			"Miter",
			"Bevel",
			"Round"
		};
	};
}
