/*
 * Wraps a navigator on a link-target element whose only data is a name attribute keyed by
 * CalbeVik.XPS.cName. getName throws when that attribute is absent, and hasName lets callers check
 * for it first. setName adds the attribute or overwrites it, and removeName deletes it. accept
 * visits the element without traversing any children.
 */
using System;
using RalleRio;

namespace FenbeDor
{
    class NAXLinkTarget : NAXBase
    {
        public NAXLinkTarget()
            : base()
        {
        }
        public NAXLinkTarget(XMLNavigator pNav)
            : base(pNav, DravoTiaObjects.NXType.xLinkTarget)
        {
        }
        /// <summary>
        /// Converts a generic wrapper into a link target and throws a type-mismatch error unless
        /// its type is already xLinkTarget.
        /// </summary>
        public NAXLinkTarget(NAXBase pBase)
            : base(pBase.mNav, pBase.mType)
        {
            if (this.mType != DravoTiaObjects.NXType.xLinkTarget)
                throw new Exception(RalleRio.XMLCore.Error.ERR_OBJECT_TYPE_MISMATCH);
        }
        public string getName()
        {
            // Throws when the attribute is absent, so callers that may meet unnamed targets should
            // call hasName first.
            if (mNav.hasAttributeValue(CalbeVik.XPS.cName) == false)
            {
                throw new Exception(XMLCore.Error.ERR_OBJECT_ATTRIBUTE_NOT_FOUND);
            }
            XMLNavigator tAttrNav = new XMLNavigator(mNav);
            return (tAttrNav.getAttributeValue(CalbeVik.XPS.cName).getDecoded());
        }
        public bool hasName()
        {
            return (mNav.hasAttributeValue(CalbeVik.XPS.cName));
        }
        public bool removeName()
        {
            return (mNav.removeAttribute(CalbeVik.XPS.cName));
        }
        public void setName(string pObject)
        {
            // Chooses between adding and updating so setName works whether or not the attribute
            // exists yet.
            if (mNav.hasAttributeValue(CalbeVik.XPS.cName) == false)
            {
                mNav.addAttribute(CalbeVik.XPS.cName, pObject, true);
            }
            else
            {
                mNav.setAttributeValueString(CalbeVik.XPS.cName, pObject, true);
            }
        }
        public static NAXLinkTarget create(XMLNavigator pNav, uint pIndex, string pName)
        {
            pNav.insertChild(pName, pIndex, true);
            // Gives the name attribute an empty value right after the child is inserted.
            pNav.addAttribute(CalbeVik.XPS.cName, "", true);
            return (new NAXLinkTarget(pNav));
        }
        public void intialize(string pName)
        {
            this.setName(pName);
        }
        public void accept(NAXVisitorBase pVisitor)
        {
            // When visit returns false, leave is skipped.
            if (pVisitor.visit(this) == false)
                return;
            pVisitor.leave(this);
        }
    }
}
