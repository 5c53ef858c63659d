/*
 * Reads one x,y pair at a time from a point-list string and keeps the unread rest.
 */
using System;
using NCommon;

namespace FenbeDor
{
	class NAXPointAdapter
	{
		private String mString;
		public NAXPointAdapter(String pObject)
		{
			mString = pObject;
		}
		/// <summary>
		/// For 1.5,2 3,4 the first call gives 1.5 and 2 and leaves 3,4. For 1,2 it gives 1 and 2
		/// and leaves an empty string. It returns false with 0, 0 when there is no comma after the
		/// first character.
		/// </summary>
		public Boolean getPoint(out double x, out double y)
		{
			x = 0;
			y = 0;
			NStringAdapter ss = new NStringAdapter(mString);
			if (ss.find(",") > 0)
			{
				x = ss.substr(0, ss.find(",")).toDouble();
				ss.mString = ss.subStringFrom(ss.find(",") + 1).mString;
				while (ss.getCharacter(0) == ' ')
				{
					ss.mString = ss.subStringFrom(1).mString;
				}
				if (ss.find(" ") >= 0)
				{
					y = ss.substr(0, ss.find(" ")).toDouble();
				}
				else
				{
					y = ss.toDouble();
				}
				if (ss.find(",") >= 0)
				{
					mString = ss.subStringFrom(ss.find(" ") + 1).mString;
				}
				else
				{
					mString = "";
				}
				return true;
			}
			return false;
		}
	};
}
