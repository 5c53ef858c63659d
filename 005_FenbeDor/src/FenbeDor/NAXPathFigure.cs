/*
 * Wraps one path-figure element of an XML tree, reached through the navigator mNav held by
 * NAXBase, and exposes its four kinds of segment children and its IsClosed, IsFilled and
 * StartPoint attributes. Segment readers and counters walk the children in document order with a
 * second navigator and pick those whose name matches a numeric code. Creators hand insertion to
 * each segment type's static create, while deleters and getChild index all children regardless of
 * kind. The boolean getters fall back to fixed defaults when their attribute is absent, but
 * StartPoint must be present. accept drives a visitor over the figure first and then over each
 * child in order.
 */
using System;
using RalleRio;
using DravoTiaObjects;

namespace FenbeDor
{
    /// <summary>
    /// NAXBase supplies mNav and mType, the state that every member here reads or changes.
    /// </summary>
    class NAXPathFigure : NAXBase
    {

        public NAXPathFigure()
            : base()
        {
        }

        /// <summary>
        /// Binds the wrapper to the element pNav points at and tags it with NXType.xPathFigure.
        /// </summary>
        public NAXPathFigure(XMLNavigator pNav)
            : base(pNav, NXType.xPathFigure)
        {
        }

        /// <summary>
        /// Turns a generic NAXBase, such as the one getChild returns, into this typed wrapper. The
        /// check runs after the base constructor has taken the navigator and type, so a wrong kind
        /// fails with ERR_OBJECT_TYPE_MISMATCH.
        /// </summary>
        public NAXPathFigure(NAXBase pBase)
            : base(pBase.mNav, pBase.mType)
        {
            if (mType != NXType.xPathFigure)
            {
                throw new Exception("ERR_OBJECT_TYPE_MISMATCH");
            }
        }


