/*
 * Wraps XML elements of a fixed-document structure as typed objects over an XMLNavigator held in
 * mNav. NAXFixedDocumentSequence accepts only DocumentReference children, and NAXCP_Visual accepts
 * Path, Glyphs and Canvas children. For each child kind, a class looks up by index and counts by
 * scanning siblings and matching element names. It creates a child through that child class's
 * static create, and deletes by raw child position. getChild returns a generic NAXBase tagged with
 * the kind found at a position; the NAXBase constructors turn such a result back into a typed
 * wrapper after a type check. accept walks the children in document order for a NAXVisitorBase,
 * calling visit before them and leave after them.
 */
using System;

namespace FenbeDor
{
    /// <summary>
    /// A sequence node whose only allowed children are DocumentReference elements; any other child
    /// name makes accept, or getChild at that position, throw ERR_OBJECT_PARSE_ERROR.
    /// </summary>
    class NAXFixedDocumentSequence : NAXBase
    {
        public NAXFixedDocumentSequence() { }

        /// <summary>
        /// Tags pNav as a sequence without checking the element name at that position.
        /// </summary>
        public NAXFixedDocumentSequence(RalleRio.XMLNavigator pNav)
            : base(pNav, DravoTiaObjects.NXType.xFixedDocumentSequence) { }

        /// <summary>
        /// Converts a generic NAXBase, such as a getChild result, back to this type by taking over
        /// its navigator and tag; a tag other than xFixedDocumentSequence throws
        /// ERR_OBJECT_TYPE_MISMATCH.
        /// </summary>
        public NAXFixedDocumentSequence(NAXBase pBase)
            : base(pBase.mNav, pBase.mType)
        {
            if (mType != DravoTiaObjects.NXType.xFixedDocumentSequence)
            {
                throw new System.Exception("ERR_OBJECT_TYPE_MISMATCH");
            }
        }

        // Child DocumentReference access
        public NAXDocumentReference getDocumentReference(uint pIndex)
        {
            // Works on a separate navigator built from mNav rather than moving mNav itself. pIndex
            // counts only DocumentReference children: with children [DocumentReference, X,
            // DocumentReference], pIndex 1 skips the first match (index becomes 1), ignores X and
            // returns the third child. With no children the result of toChild(0) is ignored, the
            // loop runs zero times and ERR_OBJECT_NOT_FOUND is thrown, as for any pIndex at or
            // past the count.
            RalleRio.XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            nav.toChild(0);
            uint index = 0;
            // The loop bound is the total child count taken from mNav, so each child is looked at
            // once and the scan ends even if toSibling fails at the last child.
            uint processChild = mNav.getNumberOfChilds();
            for (uint i = 0; i < processChild; ++i)
            {
                if (nav.getName().compare(DravoTiaObjects.NXName.DocumentReference))
                {
                    if (index == pIndex)
                    {
                        return new NAXDocumentReference(nav);
                    }
                    else
                    {
                        ++index;
                    }
                }
                nav.toSibling();
            }
            throw new System.Exception("ERR_OBJECT_NOT_FOUND");
        }

        /// <summary>
        /// Uses the same scan as getDocumentReference, so valid indexes for it run from 0 to this
        /// result minus 1; zero children give 0.
        /// </summary>
        public uint getNumDocumentReference()
        {
            RalleRio.XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            nav.toChild(0);
            uint index = 0;
            uint processChild = mNav.getNumberOfChilds();
            for (uint i = 0; i < processChild; ++i)
            {
                if (nav.getName().compare(DravoTiaObjects.NXName.DocumentReference))
                {
                    ++index;
                }
                nav.toSibling();
            }
            return index;
        }

        /// <summary>
        /// The new element is named DocumentReference, the name the scans above match on.
        /// </summary>
        public NAXDocumentReference createDocumentReference(uint pIndex)
        {
            return NAXDocumentReference.create(mNav, pIndex, "DocumentReference");
        }

