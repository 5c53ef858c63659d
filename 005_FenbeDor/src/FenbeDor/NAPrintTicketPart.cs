/*
 * Represents the print ticket part of a package as an XML part tagged Part.Type.PrintTicket, and
 * hands the part to the package, document and page visitors.
 */
namespace FenbeDor;

using System;

class NAPrintTicketPart : NAXMLPart
{
    public NAPrintTicketPart(NAPackage pPackage, string pName) :
        base(pPackage, pName, Part.Type.PrintTicket)
    {}

   ~NAPrintTicketPart()
    {}

    public static NAPrintTicketPart factory(NAPackage pPackage, string pName)
    {
        NAPrintTicketPart vRet = new NAPrintTicketPart(pPackage, pName);
        if (vRet == null) {
            throw new Exception("ERR_OUT_OF_MEMORY");
        }
        return vRet;
    }

    public override void accept(NAPackageVisitor pVisitor)
    {
        // Each accept passes this with its concrete type, so the visitor picks its print-ticket
        // overload.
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