        /// <summary>
        /// pIndex counts only children that match name code 48u, not all children. With children A,
        /// B, B where only B matches, pIndex 1 passes A, counts the first B as 0 and returns the
        /// second B. Throws ERR_OBJECT_NOT_FOUND when there are fewer matches than pIndex + 1.
        /// </summary>
        public NAXPolyLineSegment getPolyLineSegment(uint pIndex)
        {
            XMLNavigator navigator = new XMLNavigator(mNav);
            // The result of toChild is not checked. With no children the loop runs zero times, so
            // this method throws and the counters return 0.
            navigator.toChild((uint)0);
            uint iEl = (uint)0;
            // The loop bound comes from mNav's child count, while the navigator advances one
            // sibling on each pass.
            uint iNumChilds = mNav.getNumberOfChilds();
            uint i;
            for (i = (uint) 0; i < iNumChilds; ++i)
            {
                if (navigator.getName().compare(48u))
                {
                    if (iEl == pIndex)
                        return new NAXPolyLineSegment(navigator);
                    iEl++;
                }
                navigator.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }


        /// <summary>
        /// Counts the same children that getPolyLineSegment indexes, so valid indexes there run
        /// from 0 to this result minus 1.
        /// </summary>
        public uint getNumPolyLineSegment()
        {
            XMLNavigator navigator = new XMLNavigator(mNav);
            navigator.toChild((uint)0);
            uint iEl = (uint)0;
            uint iNumChilds = mNav.getNumberOfChilds();
            uint i;
            for (i = (uint) 0; i < iNumChilds; ++i)
            {
                if (navigator.getName().compare(48u))
                    iEl++;
                navigator.toSibling();
            }
            return iEl;
        }


        /// <summary>
        /// Delegates the insertion to NAXPolyLineSegment.create, passing the figure's navigator,
        /// the position and the element name.
        /// </summary>
        public NAXPolyLineSegment createPolyLineSegment(uint pIndex)
        {
            return NAXPolyLineSegment.create(mNav, pIndex, "PolyLineSegment");
        }


        /// <summary>
        /// pIndex is a position among all children of any kind, unlike getPolyLineSegment. Returns
        /// false when no child sits at that position and otherwise returns deleteCurrent's result.
        /// </summary>
        public bool deletePolyLineSegment(uint pIndex)
        {
            XMLNavigator navigator = new XMLNavigator(mNav);
            if (!navigator.toChild(pIndex))
            {
                return false;
            }
            return navigator.deleteCurrent(true);
        }

        /// <summary>
        /// Same per-kind indexing as getPolyLineSegment, matching name code 47u.
        /// </summary>
        public NAXPolyBezierSegment getPolyBezierSegment(uint pIndex)
        {
            XMLNavigator navigator = new XMLNavigator(mNav);
            navigator.toChild((uint)0);
            uint iEl = (uint)0;
            uint iNumChilds = mNav.getNumberOfChilds();
            uint i;
            for (i = (uint) 0; i < iNumChilds; ++i)
            {
                if (navigator.getName().compare(47u))
                {
                    if (iEl == pIndex)
                        return new NAXPolyBezierSegment(navigator);
                    iEl++;
                }
                navigator.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }


        /// <summary>
        /// Counts children matching name code 47u, which bounds the index of getPolyBezierSegment.
        /// </summary>
        public uint getNumPolyBezierSegment()
        {
            XMLNavigator navigator = new XMLNavigator(mNav);
            navigator.toChild((uint)0);
            uint iEl = (uint)0;
            uint iNumChilds = mNav.getNumberOfChilds();
            uint i;
            for (i = (uint) 0; i < iNumChilds; ++i)
            {
                if (navigator.getName().compare(47u))
                    iEl++;
                navigator.toSibling();
            }
            return iEl;
        }


        public NAXPolyBezierSegment createPolyBezierSegment(uint pIndex)
        {
            return NAXPolyBezierSegment.create(mNav, pIndex, "PolyBezierSegment");
        }


        /// <summary>
        /// As in deletePolyLineSegment, pIndex counts every child, whatever its kind.
        /// </summary>
        public bool deletePolyBezierSegment(uint pIndex)
        {
            XMLNavigator navigator = new XMLNavigator(mNav);
            if (!navigator.toChild(pIndex))
            {
                return false;
            }
            return navigator.deleteCurrent(true);
        }

        /// <summary>
        /// Same per-kind indexing as getPolyLineSegment, matching name code 1u.
        /// </summary>
        public NAXArcSegment getArcSegment(uint pIndex)
        {
            XMLNavigator navigator = new XMLNavigator(mNav);
            navigator.toChild((uint)0);
            uint iEl = (uint)0;
            uint iNumChilds = mNav.getNumberOfChilds();
            uint i;
            for (i = (uint) 0; i < iNumChilds; ++i)
            {
                if (navigator.getName().compare(1u))
                {
                    if (iEl == pIndex)
                        return new NAXArcSegment(navigator);
                    iEl++;
                }
                navigator.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }


        /// <summary>
        /// Counts children matching name code 1u, which bounds the index of getArcSegment.
        /// </summary>
        public uint getNumArcSegment()
        {
            XMLNavigator navigator = new XMLNavigator(mNav);
            navigator.toChild((uint)0);
            uint iEl = (uint)0;
            uint iNumChilds = mNav.getNumberOfChilds();
            uint i;
            for (i = (uint) 0; i < iNumChilds; ++i)
            {
                if (navigator.getName().compare(1u))
                    iEl++;
                navigator.toSibling();
            }
            return iEl;
        }


        public NAXArcSegment createArcSegment(uint pIndex)
        {
            return NAXArcSegment.create(mNav, pIndex, "ArcSegment");
        }


        public bool deleteArcSegment(uint pIndex)
        {
            XMLNavigator navigator = new XMLNavigator(mNav);
            if (!navigator.toChild(pIndex))
            {
                return false;
            }
            return navigator.deleteCurrent(true);
        }

        /// <summary>
        /// Same per-kind indexing as getPolyLineSegment, matching name code 49u.
        /// </summary>
        public NAXPolyQuadraticBezierSegment getPolyQuadraticBezierSegment(uint pIndex)
        {
            XMLNavigator navigator = new XMLNavigator(mNav);
            navigator.toChild((uint)0);
            uint iEl = (uint)0;
            uint iNumChilds = mNav.getNumberOfChilds();
            uint i;
            for (i = (uint) 0; i < iNumChilds; ++i)
            {
                if (navigator.getName().compare(49u))
                {
                    if (iEl == pIndex)
                        return new NAXPolyQuadraticBezierSegment(navigator);
                    iEl++;
                }
                navigator.toSibling();
            }
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }


        /// <summary>
        /// Counts children matching name code 49u, which bounds the index of
        /// getPolyQuadraticBezierSegment.
        /// </summary>
        public uint getNumPolyQuadraticBezierSegment()
        {
            XMLNavigator navigator = new XMLNavigator(mNav);
            navigator.toChild((uint)0);
            uint iEl = (uint)0;
            uint iNumChilds = mNav.getNumberOfChilds();
            uint i;
            for (i = (uint) 0; i < iNumChilds; ++i)
            {
                if (navigator.getName().compare(49u))
                    iEl++;
                navigator.toSibling();
            }
            return iEl;
        }


        public NAXPolyQuadraticBezierSegment createPolyQuadraticBezierSegment(uint pIndex)
        {
            return NAXPolyQuadraticBezierSegment.create(mNav, pIndex, "PolyQuadraticBezierSegment");
        }


        public bool deletePolyQuadraticBezierSegment(uint pIndex)
        {
            XMLNavigator navigator = new XMLNavigator(mNav);
            if (!navigator.toChild(pIndex))
            {
                return false;
            }
            return navigator.deleteCurrent(true);
        }




        /// <summary>
        /// An absent IsClosed reads as false, the same value getDefaultIsClosed reports. A present
        /// value is parsed by asBool.
        /// </summary>
        public bool getIsClosed()
        {
            if (mNav.hasAttributeValue("IsClosed"))
            {
                XMLNavigator Nav = new XMLNavigator(mNav);
                return Nav.getAttributeValue("IsClosed").asBool();
            }
            else
            {
                return false;
            }
        }

        public bool hasIsClosed()
        {
            return mNav.hasAttributeValue("IsClosed");
        }


        public bool removeIsClosed()
        {
            return mNav.removeAttribute("IsClosed");
        }


        /// <summary>
        /// Stores the literal text true or false. The attribute is added when missing and
        /// overwritten otherwise, so the call works on both new and existing figures.
        /// </summary>
        public void setIsClosed(bool pObject)
        {
            string value = "false";
            if (pObject)
                value = "true";
            if (!mNav.hasAttributeValue("IsClosed"))
                mNav.addAttribute("IsClosed", value, true);
            else
                mNav.setAttributeValueString("IsClosed", value, true);
        }


        /// <summary>
        /// Must stay in step with the fallback in getIsClosed.
        /// </summary>
        public bool getDefaultIsClosed()
        {
            return false;
        }



        /// <summary>
        /// Unlike the boolean getters, this has no fallback. A missing StartPoint throws
        /// ERR_OBJECT_ATTRIBUTE_NOT_FOUND, and a present one is returned in decoded form.
        /// </summary>
        public string getStartPoint()
        {
            if (!mNav.hasAttributeValue("StartPoint"))
            {
                throw new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            }
            XMLNavigator Nav = new XMLNavigator(mNav);
            return Nav.getAttributeValue("StartPoint").getDecoded();
        }


        public bool hasStartPoint()
        {
            return mNav.hasAttributeValue("StartPoint");
        }


        public bool removeStartPoint()
        {
            return mNav.removeAttribute("StartPoint");
        }


        /// <summary>
        /// Writes pObject as given, without checking the point text, and uses the same
        /// add-or-overwrite choice as setIsClosed.
        /// </summary>
        public void setStartPoint(string pObject)
        {
            if (!mNav.hasAttributeValue("StartPoint"))
                mNav.addAttribute("StartPoint", pObject, true);
            else
                mNav.setAttributeValueString("StartPoint", pObject, true);
        }




        /// <summary>
        /// An absent IsFilled reads as true, the opposite of the IsClosed fallback.
        /// </summary>
        public bool getIsFilled()
        {
            if (mNav.hasAttributeValue("IsFilled"))
            {
                XMLNavigator Nav = new XMLNavigator(mNav);
                return Nav.getAttributeValue("IsFilled").asBool();
            }
            else
            {
                return true;
            }
        }

        public bool hasIsFilled()
        {
            return mNav.hasAttributeValue("IsFilled");
        }


        public bool removeIsFilled()
        {
            return mNav.removeAttribute("IsFilled");
        }


        public void setIsFilled(bool pObject)
        {
            string value = "false";
            if (pObject)
                value = "true";
            if (!mNav.hasAttributeValue("IsFilled"))
                mNav.addAttribute("IsFilled", value, true);
            else
                mNav.setAttributeValueString("IsFilled", value, true);
        }


        /// <summary>
        /// Must stay in step with the fallback in getIsFilled.
        /// </summary>
        public bool getDefaultIsFilled()
        {
            return true;
        }



        /// <summary>
        /// Inserts a child named pName at pIndex under pNav, gives it the required StartPoint
        /// attribute and wraps pNav as a path figure.
        /// </summary>
        public static NAXPathFigure create(XMLNavigator pNav, UInt32 pIndex, string pName)
        {
            pNav.insertChild(pName, pIndex, true);

            // Required attribute
            // No default available
            pNav.addAttribute("StartPoint", "", true);

            return new NAXPathFigure(pNav);
        }


        // Necessary initialization functions
        public void intialize(string pStartPoint)
        {

            // Required attribute
            // No default available
            setStartPoint(pStartPoint);

        }

        // More AXPS derived classes
        // xPolyLineSegment
        // xPolyBezierSegment
        // xArcSegment
        // xPolyQuadraticBezierSegment

        public NAXBase getChild(uint pIndex)
        {
            // pIndex counts all children, as getNumChilds does, not just one kind of segment.
            XMLNavigator navigator = new XMLNavigator(mNav);
            if (!navigator.toChild(pIndex))
            {
                throw new Exception("ERR_OBJECT_NOT_FOUND");
            }

            // The child name picks the NXType tag of the returned plain NAXBase. Names are
            // compared as strings here, while the other readers compare name codes.
            XMLString sName = navigator.getName();
            if (sName.compare("PolyLineSegment"))
            {
                return new NAXBase(navigator, NXType.xPolyLineSegment);
            }
            else if (sName.compare("PolyBezierSegment"))
            {
                return new NAXBase(navigator, NXType.xPolyBezierSegment);
            }
            else if (sName.compare("ArcSegment"))
            {
                return new NAXBase(navigator, NXType.xArcSegment);
            }
            else if (sName.compare("PolyQuadraticBezierSegment"))
            {
                return new NAXBase(navigator, NXType.xPolyQuadraticBezierSegment);
            }
            else
            {
                // Any other child name makes the whole call fail instead of being skipped.
                throw new Exception("ERR_OBJECT_PARSE_ERROR");
            }
        }

        /// <summary>
        /// Counts every child of any kind, so it bounds getChild's index but not the indexes of the
        /// per-kind getters.
        /// </summary>
        public UInt32 getNumChilds()
        {
            return (UInt32)(mNav.getNumberOfChilds());
        }

        public void accept(NAXVisitorBase pVisitor)
        {
            // A false return from visit skips both the children and the leave call for this
            // figure.
            if (!pVisitor.visit(this))
                return;

            uint iNumChilds = mNav.getNumberOfChilds();
            XMLNavigator navigator = new XMLNavigator(mNav);
            navigator.toChild((uint)0);
            uint i;
            for (i = (uint) 0; i < iNumChilds; ++i)
            {
                // child is taken from navigator before the sibling step, so the wrapper built
                // below refers to the current element.
                XMLNavigator child = new XMLNavigator(navigator);
                // last is true when there is no further sibling. The break below then ends the
                // walk even if the child count allows more passes.
                bool last = !navigator.toSibling();

                XMLString sName = child.getName();
                if (sName.compare(48u))
                {
                    NAXPolyLineSegment xPLSegment = new NAXPolyLineSegment(child);
                    xPLSegment.accept(pVisitor);
                }
                else if (sName.compare(47u))
                {
                    NAXPolyBezierSegment xPBSegment = new NAXPolyBezierSegment(child);
                    xPBSegment.accept(pVisitor);
                }
                else if (sName.compare(1u))
                {
                    NAXArcSegment xAcSegment = new NAXArcSegment(child);
                    xAcSegment.accept(pVisitor);
                }
                else if (sName.compare(49u))
                {
                    NAXPolyQuadraticBezierSegment xPQBSegment = new NAXPolyQuadraticBezierSegment(child);
                    xPQBSegment.accept(pVisitor);
                }
                else
                {
                    // An unknown child stops the traversal with an exception, so leave is not
                    // called for this figure.
                    throw new Exception("ERR_OBJECT_PARSE_ERROR");
                }

                if (last)
                    break;
            }

            // Runs only after every child has been visited without an exception.
            pVisitor.leave(this);
        }
    }
}