        /// <summary>
        /// Unlike getDocumentReference, pIndex here is a position among all children, whatever
        /// their names; an out-of-range position returns false instead of throwing.
        /// </summary>
        public bool deleteDocumentReference(uint pIndex)
        {
            RalleRio.XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            if (nav.toChild(pIndex))
            {
                return nav.deleteCurrent(true);
            }
            return false;
        }

        /// <summary>
        /// Inserts an element named pName at position pIndex under pNav, then builds the wrapper on
        /// pNav as insertChild leaves it.
        /// </summary>
        public static NAXFixedDocumentSequence create(RalleRio.XMLNavigator pNav, uint pIndex, string pName)
        {
            pNav.insertChild(pName, pIndex, true);
            return new NAXFixedDocumentSequence(pNav);
        }

        public void intialize()
        {
        }

        /// <summary>
        /// Positional like deleteDocumentReference: pIndex counts every child. The result is a
        /// plain NAXBase tagged xDocumentReference. An out-of-range position throws
        /// ERR_OBJECT_NOT_FOUND, and a child with another name throws ERR_OBJECT_PARSE_ERROR.
        /// </summary>
        public NAXBase getChild(uint pIndex)
        {
            // Use navigator
            RalleRio.XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            if (!nav.toChild(pIndex))
            {
                throw new System.Exception("ERR_OBJECT_NOT_FOUND");
            }

            RalleRio.XMLString name = nav.getName();
            if (name.compare("DocumentReference"))
            {
                return new NAXBase(nav, DravoTiaObjects.NXType.xDocumentReference);
            }
            throw new System.Exception("ERR_OBJECT_PARSE_ERROR");
        }

        /// <summary>
        /// Counts all children, not only DocumentReference ones, so this is the bound for getChild
        /// and deleteDocumentReference rather than for getDocumentReference.
        /// </summary>
        public uint getNumChilds()
        {
            return mNav.getNumberOfChilds();
        }

        /// <summary>
        /// When visit returns false, both the children and leave are skipped. Otherwise each child
        /// is wrapped and accepted recursively, then leave is called; a child with an unexpected
        /// name throws before leave runs.
        /// </summary>
        public void accept(NAXVisitorBase pVisitor)
        {
            if (!pVisitor.visit(this)) { return; }

            uint processChild = mNav.getNumberOfChilds();

            RalleRio.XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            nav.toChild(0);  // Set max number of iteration
            // Acceptor pattern
            for (uint i = 0; i < processChild; ++i)
            {
                // current keeps this child's position while nav moves on, so nav is already at the
                // next sibling before the child is visited. With three children: i=0 visits c0 and
                // moves to c1, i=1 visits c1 and moves to c2, i=2 visits c2, toSibling fails, and
                // the loop breaks after c2 is handled.
                RalleRio.XMLNavigator current = new RalleRio.XMLNavigator(nav);
                bool needTerminate = !(nav.toSibling());
                RalleRio.XMLString name = current.getName();
                if (name.compare(DravoTiaObjects.NXName.DocumentReference))
                {
                    NAXDocumentReference documentReference = new NAXDocumentReference(current);
                    documentReference.accept(pVisitor);
                }
                else
                {
                    throw new System.Exception("ERR_OBJECT_PARSE_ERROR");
                }
                // Breaking here also ends the walk if fewer siblings are reachable than the count
                // taken before the loop.
                if (needTerminate) { break; }
            }
            pVisitor.leave(this);
        }
    }



    /// <summary>
    /// A visual node whose children may be Path, Glyphs or Canvas elements, each kind with its own
    /// get, count, create and delete members; any other child name makes accept throw
    /// ERR_OBJECT_PARSE_ERROR.
    /// </summary>
    class NAXCP_Visual : NAXBase
    {
        public NAXCP_Visual() { }

        public NAXCP_Visual(RalleRio.XMLNavigator pNav)
            : base(pNav, DravoTiaObjects.NXType.xCP_Visual) { }

        /// <summary>
        /// Same conversion as the sequence class, checked against xCP_Visual.
        /// </summary>
        public NAXCP_Visual(NAXBase pBase)
            : base(pBase.mNav, pBase.mType)
        {
            if (mType != DravoTiaObjects.NXType.xCP_Visual)
            {
                throw new System.Exception("ERR_OBJECT_TYPE_MISMATCH");
            }
        }

