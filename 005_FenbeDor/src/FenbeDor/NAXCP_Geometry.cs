/*
 * Wraps an XML element through an XMLNavigator and exposes its child elements whose names match
 * key 45 as NAXPathGeometry objects, with lookup, count, creation, deletion and visitor traversal.
 * The lookup and count methods scan all children with a copied navigator and count only matching
 * names, so their index runs over matching children only. getChild and deletePathGeometry take a
 * raw child index instead. accept calls the visitor's visit, passes each child in document order
 * to its own accept, then calls leave.
 */
namespace FenbeDor;

using NCommon;
using RalleRio;
using System;

using NXType = DravoTiaObjects.NXType;

class NAXCP_Geometry : NAXBase
{
    public NAXCP_Geometry() {}

    public NAXCP_Geometry(XMLNavigator pNav) :
        base(pNav, NXType.xCP_Geometry)
    {}

    /// <summary>
    /// Reuses the navigator and type of an existing NAXBase. The type must already be xCP_Geometry,
    /// or ERR_OBJECT_TYPE_MISMATCH is thrown.
    /// </summary>
    public NAXCP_Geometry(NAXBase pBase) :
        base(pBase.mNav, pBase.mType)
    {
        if (mType != NXType.xCP_Geometry) {
            throw new Exception("ERR_OBJECT_TYPE_MISMATCH");
        }
    }

    // MARK: - NiXPSObjects.xCP_Geometry

    public NAXPathGeometry getPathGeometry(uint pIndex)
    {
        // A copy is moved so that mNav stays on this element, and the loop runs at most
        // getNumberOfChilds times. Example: for children named key 45, another name, key 45,
        // pIndex 1 returns the third child and pIndex 2 throws ERR_OBJECT_NOT_FOUND.
        XMLNavigator vNav = new XMLNavigator(mNav);
        vNav.toChild(0);
        uint vFound = 0;
        uint vSize = mNav.getNumberOfChilds();
        for (uint i = 0; i < vSize; i++) {
            if (vNav.getName().compare(45u)) {
                if (vFound == pIndex) {
                    return new NAXPathGeometry(vNav);
                }
                vFound++;
            }
            vNav.toSibling();
        }
        throw new Exception("ERR_OBJECT_NOT_FOUND");
    }

    public uint getNumPathGeometry()
    {
        // Same scan as getPathGeometry, but it only counts. The result is zero when there are no
        // children or none match.
        XMLNavigator vNav = new XMLNavigator(mNav);
        vNav.toChild(0);
        uint vFound = 0;
        uint vSize = mNav.getNumberOfChilds();
        for (uint i = 0; i < vSize; i++) {
            if (vNav.getName().compare(45u)) {
                vFound++;
            }
            vNav.toSibling();
        }
        return vFound;
    }

    public NAXPathGeometry createPathGeometry(uint pIndex)
    {
        // Delegates to NAXPathGeometry.create with the element name PathGeometry at raw child
        // position pIndex.
        return NAXPathGeometry.create(mNav, pIndex, "PathGeometry");
    }

    public bool deletePathGeometry(uint pIndex)
    {
        XMLNavigator vNav = new XMLNavigator(mNav);
        // pIndex counts every child, not only matching ones. The result is false with no deletion
        // when that child does not exist, and otherwise it is what deleteCurrent reports.
        return vNav.toChild(pIndex) && vNav.deleteCurrent(true);
    }

    public static NAXCP_Geometry create(XMLNavigator pNav, uint pIndex, string pName)
    {
        // The returned object wraps pNav itself, at whatever position insertChild leaves it.
        pNav.insertChild(pName, pIndex, true);
        return new NAXCP_Geometry(pNav);
    }

    public void intialize()
    {
    }

    public NAXBase getChild(uint pIndex)
    {
        // Takes a raw child index. The result is a plain NAXBase tagged xPathGeometry, which the
        // NAXBase-taking constructors of derived types accept.
        XMLNavigator vNav = new XMLNavigator(mNav);
        if (!vNav.toChild(pIndex)) {
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }
        XMLString vName = vNav.getName();
        if (vName.compare("PathGeometry")) {
            return new NAXBase(vNav, NXType.xPathGeometry);
        }
        // Reached when the child exists but is not named PathGeometry.
        throw new Exception("ERR_OBJECT_PARSE_ERROR");
    }

    public uint getNumChilds()
    {
        return mNav.getNumberOfChilds();
    }

    // MARK: - Accept visitor

    public void accept(NAXVisitorBase pVisitor)
    {
        // A false result from visit skips both the children and leave.
        if (!pVisitor.visit(this)) {
            return;
        }

        uint vSize = mNav.getNumberOfChilds();
        XMLNavigator vNav = new XMLNavigator(mNav);
        vNav.toChild(0);
        for (uint i = 0; i < vSize; i++) {
            // The current node is copied before vNav advances, so vIsLast is known before the
            // child is visited. The break then ends the loop after the last sibling, even if the
            // count is larger.
            XMLNavigator vCurNode = new XMLNavigator(vNav);
            bool vIsLast = !vNav.toSibling();

            XMLString vName = vCurNode.getName();
            if (vName.compare(45u)) {
                NAXPathGeometry vObject = new NAXPathGeometry(vCurNode);
                vObject.accept(pVisitor);
            } else {
                // Any child whose name does not match key 45 aborts the whole traversal with an
                // exception, so leave is not called for this element.
                throw new Exception("ERR_OBJECT_PARSE_ERROR");
            }
            if (vIsLast) {
                break;
            }
        }
        pVisitor.leave(this);
    }
}
