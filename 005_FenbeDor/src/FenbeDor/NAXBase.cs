/*
 * Base for wrappers around an XML node: it keeps the node's navigator and its element type. It
 * also offers static helpers for attribute text, which spot a brace resource reference, extract
 * the resource key, and split whitespace-separated numbers.
 */
using System;
using RalleRio;
using NCommon;
namespace FenbeDor
{
	class NAXBase
	{
        public DravoTiaObjects.NXType mType;
        public XMLNavigator mNav;
        public NAXBase()
		{
            mType = DravoTiaObjects.NXType.xUnknown;
		}
        public NAXBase(XMLNavigator pNav, DravoTiaObjects.NXType pType)
		{
            mType = pType;
            mNav = pNav;
		}
		/// <summary>
		/// Only the first character is checked, and the string must not be empty.
		/// </summary>
		public static Boolean isRscRef(String pContent)
		{
			if (pContent[0] == '{')
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Skips the first word after the opening brace and returns the next word minus its last
		/// character, so {StaticResource Brush1} gives Brush1.
		/// </summary>
		public static String getResourceName(String lContent)
		{
			NStringAdapter s = new NStringAdapter(lContent);
			int n = s.find("{") + 1;
			while (n < s.length() && (s.getCharacter(n) == ' ' || s.getCharacter(n) == '\t' || s.getCharacter(n) == '\n' || s.getCharacter(n) == '\r'))
			{
				n++;
			}
			int m = n;
			while (n < s.length() && !(s.getCharacter(n) == ' ' || s.getCharacter(n) == '\t' || s.getCharacter(n) == '\n' || s.getCharacter(n) == '\r'))
			{
				n++;
			}
			s.substr(m, n - m);
			while (n < s.length() && (s.getCharacter(n) == ' ' || s.getCharacter(n) == '\t' || s.getCharacter(n) == '\n' || s.getCharacter(n) == '\r'))
			{
				n++;
			}
			int p = n;
			while (p < s.length() && !(s.getCharacter(p) == ' ' || s.getCharacter(p) == '\t' || s.getCharacter(p) == '\n' || s.getCharacter(p) == '\r'))
			{
				p++;
			}
			return s.substr(n, p - n - 1).mString;
		}
        public virtual XMLString getElementName()
        {
            return mNav.getName();
        }
		/// <summary>
		/// Fills at most pNum entries and returns how many were parsed. For example, 1 2 3 with
		/// pNum 2 gives {1, 2} and returns 2, and an empty or blank string returns 0.
		/// </summary>
		public static int getValueAsDoubleArray(String pValue, double[] pDashes, uint pNum)
		{
			NStringAdapter s = new NStringAdapter(pValue);
			int i = 0;
			int n = 0;
			while (i < pNum)
			{
				while (n < s.length() && (s.getCharacter(n) == ' ' || s.getCharacter(n) == '\t' || s.getCharacter(n) == '\n' || s.getCharacter(n) == '\r'))
				{
					n++;
				}
				if (n >= s.length())
				{
					return i;
				}
				int m = n;
				while (n < s.length() && !(s.getCharacter(n) == ' ' || s.getCharacter(n) == '\t' || s.getCharacter(n) == '\n' || s.getCharacter(n) == '\r'))
				{
					n++;
				}
				NStringAdapter val = s.substr(m, n - m);
				pDashes[i++] = val.toDouble();
			}
			return i;
		}
	};
}
