/*
 * Wraps an XML element for an arc segment and reads and writes its attributes Point, Size,
 * RotationAngle, IsLargeArc, SweepDirection and IsStroked through the navigator mNav held by
 * NAXBase. Each attribute gets the same four members: a getter, a has test, a remove, and a setter
 * that adds the attribute when it is absent and overwrites it otherwise, so the element never
 * holds it twice. The getters of the five attributes that create adds throw
 * ERR_OBJECT_ATTRIBUTE_NOT_FOUND when the attribute is absent, while IsStroked falls back to true.
 * The static create inserts the element, and intialize then fills in its values.
 */
using System;
using NCommon;
using RalleRio;
using DravoTiaObjects;

namespace FenbeDor
{
    class NAXArcSegment : NAXBase
    {
        public NAXArcSegment()
           : base()
        { }
        public NAXArcSegment(XMLNavigator pNav)
             : base(pNav, NXType.xArcSegment)
        {
        }
        /// <summary>
        /// Rewraps a generic node, such as one built by a parent's getChild. The type tag it
        /// carries must be xArcSegment or the constructor throws, so a node of another kind is
        /// never read through the arc accessors.
        /// </summary>
        public NAXArcSegment(NAXBase pBase)
             : base(pBase.mNav, pBase.mType)
        {
            if (mType != NXType.xArcSegment)
                throw new Exception("ERR_OBJECT_TYPE_MISMATCH");
        }
        public string getPoint()
        {
            // An absent attribute is an error here, not a default; of all the attributes, only
            // IsStroked has a fallback.
            if (!mNav.hasAttributeValue("Point"))
                throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            var lNav = new XMLNavigator(mNav);
            // Point and Size come back as text through getDecoded, while RotationAngle and
            // IsLargeArc are read with asDouble and asBool.
            return lNav.getAttributeValue("Point").getDecoded();
        }
        public bool hasPoint()
        {
            return mNav.hasAttributeValue("Point");
        }
        public bool removePoint()
        {
            return mNav.removeAttribute("Point");
        }
        public void setPoint(string pObject)
        {
            // Adding when absent and overwriting when present keeps a single Point attribute,
            // whether the element came from create or from parsed input.
            if (!mNav.hasAttributeValue("Point"))
                mNav.addAttribute("Point", pObject, true);
            else
                mNav.setAttributeValueString("Point", pObject, true);
        }
        public string getSize()
        {
            if (!mNav.hasAttributeValue("Size"))
                throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            var lNav = new XMLNavigator(mNav);
            return lNav.getAttributeValue("Size").getDecoded();
        }
        public bool hasSize()
        {
            return mNav.hasAttributeValue("Size");
        }
        public bool removeSize()
        {
            return mNav.removeAttribute("Size");
        }
        public void setSize(string pObject)
        {
            if (!mNav.hasAttributeValue("Size"))
                mNav.addAttribute("Size", pObject, true);
            else
                mNav.setAttributeValueString("Size", pObject, true);
        }
        public double getRotationAngle()
        {
            if (!mNav.hasAttributeValue("RotationAngle"))
                throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            var lNav = new XMLNavigator(mNav);
            return lNav.getAttributeValue("RotationAngle").asDouble();
        }
        public bool hasRotationAngle()
        {
            return mNav.hasAttributeValue("RotationAngle");
        }
        public bool removeRotationAngle()
        {
            return mNav.removeAttribute("RotationAngle");
        }
        public void setRotationAngle(double pObject)
        {
            if (!mNav.hasAttributeValue("RotationAngle"))
                mNav.addAttribute("RotationAngle", pObject, true);
            else
                mNav.setAttributeValueString("RotationAngle", pObject, true);
        }
        public bool getIsLargeArc()
        {
            if (!mNav.hasAttributeValue("IsLargeArc"))
                throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            var lNav = new XMLNavigator(mNav);
            return lNav.getAttributeValue("IsLargeArc").asBool();
        }
        public bool hasIsLargeArc()
        {
            return mNav.hasAttributeValue("IsLargeArc");
        }
        public bool removeIsLargeArc()
        {
            return mNav.removeAttribute("IsLargeArc");
        }
        public void setIsLargeArc(bool pObject)
        {
            // The bool is stored as one of the two literal words true or false.
            string lValue = "false";
            if (pObject == true)
            {
                lValue = "true";
            }
            if (!mNav.hasAttributeValue("IsLargeArc"))
                mNav.addAttribute("IsLargeArc", lValue, true);
            else
                mNav.setAttributeValueString("IsLargeArc", lValue, true);
        }
        public NAXSweepDirection getSweepDirection()
        {
            if (!mNav.hasAttributeValue("SweepDirection"))
                throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            var lNav = new XMLNavigator(mNav);
            // The stored text is turned back into the sweep direction wrapper, which
            // setSweepDirection writes with asString.
            return new NAXSweepDirection(lNav.getAttributeValue("SweepDirection").getDecoded());
        }
        public bool hasSweepDirection()
        {
            return mNav.hasAttributeValue("SweepDirection");
        }
        public bool removeSweepDirection()
        {
            return mNav.removeAttribute("SweepDirection");
        }
        public void setSweepDirection(NAXSweepDirection pObject)
        {
            if (!mNav.hasAttributeValue("SweepDirection"))
                mNav.addAttribute("SweepDirection", pObject.asString(), true);
            else
                mNav.setAttributeValueString("SweepDirection", pObject.asString(), true);
        }
        public bool getIsStroked()
        {
            // IsStroked is optional. When it is absent, the getter answers true, the same value
            // getDefaultIsStroked gives, so callers need not test hasIsStroked first.
            if (!mNav.hasAttributeValue("IsStroked"))
                return true;
            var lNav = new XMLNavigator(mNav);
            return lNav.getAttributeValue("IsStroked").asBool();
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
            string lValue = "false";
            if (pObject == true)
            {
                lValue = "true";
            }
            if (!mNav.hasAttributeValue("IsStroked"))
                mNav.addAttribute("IsStroked", lValue, true);
            else
                mNav.setAttributeValueString("IsStroked", lValue, true);
        }
        public bool getDefaultIsStroked()
        {
            return true;
        }
        public static NAXArcSegment create(XMLNavigator pNav, uint pIndex, string pName)
        {
            // The five attributes are added with empty values to reserve them, and IsStroked is
            // left out because it has a default; call intialize on the result to give them real
            // values.
            pNav.insertChild(pName, pIndex, true);
            pNav.addAttribute("Point", "", true);
            pNav.addAttribute("Size", "", true);
            pNav.addAttribute("RotationAngle", "", true);
            pNav.addAttribute("IsLargeArc", "", true);
            pNav.addAttribute("SweepDirection", "", true);
            return new NAXArcSegment(pNav);
        }
        public void intialize(string pPoint, string pSize, double pRotationAngle, bool pIsLargeArc, NAXSweepDirection pSweepDirection)
        {
            setPoint(pPoint);
            setSize(pSize);
            setRotationAngle(pRotationAngle);
            setIsLargeArc(pIsLargeArc);
            setSweepDirection(pSweepDirection);
            // no defaults and optional attributes to be intialized
        }
        public void accept(NAXVisitorBase pVisitor)
        {
            // The segment has no child elements, so after a successful visit only leave follows;
            // when visit returns false, leave is skipped too.
            if (!pVisitor.visit(this))
                return;
            pVisitor.leave(this);
        }
    }
}