        // Child Path access
        public NAXBase getPath(uint pIndex)
        {
            // Same name-filtered scan as getDocumentReference. With children [Path, Canvas, Path],
            // pIndex 1 returns the third child and getNumPath returns 2. The result is a plain
            // NAXBase tagged xPath.
            RalleRio.XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            nav.toChild(0);
            uint index = 0;
            uint processChild = mNav.getNumberOfChilds();
            for (uint i = 0; i < processChild; ++i)
            {
                if (nav.getName().compare(DravoTiaObjects.NXName.Path))
                {
                    if (index == pIndex)
                    {
                        return new NAXBase(nav, DravoTiaObjects.NXType.xPath);
                    }
                    else
                    {
                        ++index;
                    }
                }
                nav.toSibling();
            }
            throw new System.Exception("ERR_OBJECT_NOT_FOUND");
        }

        public uint getNumPath()
        {
            RalleRio.XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            nav.toChild(0);
            uint index = 0;
            uint processChild = mNav.getNumberOfChilds();
            for (uint i = 0; i < processChild; ++i)
            {
                if (nav.getName().compare(DravoTiaObjects.NXName.Path))
                {
                    ++index;
                }
                nav.toSibling();
            }
            return index;
        }

        public NAXBase createPath(uint pIndex)
        {
            // The element name passed here, Path, is the one getPath and accept match on.
            return NAXPath.create(mNav, pIndex, "Path");
        }

        /// <summary>
        /// pIndex is a position among all children, as in getChild, not the Path-only index used by
        /// getPath.
        /// </summary>
        public bool deletePath(uint pIndex)
        {
            RalleRio.XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            if (nav.toChild(pIndex))
            {
                return nav.deleteCurrent(true);
            }
            return false;
        }

        // Child Glyphs access
        public NAXBase getGlyphs(uint pIndex)
        {
            // Glyphs counterpart of getPath: only Glyphs children are counted toward pIndex, and
            // the result is tagged xGlyphs.
            RalleRio.XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            nav.toChild(0);
            uint index = 0;
            uint processChild = mNav.getNumberOfChilds();
            for (uint i = 0; i < processChild; ++i)
            {
                if (nav.getName().compare(DravoTiaObjects.NXName.Glyphs))
                {
                    if (index == pIndex)
                    {
                        return new NAXBase(nav, DravoTiaObjects.NXType.xGlyphs);
                    }
                    else
                    {
                        ++index;
                    }
                }
                nav.toSibling();
            }
            throw new System.Exception("ERR_OBJECT_NOT_FOUND");
        }

        public uint getNumGlyphs()
        {
            RalleRio.XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            nav.toChild(0);
            uint index = 0;
            uint processChild = mNav.getNumberOfChilds();
            for (uint i = 0; i < processChild; ++i)
            {
                if (nav.getName().compare(DravoTiaObjects.NXName.Glyphs))
                {
                    ++index;
                }
                nav.toSibling();
            }
            return index;
        }

        public NAXBase createGlyphs(uint pIndex)
        {
            return NAXGlyphs.create(mNav, pIndex, "Glyphs");
        }

        /// <summary>
        /// Positional over all children, like deletePath.
        /// </summary>
        public bool deleteGlyphs(uint pIndex)
        {
            RalleRio.XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            if (nav.toChild(pIndex))
            {
                return nav.deleteCurrent(true);
            }
            return false;
        }

        // Child Canvas access
        public NAXBase getCanvas(uint pIndex)
        {
            // Canvas counterpart of getPath: only Canvas children are counted toward pIndex, and
            // the result is tagged xCanvas.
            RalleRio.XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            nav.toChild(0);
            uint index = 0;
            uint processChild = mNav.getNumberOfChilds();
            for (uint i = 0; i < processChild; ++i)
            {
                if (nav.getName().compare(DravoTiaObjects.NXName.Canvas))
                {
                    if (index == pIndex)
                    {
                        return new NAXBase(nav, DravoTiaObjects.NXType.xCanvas);
                    }
                    else
                    {
                        ++index;
                    }
                }
                nav.toSibling();
            }
            throw new System.Exception("ERR_OBJECT_NOT_FOUND");
        }

