using System;
using System.IO;
using NCommon;
using RalleRio;

namespace FenbeDor
{
	/*=================================
	 * 
	 * UTILITY STRUCT
	 * 
	 */

	/// <summary>
	/// The NCName object holds the "x:Name" attribute of FixedPage elements,
	/// which is both a simple way to access pages by name and allows
	/// references to link to target pages.
	/// See SPEC section 2.2.2.
	/// </summary>
	internal class NAName
	{
		/// <summary>
		/// mBase may cover only part of the document buffer.
		/// </summary>
		public XMLString mBase;
		public bool mIsRelative;
		public string mText;
		public string mAbsolute;

		public NAName(string pContext,XMLString pBase,bool pContextIsRelationship)
		{
			mBase = pBase; //may have an offset into XMLDoc, that is to say it may not cover the entire string
			//NOTE: GetRaw performs a string copy, it's better not to do it over and over
			mText = pBase.getRaw();
			// mText[0] throws on an empty name, so the name needs at least one character.
			if (mText[0] != '/')
			{
				mIsRelative = true;
				// mAbsolute is filled only for relative names; absolute ones compare and print
				// straight from mBase.
				mAbsolute = getAbsoluteName(pContext, mText, pContextIsRelationship);
			}
			else
			{
				mIsRelative = false;
			}
		}
		public static string getAbsoluteName(string pContext, string pBaseString, bool pContextIsRelationship)
		{
			NStringAdapter lBaseString = new NStringAdapter();
			lBaseString.initWithString(pBaseString);

			// 47 is '/'; a name that begins with it is already absolute and comes back unchanged.
			if (lBaseString.characterAt(0) == 47)
				return (pBaseString);

			NStringAdapter lContext = new NStringAdapter();
			lContext.mString = pContext;

			//names are relative to the folder containing the referring part,
			//so remove the part name from the end of the context
			int pos = lContext.rfind("/");
			// With no '/' in the context the part sits at the root, so the folder becomes empty.
			if (pos == lContext.npos())
				lContext.mString = "";
			else
				lContext = lContext.substr(0, pos);

			//if our name is actually a relationship reference,
			//then the only way to get to it is through
			//the container of the _rel folder
			if (pContextIsRelationship)
			{
				// A relationship part sits one folder below the part that owns it, so one more
				// level is removed.
				pos = lContext.rfind("/");
				if (pos == lContext.npos())
					lContext.mString = "";
				else
					lContext = lContext.substr(0, pos);
			}

			// 46 is '.' and 47 is '/'; each leading "../" removes one folder. With context
			// "a/b/c.x" and name "../d.x", the result is "a/d.x".
			while (lBaseString.characterAt(0) == 46 && //'.'
			lBaseString.characterAt(1) == 46 && 
			lBaseString.characterAt(2) == 47)
			{
				//eat the "../"
				lBaseString = lBaseString.substr(3, lBaseString.length() - 3);

				//go up another folder level
				pos = lContext.rfind("/");
				// Climbing above the root leaves the folder empty instead of failing.
				if (pos == lContext.npos())
					lContext.mString = "";
				else
					lContext = lContext.substr(0, pos);
			}
			NStringAdapter lString = new NStringAdapter();
			lString.initWithString(lContext.mString + "/" + lBaseString.mString);
			// The result never starts with '/': an empty folder would give "/d.x", and this trims
			// it to "d.x".
			if (lString.characterAt(0) == 47)
				lString = lString.substr(1, lString.length() - 1);
			return lString.mString;
		}
		~NAName()
		{
		}

