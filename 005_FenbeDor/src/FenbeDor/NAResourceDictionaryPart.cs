/*
 * Treats a package part as a resource dictionary XML document, either listing the x:Key names of
 * its top-level entries or handing one keyed entry to a visitor. Both methods first call
 * copyDataToMemory so that mXMLDoc is loaded, then move to the ResourceDictionary root element and
 * walk its direct children with toSibling. Resources are dispatched by element name to a matching
 * wrapper class that runs the visitor on that element.
 */
using System;
using NCommon;
using RalleRio;

namespace FenbeDor
{
    class NAResourceDictionaryPart : NAXMLPart
    {
        #region Constants
        /// <summary>
        /// Root element name; both methods throw ERR_ACCESS_SYNTAX_ERROR when the document has no
        /// child with this name.
        /// </summary>
        public static String kResourceDictionary   = "ResourceDictionary";
        /// <summary>
        /// Attribute that identifies an entry; entries without it are skipped when listing and can
        /// never be matched by accept.
        /// </summary>
        public static String kxKey                 = "x:Key";
        #endregion

        #region Constructor
        /// <summary>
        /// Tags the part as Part.Type.ResourceDictionary in the base class.
        /// </summary>
        public NAResourceDictionaryPart(NAPackage pPackage, String pName) : base(pPackage, pName, Part.Type.ResourceDictionary)
        {
        }

        ~NAResourceDictionaryPart()
        {
        }

        /// <summary>
        /// Creates a part for the given package and name by calling the constructor.
        /// </summary>
        public static NAResourceDictionaryPart factory(NAPackage pPackage, String pName)
        {
            NAResourceDictionaryPart lInstance = new NAResourceDictionaryPart(pPackage, pName);
            if (lInstance == null)
            {
                throw new Exception("ERR_OUT_OF_MEMORY");
            }
            return lInstance;
        }

        /// <summary>
        /// Compares the last five characters of the name against the two extensions, so
        /// "theme.xaml" gives ".xaml" and returns true, while "theme.xml" gives "e.xml" and returns
        /// false.
        /// </summary>
        public Boolean isResourceDictionary(String pFilename) 
        {
            // check file extentsion
            NStringAdapter lExtention = new NStringAdapter();
            lExtention.initWithString(pFilename);
            lExtention = lExtention.substr((int) lExtention.length() - 5, 5);
            if (lExtention.mString != ".dict" && lExtention.mString != ".xaml")
            {	
                return false;
            }

            return true;
        }
        #endregion

        #region Interface
        /// <summary>
        /// Appends the keys in document order after whatever lNames already holds; duplicate keys
        /// are appended once per entry.
        /// </summary>
        public void getResourceNames(NVector<String> lNames)
        {
            // Loads the part data so that mXMLDoc is filled before the navigator reads it.
            copyDataToMemory();

            XMLNavigator lNavigator = new XMLNavigator(mXMLDoc);
            if(lNavigator.toChild(NAResourceDictionaryPart.kResourceDictionary) == false)
            {
                throw new Exception("ERR_ACCESS_SYNTAX_ERROR");
            }
            
            uint i = 0;
            // The count is read while still on the root, because the next step moves the navigator
            // onto the first child.
            uint lNumberOfChilds = lNavigator.getNumberOfChilds();
            bool lFound = lNavigator.toChild(0);
            for(i = 0; i < lNumberOfChilds; i++)
            {
				if (lNavigator.hasAttributeValue(NAResourceDictionaryPart.kxKey))
                {
					lNames.push_back(lNavigator.getAttributeValue(NAResourceDictionaryPart.kxKey).getRaw());
                }

                // Moves to the next entry; the loop runs once per child counted on the root.
                lNavigator.toSibling();
            }
        }
        #endregion

        #region Acceptors
        /// <summary>
        /// Double dispatch: each acceptor calls the visitor overload for this part type.
        /// </summary>
        public override void accept(NAPackageVisitor pVisitor)
        {
            pVisitor.visit(this);
        }