        public uint getNumCanvas()
        {
            RalleRio.XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            nav.toChild(0);
            uint index = 0;
            uint processChild = mNav.getNumberOfChilds();
            for (uint i = 0; i < processChild; ++i)
            {
                if (nav.getName().compare(DravoTiaObjects.NXName.Canvas))
                {
                    ++index;
                }
                nav.toSibling();
            }
            return index;
        }

        public NAXBase createCanvas(uint pIndex)
        {
            return NAXCanvas.create(mNav, pIndex, "Canvas");
        }

        public bool deleteCanvas(uint pIndex)
        {
            RalleRio.XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            if (nav.toChild(pIndex))
            {
                return nav.deleteCurrent(true);
            }
            return false;
        }

        /// <summary>
        /// Same insertion as the sequence's create, wrapping pNav as a visual node.
        /// </summary>
        public static NAXCP_Visual create(RalleRio.XMLNavigator pNav, uint pIndex, string pName)
        {
            pNav.insertChild(pName, pIndex, true);
            return new NAXCP_Visual(pNav);
        }

        public void intialize()
        {
        }

        /// <summary>
        /// Maps the child at position pIndex to the tag matching its name, Path, Glyphs or Canvas.
        /// Other names throw ERR_OBJECT_PARSE_ERROR, and a missing position throws
        /// ERR_OBJECT_NOT_FOUND.
        /// </summary>
        public NAXBase getChild(uint pIndex)
        {
            // Use navigator
            RalleRio.XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            if (!nav.toChild(pIndex))
            {
                throw new System.Exception("ERR_OBJECT_NOT_FOUND");
            }

            RalleRio.XMLString name = nav.getName();
            if (name.compare("Path"))
            {
                return new NAXBase(nav, DravoTiaObjects.NXType.xPath);
            }
            if (name.compare("Glyphs"))
            {
                return new NAXBase(nav, DravoTiaObjects.NXType.xGlyphs);
            }
            if (name.compare("Canvas"))
            {
                return new NAXBase(nav, DravoTiaObjects.NXType.xCanvas);
            }
            throw new System.Exception("ERR_OBJECT_PARSE_ERROR");
        }

        /// <summary>
        /// Counts every child, so it equals getNumPath + getNumGlyphs + getNumCanvas only when no
        /// other names are present.
        /// </summary>
        public uint getNumChilds()
        {
            return mNav.getNumberOfChilds();
        }


        /// <summary>
        /// Same walk as the sequence's accept, but dispatching on name to NAXPath, NAXGlyphs or
        /// NAXCanvas so each child runs its own accept. Children are visited in document order,
        /// with kinds interleaved as they appear.
        /// </summary>
        public void accept(NAXVisitorBase pVisitor)
        {
            if (!pVisitor.visit(this)) { return; }

            uint processChild = mNav.getNumberOfChilds();

            RalleRio.XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            nav.toChild(0);  // Set max number of iteration
            // Acceptor pattern
            for (uint i = 0; i < processChild; ++i)
            {
                RalleRio.XMLNavigator current = new RalleRio.XMLNavigator(nav);
                bool needTerminate = !(nav.toSibling());
                RalleRio.XMLString name = current.getName();
                if (name.compare(DravoTiaObjects.NXName.Path))
                {
                    NAXPath path = new NAXPath(current);
                    path.accept(pVisitor);
                }
                else if (name.compare(DravoTiaObjects.NXName.Glyphs))
                {
                    NAXGlyphs glyphs = new NAXGlyphs(current);
                    glyphs.accept(pVisitor);
                }
                else if (name.compare(DravoTiaObjects.NXName.Canvas))
                {
                    NAXCanvas canvas = new NAXCanvas(current);
                    canvas.accept(pVisitor);
                }
                else
                {
                    throw new System.Exception("ERR_OBJECT_PARSE_ERROR");
                }
                if (needTerminate) { break; }
            }
            pVisitor.leave(this);
        }
    }
}
