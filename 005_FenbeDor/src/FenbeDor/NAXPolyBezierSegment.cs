/*
 * Wraps a PolyBezierSegment element and maps its Points and IsStroked attributes to typed getters,
 * presence checks, removers and setters. Points is treated as required: getPoints throws when it
 * is absent, and create adds it empty. IsStroked falls back to true when absent. Setters add the
 * attribute if it is missing and overwrite it otherwise. A visitor gets visit then leave, since no
 * child elements are walked.
 */
namespace FenbeDor;

using NCommon;
using RalleRio;
using System;

using NXType = DravoTiaObjects.NXType;

class NAXPolyBezierSegment : NAXBase
{
    public NAXPolyBezierSegment() {}

    public NAXPolyBezierSegment(XMLNavigator pNav) :
        base(pNav, NXType.xPolyBezierSegment)
    {}

    public NAXPolyBezierSegment(NAXBase pBase) :
        base(pBase.mNav, pBase.mType)
    {
        if (mType != NXType.xPolyBezierSegment) {
            throw new Exception("ERR_OBJECT_TYPE_MISMATCH");
        }
    }

    // MARK: - NiXPSObjects.xPolyBezierSegment

    public string getPoints()
    {
        if (!mNav.hasAttributeValue("Points")) {
            throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
        }
        XMLNavigator vNav = new XMLNavigator(mNav);
        // The value comes back through getDecoded, not as raw attribute text.
        return vNav.getAttributeValue("Points").getDecoded();
    }

    public bool hasPoints()
    {
        return mNav.hasAttributeValue("Points");
    }

    public bool removePoints()
    {
        return mNav.removeAttribute("Points");
    }

    public void setPoints(string pObject)
    {
        if (!mNav.hasAttributeValue("Points")) {
            mNav.addAttribute("Points", pObject, true);
        } else {
            mNav.setAttributeValueString("Points", pObject, true);
        }
    }

    public bool getIsStroked()
    {
        if (!mNav.hasAttributeValue("IsStroked")) {
            // An absent attribute reads as true, the same value getDefaultIsStroked returns.
            return true;
        }
        XMLNavigator vNav = new XMLNavigator(mNav);
        return vNav.getAttributeValue("IsStroked").asBool();
    }

    public bool hasIsStroked()
    {
        return mNav.hasAttributeValue("IsStroked");
    }

    public bool removeIsStroked()
    {
        return mNav.removeAttribute("IsStroked");
    }

    public void setIsStroked(bool pObject)
    {
        // Stored as the literal strings true or false, which getIsStroked reads back with asBool.
        string vTmpString = "false";
        if (pObject) {
            vTmpString = "true";
        }

        if (!mNav.hasAttributeValue("IsStroked")) {
            mNav.addAttribute("IsStroked", vTmpString, true);
        } else {
            mNav.setAttributeValueString("IsStroked", vTmpString, true);
        }
    }

    public bool getDefaultIsStroked()
    {
        return true;
    }

    public static NAXPolyBezierSegment create(XMLNavigator pNav, uint pIndex, string pName)
    {
        pNav.insertChild(pName, pIndex, true);
        // The empty Points attribute is added on pNav right after insertion, so a new segment
        // answers getPoints even before intialize sets real data.
        pNav.addAttribute("Points", "", true);
        return new NAXPolyBezierSegment(pNav);
    }

    public void intialize(string pPoints)
    {
        // Goes through setPoints, which overwrites the empty value that create added.
        setPoints(pPoints);
    }

    // MARK: - Accept visitor

    public void accept(NAXVisitorBase pVisitor)
    {
        // A false visit result skips leave.
        if (!pVisitor.visit(this)) {
            return;
        }
        pVisitor.leave(this);
    }
}
