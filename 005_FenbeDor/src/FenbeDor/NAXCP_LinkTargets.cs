/*
 * Wraps an XML element through an XMLNavigator and exposes its child elements whose names match
 * key 26 as NAXLinkTarget objects, with lookup, count, creation, deletion and visitor traversal.
 * getLinkTarget and getNumLinkTarget scan every child with a copied navigator and count only
 * matching names. getChild and deleteLinkTarget address children by raw position instead. accept
 * calls visit, passes each child to its own accept in document order, and calls leave at the end.
 */
namespace FenbeDor;

using NCommon;
using RalleRio;
using System;

using NXType = DravoTiaObjects.NXType;

class NAXCP_LinkTargets : NAXBase
{
    public NAXCP_LinkTargets() {}

    public NAXCP_LinkTargets(XMLNavigator pNav) :
        base(pNav, NXType.xCP_LinkTargets)
    {}

    /// <summary>
    /// Shares the navigator and type of an existing NAXBase. Unless that type is already
    /// xCP_LinkTargets, ERR_OBJECT_TYPE_MISMATCH is thrown.
    /// </summary>
    public NAXCP_LinkTargets(NAXBase pBase) :
        base(pBase.mNav, pBase.mType)
    {
        if (mType != NXType.xCP_LinkTargets) {
            throw new Exception("ERR_OBJECT_TYPE_MISMATCH");
        }
    }

    // MARK: - NiXPSObjects.xCP_LinkTargets

    public NAXLinkTarget getLinkTarget(uint pIndex)
    {
        // The copy moves across the children while mNav stays put. Example: for children named
        // other, key 26, key 26, pIndex 0 returns the second child; pIndex 2 finds nothing and
        // throws ERR_OBJECT_NOT_FOUND.
        XMLNavigator vNav = new XMLNavigator(mNav);
        vNav.toChild(0);
        uint vFound = 0;
        uint vSize = mNav.getNumberOfChilds();
        for (uint i = 0; i < vSize; i++) {
            if (vNav.getName().compare(26u)) {
                if (vFound == pIndex) {
                    return new NAXLinkTarget(vNav);
                }
                vFound++;
            }
            vNav.toSibling();
        }
        throw new Exception("ERR_OBJECT_NOT_FOUND");
    }

    public uint getNumLinkTarget()
    {
        // Counts with the same scan as getLinkTarget. It returns 0 for an element without children
        // or without matching names.
        XMLNavigator vNav = new XMLNavigator(mNav);
        vNav.toChild(0);
        uint vFound = 0;
        uint vSize = mNav.getNumberOfChilds();
        for (uint i = 0; i < vSize; i++) {
            if (vNav.getName().compare(26u)) {
                vFound++;
            }
            vNav.toSibling();
        }
        return vFound;
    }

    public NAXLinkTarget createLinkTarget(uint pIndex)
    {
        // Delegates to NAXLinkTarget.create, inserting an element named LinkTarget at raw child
        // position pIndex.
        return NAXLinkTarget.create(mNav, pIndex, "LinkTarget");
    }

    public bool deleteLinkTarget(uint pIndex)
    {
        XMLNavigator vNav = new XMLNavigator(mNav);
        // pIndex is a position among all children. A missing child gives false without deleting
        // anything; otherwise the result of deleteCurrent is returned.
        return vNav.toChild(pIndex) && vNav.deleteCurrent(true);
    }

    public static NAXCP_LinkTargets create(XMLNavigator pNav, uint pIndex, string pName)
    {
        // The new wrapper is built on pNav itself, at whatever position insertChild leaves it.
        pNav.insertChild(pName, pIndex, true);
        return new NAXCP_LinkTargets(pNav);
    }

    public void intialize()
    {
    }

    public NAXBase getChild(uint pIndex)
    {
        // Raw child index. A missing child throws ERR_OBJECT_NOT_FOUND, and a child not named
        // LinkTarget throws ERR_OBJECT_PARSE_ERROR. A match comes back as a plain NAXBase tagged
        // xLinkTarget.
        XMLNavigator vNav = new XMLNavigator(mNav);
        if (!vNav.toChild(pIndex)) {
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }
        XMLString vName = vNav.getName();
        if (vName.compare("LinkTarget")) {
            return new NAXBase(vNav, NXType.xLinkTarget);
        }
        throw new Exception("ERR_OBJECT_PARSE_ERROR");
    }

    public uint getNumChilds()
    {
        return mNav.getNumberOfChilds();
    }

    // MARK: - Accept visitor

    public void accept(NAXVisitorBase pVisitor)
    {
        // Returning false from visit skips the children and the call to leave.
        if (!pVisitor.visit(this)) {
            return;
        }

        uint vSize = mNav.getNumberOfChilds();
        XMLNavigator vNav = new XMLNavigator(mNav);
        vNav.toChild(0);
        for (uint i = 0; i < vSize; i++) {
            // The current child is copied before vNav moves to the next sibling. When there is no
            // next sibling, vIsLast ends the loop after this child is handled.
            XMLNavigator vCurNode = new XMLNavigator(vNav);
            bool vIsLast = !vNav.toSibling();

            XMLString vName = vCurNode.getName();
            if (vName.compare(26u)) {
                NAXLinkTarget vObject = new NAXLinkTarget(vCurNode);
                vObject.accept(pVisitor);
            } else {
                // A child whose name does not match key 26 stops the traversal with an exception,
                // and leave is never reached.
                throw new Exception("ERR_OBJECT_PARSE_ERROR");
            }
            if (vIsLast) {
                break;
            }
        }
        pVisitor.leave(this);
    }
}
