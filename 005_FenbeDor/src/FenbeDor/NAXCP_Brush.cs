/*
 * Wraps an XML element whose children are brushes of five kinds, ImageBrush, LinearGradientBrush,
 * RadialGradientBrush, SolidColorBrush and VisualBrush, and gives typed access to them through the
 * navigator mNav held by NAXBase. For each kind there is a getter by position among the children
 * of that name, a counter, a creator that hands off to that kind's own create, and a delete.
 * getChild and getNumChilds give untyped access by raw child position, and accept walks the
 * children in document order for a visitor. The element has no attributes of its own.
 */
using System;
using NCommon;
using RalleRio;
using DravoTiaObjects;

namespace FenbeDor
{
    class NAXCP_Brush : NAXBase
    {
        public NAXCP_Brush()
             : base()
        {
        }
        public NAXCP_Brush(XMLNavigator pNav)
             : base(pNav, NXType.xCP_Brush)
        {
        }
        /// <summary>
        /// Accepts only a generic node tagged xCP_Brush; a node with any other tag throws
        /// ERR_OBJECT_TYPE_MISMATCH.
        /// </summary>
        public NAXCP_Brush(NAXBase pBase)
             : base(pBase.mNav, pBase.mType)
        {
            if (mType != NXType.xCP_Brush)
                throw new Exception("ERR_OBJECT_TYPE_MISMATCH");
        }
        /// <summary>
        /// pIndex counts only the children named ImageBrush and skips the other kinds. With the
        /// children SolidColorBrush, ImageBrush, ImageBrush, index 0 gives the second child and
        /// index 1 the third. Index 2 runs past all children and throws ERR_OBJECT_NOT_FOUND, as
        /// does any index on an element with no children.
        /// </summary>
        public NAXImageBrush getImageBrush(uint pIndex)
        {
            var lNav = new XMLNavigator(mNav);
            // The loop runs once per child, taking the count from mNav and stepping with
            // toSibling. With no children the loop body never runs, so the result of toChild(0) is
            // never used.
            lNav.toChild(0);
            uint lCounter = 0;
            var lNumChildren = mNav.getNumberOfChilds();
            for (uint i = 0; i < lNumChildren; ++i)
            {
                if (lNav.getName().compare("ImageBrush"))
                {
                    if (lCounter == pIndex)
                        return new NAXImageBrush(lNav);
                    ++lCounter;
                }
                lNav.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }
        /// <summary>
        /// Counts the ImageBrush children with the same walk as getImageBrush; for the example
        /// children above it returns 2, and the valid indexes for getImageBrush run from 0 to this
        /// count minus one.
        /// </summary>
        public uint getNumImageBrush()
        {
            var lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            uint lCounter = 0;
            var lNumChildren = mNav.getNumberOfChilds();
            for (uint i = 0; i < lNumChildren; ++i)
            {
                if (lNav.getName().compare("ImageBrush"))
                {
                    ++lCounter;
                }
                lNav.toSibling();
            }
            return lCounter;
        }
        /// <summary>
        /// pIndex goes unchanged to NAXImageBrush.create, as the position for insertChild, together
        /// with the element name ImageBrush.
        /// </summary>
        public NAXImageBrush createImageBrush(uint pIndex)
        {
            return NAXImageBrush.create(mNav, pIndex, "ImageBrush");
        }
        /// <summary>
        /// When toChild returns false there is no child at pIndex, so nothing is deleted and false
        /// is returned; otherwise the result of deleteCurrent is returned.
        /// </summary>
        public bool deleteImageBrush(uint pIndex)
        {
            var lNav = new XMLNavigator(mNav);
            if (!lNav.toChild(pIndex))
                return false;
            return lNav.deleteCurrent(true);
        }
        /// <summary>
        /// This is the same lookup as getImageBrush, matching LinearGradientBrush instead; the
        /// Radial, SolidColor and Visual getters below repeat it with their own names.
        /// </summary>
        public NAXLinearGradientBrush getLinearGradientBrush(uint pIndex)
        {
            var lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            uint lCounter = 0;
            var lNumChildren = mNav.getNumberOfChilds();
            for (uint i = 0; i < lNumChildren; ++i)
            {
                if (lNav.getName().compare("LinearGradientBrush"))
                {
                    if (lCounter == pIndex)
                        return new NAXLinearGradientBrush(lNav);
                    ++lCounter;
                }
                lNav.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }
        public uint getNumLinearGradientBrush()
        {
            var lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            uint lCounter = 0;
            var lNumChildren = mNav.getNumberOfChilds();
            for (uint i = 0; i < lNumChildren; ++i)
            {
                if (lNav.getName().compare("LinearGradientBrush"))
                {
                    ++lCounter;
                }
                lNav.toSibling();
            }
            return lCounter;
        }
        /// <summary>
        /// As with createImageBrush, the index goes unchanged to the kind's create, here with the
        /// name LinearGradientBrush.
        /// </summary>
        public NAXLinearGradientBrush createLinearGradientBrush(uint pIndex)
        {
            return NAXLinearGradientBrush.create(mNav, pIndex, "LinearGradientBrush");
        }
        public bool deleteLinearGradientBrush(uint pIndex)
        {
            var lNav = new XMLNavigator(mNav);
            if (!lNav.toChild(pIndex))
                return false;
            return lNav.deleteCurrent(true);
        }
        public NAXRadialGradientBrush getRadialGradientBrush(uint pIndex)
        {
            var lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            uint lCounter = 0;
            var lNumChildren = mNav.getNumberOfChilds();
            for (uint i = 0; i < lNumChildren; ++i)
            {
                if (lNav.getName().compare("RadialGradientBrush"))
                {
                    if (lCounter == pIndex)
                        return new NAXRadialGradientBrush(lNav);
                    ++lCounter;
                }
                lNav.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }
        public uint getNumRadialGradientBrush()
        {
            var lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            uint lCounter = 0;
            var lNumChildren = mNav.getNumberOfChilds();
            for (uint i = 0; i < lNumChildren; ++i)
            {
                if (lNav.getName().compare("RadialGradientBrush"))
                {
                    ++lCounter;
                }
                lNav.toSibling();
            }
            return lCounter;
        }
        public NAXRadialGradientBrush createRadialGradientBrush(uint pIndex)
        {
            return NAXRadialGradientBrush.create(mNav, pIndex, "RadialGradientBrush");
        }
        public bool deleteRadialGradientBrush(uint pIndex)
        {
            var lNav = new XMLNavigator(mNav);
            if (!lNav.toChild(pIndex))
                return false;
            return lNav.deleteCurrent(true);
        }
        public NAXSolidColorBrush getSolidColorBrush(uint pIndex)
        {
            var lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            uint lCounter = 0;
            var lNumChildren = mNav.getNumberOfChilds();
            for (uint i = 0; i < lNumChildren; ++i)
            {
                if (lNav.getName().compare("SolidColorBrush"))
                {
                    if (lCounter == pIndex)
                        return new NAXSolidColorBrush(lNav);
                    ++lCounter;
                }
                lNav.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }
        public uint getNumSolidColorBrush()
        {
            var lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            uint lCounter = 0;
            var lNumChildren = mNav.getNumberOfChilds();
            for (uint i = 0; i < lNumChildren; ++i)
            {
                if (lNav.getName().compare("SolidColorBrush"))
                {
                    ++lCounter;
                }
                lNav.toSibling();
            }
            return lCounter;
        }
        public NAXSolidColorBrush createSolidColorBrush(uint pIndex)
        {
            return NAXSolidColorBrush.create(mNav, pIndex, "SolidColorBrush");
        }
        public bool deleteSolidColorBrush(uint pIndex)
        {
            var lNav = new XMLNavigator(mNav);
            if (!lNav.toChild(pIndex))
                return false;
            return lNav.deleteCurrent(true);
        }
        public NAXVisualBrush getVisualBrush(uint pIndex)
        {
            var lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            uint lCounter = 0;
            var lNumChildren = mNav.getNumberOfChilds();
            for (uint i = 0; i < lNumChildren; ++i)
            {
                if (lNav.getName().compare("VisualBrush"))
                {
                    if (lCounter == pIndex)
                        return new NAXVisualBrush(lNav);
                    ++lCounter;
                }
                lNav.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }
        public uint getNumVisualBrush()
        {
            var lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            uint lCounter = 0;
            var lNumChildren = mNav.getNumberOfChilds();
            for (uint i = 0; i < lNumChildren; ++i)
            {
                if (lNav.getName().compare("VisualBrush"))
                {
                    ++lCounter;
                }
                lNav.toSibling();
            }
            return lCounter;
        }
        public NAXVisualBrush createVisualBrush(uint pIndex)
        {
            return NAXVisualBrush.create(mNav, pIndex, "VisualBrush");
        }
        public bool deleteVisualBrush(uint pIndex)
        {
            var lNav = new XMLNavigator(mNav);
            if (!lNav.toChild(pIndex))
                return false;
            return lNav.deleteCurrent(true);
        }
        /// <summary>
        /// Inserts an element named pName at pIndex and wraps it. There are no attributes to add,
        /// so intialize has nothing to do.
        /// </summary>
        public static NAXCP_Brush create(XMLNavigator pNav, uint pIndex, string pName)
        {
            pNav.insertChild(pName, pIndex, true);
            return new NAXCP_Brush(pNav);
        }
        public void intialize()
        {
            // no attribute to be intialized
        }
        /// <summary>
        /// Unlike in the typed getters, pIndex here is the raw position among all children. The
        /// result is a plain NAXBase tagged with the kind's NXType, which the typed constructors
        /// taking NAXBase check before rewrapping. A child of any other name throws
        /// ERR_OBJECT_PARSE_ERROR.
        /// </summary>
        public NAXBase getChild(uint pIndex)
        {
            var lNav = new XMLNavigator(mNav);
            if (!lNav.toChild(pIndex))
                throw new Exception("ERR_OBJECT_NOT_FOUND");
            var lName = lNav.getName();
            if (lName.compare("ImageBrush"))
                return new NAXBase(lNav, NXType.xImageBrush);
            if (lName.compare("LinearGradientBrush"))
                return new NAXBase(lNav, NXType.xLinearGradientBrush);
            if (lName.compare("RadialGradientBrush"))
                return new NAXBase(lNav, NXType.xRadialGradientBrush);
            if (lName.compare("SolidColorBrush"))
                return new NAXBase(lNav, NXType.xSolidColorBrush);
            if (lName.compare("VisualBrush"))
                return new NAXBase(lNav, NXType.xVisualBrush);
            throw new Exception("ERR_OBJECT_PARSE_ERROR");
        }
        /// <summary>
        /// Counts every child, whatever its name, which matches the index range of getChild.
        /// </summary>
        public uint getNumChilds()
        {
            return mNav.getNumberOfChilds();
        }
        public void accept(NAXVisitorBase pVisitor)
        {
            // A false visit skips both the children and leave.
            if (!pVisitor.visit(this))
                return;
            var lNumChilds = mNav.getNumberOfChilds();
            var lNav = new XMLNavigator(mNav);
            lNav.toChild(0);
            for (uint i = 0; i < lNumChilds; ++i)
            {
                // The child's navigator is taken before lNav moves on. lLastChild records whether
                // toSibling failed, that is, whether this is the final child.
                var lNavChild = new XMLNavigator(lNav);
                var lLastChild = !lNav.toSibling();
                var lChildName = lNavChild.getName();
                // Each known name is rewrapped in its typed class, whose accept is then called, so
                // the children are visited in document order.
                if (lChildName.compare("ImageBrush"))
                {
                    var lProbeObj = new NAXImageBrush(lNavChild);
                    lProbeObj.accept(pVisitor);
                }
                else if (lChildName.compare("LinearGradientBrush"))
                {
                    var lProbeObj = new NAXLinearGradientBrush(lNavChild);
                    lProbeObj.accept(pVisitor);
                }
                else if (lChildName.compare("RadialGradientBrush"))
                {
                    var lProbeObj = new NAXRadialGradientBrush(lNavChild);
                    lProbeObj.accept(pVisitor);
                }
                else if (lChildName.compare("SolidColorBrush"))
                {
                    var lProbeObj = new NAXSolidColorBrush(lNavChild);
                    lProbeObj.accept(pVisitor);
                }
                else if (lChildName.compare("VisualBrush"))
                {
                    var lProbeObj = new NAXVisualBrush(lNavChild);
                    lProbeObj.accept(pVisitor);
                }
                else
                {
                    // A child with an unknown name stops the walk with ERR_OBJECT_PARSE_ERROR. In
                    // that case leave is never called for this element, and the children visited
                    // before it stay visited.
                    throw new Exception("ERR_OBJECT_PARSE_ERROR");
                }
                // Stops right after the final child, so the walk never goes beyond it.
                if (lLastChild)
                    break; // end of children reached.
            }
            // Reached only after every child was visited without error.
            pVisitor.leave(this);
        }
    }
}
