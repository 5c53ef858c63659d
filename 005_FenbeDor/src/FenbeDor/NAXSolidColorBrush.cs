/*
 * Wraps one XML element, reached through the navigator mNav held by NAXBase, as a solid-colour
 * brush with an optional Opacity attribute and a Color attribute. Each getter first checks that
 * its attribute exists: a missing Opacity reads as 1, while a missing Color throws. Setters add
 * the attribute when it is absent and overwrite it otherwise. create builds a new element that
 * already holds an empty Color before wrapping it.
 */
using System;
using RalleRio;

namespace FenbeDor
{
    class NAXSolidColorBrush : NAXBase
    {
        public NAXSolidColorBrush()
        {

        }

        public NAXSolidColorBrush(XMLNavigator pNav )
        :base(pNav, DravoTiaObjects.NXType.xSolidColorBrush)
        {
        }

        /// <summary>
        /// Rewraps a generic NAXBase and throws ERR_OBJECT_TYPE_MISMATCH unless its type is
        /// xSolidColorBrush, so a brush never wraps another kind of element.
        /// </summary>
        public NAXSolidColorBrush(NAXBase pBase)
        : base(pBase.mNav, pBase.mType)
        {
            if (mType != DravoTiaObjects.NXType.xSolidColorBrush)
                throw (new Exception("ERR_OBJECT_TYPE_MISMATCH"));
        }

        public double getOpacity()
        {
            if (!mNav.hasAttributeValue("Opacity"))
            {
                // Falls back to the same value that getDefaultOpacity reports.
                return 1;
            }
            XMLNavigator nav = new XMLNavigator(mNav);
            return nav.getAttributeValue("Opacity").asDouble();
        }

        public bool hasOpacity()
        {
            return mNav.hasAttributeValue("Opacity");
        }

        public bool removeOpacity()
        {
            return mNav.removeAttribute("Opacity");
        }

        public void setOpacity(double pObject)
        {
            if (!mNav.hasAttributeValue("Opacity"))
            {
                mNav.addAttribute("Opacity", pObject, true);
            }
            else
            {
                mNav.setAttributeValueString("Opacity", pObject, true);
            }
        }

        public double getDefaultOpacity()
        {
            return 1;
        }

        public string getColor()
        {
            if (!mNav.hasAttributeValue("Color"))
            {
                throw (new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND"));
            }
            XMLNavigator nav = new XMLNavigator(mNav);
            return nav.getAttributeValue("Color").getDecoded();
        }

        public bool hasColor()
        {
            return mNav.hasAttributeValue("Color");
        }

        public bool removeColor()
        {
            return mNav.removeAttribute("Color");
        }

        public void setColor(string pObject)
        {
            if (!mNav.hasAttributeValue("Color"))
            {
                mNav.addAttribute("Color", pObject, true);
            }
            else
            {
                mNav.setAttributeValueString("Color", pObject, true);
            }
        }

        public static NAXSolidColorBrush create(XMLNavigator pNav, UInt32 pIndex, string pName)
        {
            pNav.insertChild(pName, pIndex, true);

            // Color is added right away because getColor throws when the attribute is missing; the
            // empty value is filled in later by setColor or intialize.
            pNav.addAttribute("Color", "", true);
            return new NAXSolidColorBrush(pNav);
        }

        public void intialize(string pColor)
        {   
          setColor( pColor );
        }

        public void accept(NAXVisitorBase pVisitor)
        {
            // A visitor that returns false from visit skips leave; a brush has no children, so
            // nothing is visited in between.
            if (!pVisitor.visit(this))
                return;
		    
		    pVisitor.leave(this);
        }
    }
}
