/*
 * Wraps an XML element through an XMLNavigator and exposes its child elements whose names match
 * key 33 as NAXPageContent objects, with lookup, count, creation, deletion and visitor traversal.
 * getPageContent and getNumPageContent walk all children with a copied navigator and count only
 * matching names, so their index runs over matches. getChild and deletePageContent use raw child
 * positions. accept calls visit, passes each child to its own accept in document order, and then
 * calls leave.
 */
namespace FenbeDor;

using NCommon;
using RalleRio;
using System;

using NXType = DravoTiaObjects.NXType;

class NAXFixedDocument : NAXBase
{
    public NAXFixedDocument() {}

    public NAXFixedDocument(XMLNavigator pNav) :
        base(pNav, NXType.xFixedDocument)
    {}

    /// <summary>
    /// Adopts the navigator and type of an existing NAXBase. If that type is not xFixedDocument,
    /// ERR_OBJECT_TYPE_MISMATCH is thrown.
    /// </summary>
    public NAXFixedDocument(NAXBase pBase) :
        base(pBase.mNav, pBase.mType)
    {
        if (mType != NXType.xFixedDocument) {
            throw new Exception("ERR_OBJECT_TYPE_MISMATCH");
        }
    }

    // MARK: - NiXPSObjects.xFixedDocument

    public NAXPageContent getPageContent(uint pIndex)
    {
        // mNav is left in place while the copy steps through siblings. Example: for children key
        // 33, key 33, other, pIndex 1 returns the second child; with no third match, pIndex 2
        // throws ERR_OBJECT_NOT_FOUND.
        XMLNavigator vNav = new XMLNavigator(mNav);
        vNav.toChild(0);
        uint vFound = 0;
        uint vSize = mNav.getNumberOfChilds();
        for (uint i = 0; i < vSize; i++) {
            if (vNav.getName().compare(33u)) {
                if (vFound == pIndex) {
                    return new NAXPageContent(vNav);
                }
                vFound++;
            }
            vNav.toSibling();
        }
        throw new Exception("ERR_OBJECT_NOT_FOUND");
    }

    public uint getNumPageContent()
    {
        // Same scan as getPageContent, counting matches only. It returns zero when no child
        // matches key 33.
        XMLNavigator vNav = new XMLNavigator(mNav);
        vNav.toChild(0);
        uint vFound = 0;
        uint vSize = mNav.getNumberOfChilds();
        for (uint i = 0; i < vSize; i++) {
            if (vNav.getName().compare(33u)) {
                vFound++;
            }
            vNav.toSibling();
        }
        return vFound;
    }

    public NAXPageContent createPageContent(uint pIndex)
    {
        // Delegates to NAXPageContent.create, inserting an element named PageContent at raw child
        // position pIndex.
        return NAXPageContent.create(mNav, pIndex, "PageContent");
    }

    public bool deletePageContent(uint pIndex)
    {
        XMLNavigator vNav = new XMLNavigator(mNav);
        // pIndex counts all children, matching or not. The result is false when the child is
        // absent, and otherwise it is the result of deleteCurrent.
        return vNav.toChild(pIndex) && vNav.deleteCurrent(true);
    }

    public static NAXFixedDocument create(XMLNavigator pNav, uint pIndex, string pName)
    {
        // The wrapper uses pNav itself, at whatever position insertChild leaves it.
        pNav.insertChild(pName, pIndex, true);
        return new NAXFixedDocument(pNav);
    }

    public void intialize()
    {
    }

    public NAXBase getChild(uint pIndex)
    {
        // Raw child index. A missing child throws ERR_OBJECT_NOT_FOUND, and a child not named
        // PageContent throws ERR_OBJECT_PARSE_ERROR. A match returns as a plain NAXBase tagged
        // xPageContent.
        XMLNavigator vNav = new XMLNavigator(mNav);
        if (!vNav.toChild(pIndex)) {
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }
        XMLString vName = vNav.getName();
        if (vName.compare("PageContent")) {
            return new NAXBase(vNav, NXType.xPageContent);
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
        // If visit returns false, the children and leave are both skipped.
        if (!pVisitor.visit(this)) {
            return;
        }

        uint vSize = mNav.getNumberOfChilds();
        XMLNavigator vNav = new XMLNavigator(mNav);
        vNav.toChild(0);
        for (uint i = 0; i < vSize; i++) {
            // The current node is copied before vNav advances, so vIsLast is known before the
            // child is visited. The break then stops after the last sibling.
            XMLNavigator vCurNode = new XMLNavigator(vNav);
            bool vIsLast = !vNav.toSibling();

            XMLString vName = vCurNode.getName();
            if (vName.compare(33u)) {
                NAXPageContent vObject = new NAXPageContent(vCurNode);
                vObject.accept(pVisitor);
            } else {
                // One child whose name does not match key 33 throws and ends the traversal before
                // leave.
                throw new Exception("ERR_OBJECT_PARSE_ERROR");
            }
            if (vIsLast) {
                break;
            }
        }
        pVisitor.leave(this);
    }
}
