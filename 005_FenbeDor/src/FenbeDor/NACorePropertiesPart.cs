/*
 * Reads and writes single metadata values stored as child elements of a coreProperties root in
 * this part's XML document. Both accessors call copyDataToMemory first, then walk mXMLDoc with an
 * XMLNavigator. The element name comes from indexing gDefaultCorePropertyTypes with the enum
 * value.
 */
using System;
using RalleRio;

namespace FenbeDor
{
	internal class NACorePropertiesPart : NAXMLPart
	{

		public NACorePropertiesPart(NAPackage pPackage, string pName) : base(pPackage, pName, Part.Type.CoreProperties)
		{
		}

		//  destructor
		~NACorePropertiesPart()
		{
		}

		public static NACorePropertiesPart factory(NAPackage pPackage, string pName)
		{
			NACorePropertiesPart instance = new NACorePropertiesPart(pPackage, pName);
			if (instance == null)
			{
				throw new System.Exception("ERR_OUT_OF_MEMORY");
			}
			return instance;
		}

		/// <summary>
		/// Returns an empty XMLString when the root, the element or its character data is absent,
		/// so a blank result does not tell these cases apart.
		/// </summary>
		public XMLString getProperty(CoreProperty.Type pType)
		{
			copyDataToMemory();
			XMLNavigator nav = new XMLNavigator(mXMLDoc);
			XMLString str = new XMLString();
			if (!nav.toChild("coreProperties"))
				return str;

			if (nav.toChild(gDefaultCorePropertyTypes[(uint)pType], false, true) && nav.hasCharacterData())
				return nav.getCharacterData();
			return str;
		}

		public void setProperty(CoreProperty.Type pType, string pString)
		{
			copyDataToMemory();
			XMLNavigator nav = new XMLNavigator(mXMLDoc);
			if (!nav.toChild("coreProperties"))
				nav.addChild("coreProperties", true);

			// prop is copied while nav is still on the root, so a missing element can be added
			// under the root whatever the lookup below does to nav.
			XMLNavigator prop = new XMLNavigator(nav);
			if (!nav.toChild(gDefaultCorePropertyTypes[(uint)pType], false, true))
			{
				// Eight types get a dc: prefix, so Title adds dc:title, while types such as
				// Keywords add their bare name.
				if (pType == CoreProperty.Type.Created || pType == CoreProperty.Type.Creator || pType == CoreProperty.Type.Description || pType == CoreProperty.Type.Identifier || pType == CoreProperty.Type.Language || pType == CoreProperty.Type.Modified || pType == CoreProperty.Type.Subject || pType == CoreProperty.Type.Title)
				{
					String colon = "dc:";
					colon += gDefaultCorePropertyTypes[(uint)pType];
					prop.addChild(colon, true);
				}
				else
				{
					prop.addChild(gDefaultCorePropertyTypes[(uint)pType], true);
				}
				prop.setCharacterData(pString, true);
				return;
			}
			nav.setCharacterData(pString, true);
		}

		override public void accept(NAPackageVisitor pVisitor)
		{
			pVisitor.visit(this);
		}

		override public void accept(NADocumentVisitor pVisitor)
		{
			pVisitor.visit(this);
		}

		override public void accept(NAPageVisitor pVisitor)
		{
			pVisitor.visit(this);
		}
		/// <summary>
		/// Indexed by (uint)CoreProperty.Type, so the entry order must match the enum values; the
		/// 16 entries cover indexes 0 to 15.
		/// </summary>
		public static string[] gDefaultCorePropertyTypes = new string[] {
			"category",
			"contentStatus",
			"contentType",
			"created",
		"creator",
		"description",
    	"identifier",
    	"keywords",
    	"language",
    	"lastModifiedBy",
    	"lastPrinted",
    	"modified",
    	"revision",
		"subject",
    	"title",
		"version"};

	}

}
