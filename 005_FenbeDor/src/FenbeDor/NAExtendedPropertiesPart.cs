/*
 * Represents the package part for extended properties as an XML part tagged
 * Part.Type.ExtendedProperties, and routes each of the three visitor kinds back to its matching
 * visit overload.
 */
namespace FenbeDor;

using System;

class NAExtendedPropertiesPart : NAXMLPart
{
    public NAExtendedPropertiesPart(NAPackage pPackage, string pName) :
        base(pPackage, pName, Part.Type.ExtendedProperties)
    {}

   ~NAExtendedPropertiesPart()
    {}

    public static NAExtendedPropertiesPart factory(NAPackage pPackage, string pName)
    {
        NAExtendedPropertiesPart vRet = new NAExtendedPropertiesPart(pPackage, pName);
        if (vRet == null) {
            throw new Exception("ERR_OUT_OF_MEMORY");
        }
        return vRet;
    }

    public override void accept(NAPackageVisitor pVisitor)
    {
        // This is double dispatch: passing this with its concrete type makes the package visitor
        // pick its extended-properties overload. The two accept methods below do the same for
        // document and page visitors.
        pVisitor.visit(this);
    }

    // NAXMLPart interfaces

    public override void accept(NADocumentVisitor pVisitor)
    {
        pVisitor.visit(this);
    }

    // NADocumentVisual interfaces

    public override void accept(NAPageVisitor pVisitor)
    {
        pVisitor.visit(this);
    }
}