		/// <summary>
		/// True if this NCName matches pInString,
		/// possibly first converting pInString to absolute name.
		/// </summary>
		public bool compare(string pInString)
		{
			// A relative name matches pInString only against its absolute form, ignoring case.
			if (mIsRelative)
			{
				NStringAdapter pInNC = new NStringAdapter();
				pInNC.initWithString(pInString);

				NStringAdapter lStr = new NStringAdapter();
				lStr.initWithString(mAbsolute);

				return (pInNC.toLowerCase().mString == lStr.toLowerCase().mString);
			}
			else
			{
				// An absolute name is matched without its leading '/', so pInString is expected to
				// have no leading slash.
				return mBase.compareSkipFirstChar(pInString, false);
			}
		}
		public string getUTF8String()
		{
			if (mIsRelative)
				return mAbsolute;
			else
				return mBase.getRaw();
		}
	}
	//search results callback object
	/* Used by the reporter in SPEC section 6.1.1 */

	internal class NAHSearchResultsReporter
	{
		/*	The page number should be 0-based. */

		/* reporter in SPEC section 6.1.1 */
		/// <returns>Return false to stop searching</returns>
		public virtual bool report(string pContext, string pReplacedContext, bool pSubsettedWarning)
		{
			// The base class only throws, so a usable reporter overrides both members.
			throw new Exception("ERR_GENERIC_ERROR");
		}
		public virtual void toPage(uint pPage)
		{
			throw new Exception("ERR_GENERIC_ERROR");
		}
	}
	/*
	 ResourceDictionary functions
	*/
	//-----------------------------------------
	internal class NAHResourceDictionary
	{
		/// <summary>
		/// The first child whose x:Key matches is visited; true when a key matched, false when none
		/// did.
		/// </summary>
		public static bool selectAndAccept(NAXResourceDictionary pDict, NAXVisitor pVisitor, string pKey)
		{
			uint lNumChilds = pDict.mNav.getNumberOfChilds();

			// This uses the dictionary's own navigator rather than a copy, so pDict.mNav is moved
			// onto a child and stays there.
			XMLNavigator lNav = pDict.mNav;
			lNav.toChild((uint)0);
			for (uint i = 0; i < lNumChilds; i++)
			{
				if (lNav.getAttributeValue("x:Key").compare(pKey))
				{
					XMLString tName = lNav.getName();
					if (tName.compare("ImageBrush"))
					{
						NAXImageBrush lObject = new NAXImageBrush(lNav);
						lObject.accept(pVisitor);
					}
					else if (tName.compare("LinearGradientBrush"))
					{
						NAXLinearGradientBrush lObject = new NAXLinearGradientBrush(lNav);
						lObject.accept(pVisitor);
					}
					else if (tName.compare("RadialGradientBrush"))
					{
						NAXRadialGradientBrush lObject = new NAXRadialGradientBrush(lNav);
						lObject.accept(pVisitor);
					}
					else if (tName.compare("VisualBrush"))
					{
						NAXVisualBrush lObject = new NAXVisualBrush(lNav);
						lObject.accept(pVisitor);
					}
					else if (tName.compare("SolidColorBrush"))
					{
						NAXSolidColorBrush lObject = new NAXSolidColorBrush(lNav);
						lObject.accept(pVisitor);
					}
					else if (tName.compare("MatrixTransform"))
					{
						NAXMatrixTransform lObject = new NAXMatrixTransform(lNav);
						lObject.accept(pVisitor);
					}
					else if (tName.compare("PathGeometry"))
					{
						NAXPathGeometry lObject = new NAXPathGeometry(lNav);
						lObject.accept(pVisitor);
					}
					else if (tName.compare("Path"))
					{
						NAXPath lObject = new NAXPath(lNav);
						lObject.accept(pVisitor);
					}
					else if (tName.compare("Glyphs"))
					{
						NAXGlyphs lObject = new NAXGlyphs(lNav);
						lObject.accept(pVisitor);
					}
					else if (tName.compare("Canvas"))
					{
						NAXCanvas lObject = new NAXCanvas(lNav);
						lObject.accept(pVisitor);
					}
					else
					{
						// A matching key on an element type not listed here throws instead of
						// returning false.
						throw new Exception("ERR_OBJECT_PARSE_ERROR");
					}
					return true;
				}
				lNav.toSibling();
			}
			return false;
		}
	}
	//-----------------------------------------
}