        public override void accept(NADocumentVisitor pVisitor)
        {
            pVisitor.visit(this);
        }

        public override void accept(NAPageVisitor pVisitor)
        {
            pVisitor.visit(this);
        }

        /// <summary>
        /// Visits the first child whose x:Key equals pResource and returns; later entries with the
        /// same key are ignored. If no key matches, it returns without visiting anything.
        /// </summary>
        public void accept(NAXVisitorBase pVisitor, String pResource)
        {
            copyDataToMemory();

            XMLNavigator lNavigator = new XMLNavigator(mXMLDoc);
            if (lNavigator.toChild(NAResourceDictionaryPart.kResourceDictionary) == false)
            {
                throw new Exception("ERR_ACCESS_SYNTAX_ERROR");
            }
            
            uint i = 0;
            uint lNumberOfChilds = lNavigator.getNumberOfChilds();
            bool lFound = lNavigator.toChild(0);
            for(i = 0; i < lNumberOfChilds; i++)
            {
				if (lNavigator.hasAttributeValue(NAResourceDictionaryPart.kxKey) && lNavigator.getAttributeValue(NAResourceDictionaryPart.kxKey).compare(pResource))
                {
					RalleRio.XMLString lName = lNavigator.getName();
                    if (lName.compare(DravoTia.Elements.kImageBrush))
                    {
                        // Each wrapper is built on the navigator while it is positioned at the
                        // matched entry.
                        NAXImageBrush lImageBrush = new NAXImageBrush(lNavigator);
                        lImageBrush.accept(pVisitor);
                    }
					else if (lName.compare(DravoTia.Elements.kLinearGradientBrush))
					{
						NAXLinearGradientBrush lLinearGradientBrush = new NAXLinearGradientBrush(lNavigator);
						lLinearGradientBrush.accept(pVisitor);
					}
					else if (lName.compare(DravoTia.Elements.kRadialGradientBrush))
					{
						NAXRadialGradientBrush lRadialGradientBrush = new NAXRadialGradientBrush(lNavigator);
						lRadialGradientBrush.accept(pVisitor);
					}
					else if (lName.compare(DravoTia.Elements.kVisualBrush))
					{
						NAXVisualBrush lVisualBrush = new NAXVisualBrush(lNavigator);
						lVisualBrush.accept(pVisitor);
					}
					else if (lName.compare(DravoTia.Elements.kSolidColorBrush))
					{
						NAXSolidColorBrush lSolidColorBrush = new NAXSolidColorBrush(lNavigator);
						lSolidColorBrush.accept(pVisitor);
					}
					else if (lName.compare(DravoTia.Elements.kMatrixTransform))
					{
						NAXMatrixTransform lMatrixTransform = new NAXMatrixTransform(lNavigator);
						lMatrixTransform.accept(pVisitor);
					}
                    else if (lName.compare(DravoTia.Elements.kPathGeometry))
					{
						NAXPathGeometry lPathGeometry = new NAXPathGeometry(lNavigator);
						lPathGeometry.accept(pVisitor);
					}
					else if (lName.compare(DravoTia.Elements.kPath))
					{
						NAXPath lPath = new NAXPath(lNavigator);
						lPath.accept(pVisitor);
					}
					else if (lName.compare(DravoTia.Elements.kGlyphs))
					{
						NAXGlyphs lGlyphs = new NAXGlyphs(lNavigator);
						lGlyphs.accept(pVisitor);
					}
					else if (lName.compare(DravoTia.Elements.kCanvas))
					{
						NAXCanvas lCanvas = new NAXCanvas(lNavigator);
						lCanvas.accept(pVisitor);
					}
                    else
                    {
                        // A matched key on an element type not listed above is treated as a parse
                        // error.
                        throw new Exception("ERR_OBJECT_PARSE_ERROR");
                    }
                    // Stops at the first match instead of scanning the remaining siblings.
                    return;
                }

                lNavigator.toSibling();
            }
        }
        #endregion
    }
}
