/** Class for the XPS schema type PathGeometry.                          **/
/** 																	  **/
/** <summary><pre>                                                       **/
/** Represents an object that defines an arbitrary subset of 2-D space.  **/
/** Properties:                                                          **/
/** Figures (String & optional)                                          **/
/** FillRule (String? Data type: <see cref="NAXFillRule" /> & optional, default = EvenOdd)   **/
/** Transform (String & optional)                                        **/
/** Elements: PathGeometry.Transform, PathFigure.                        **/
/** </pre></summary>                                                     **/
/** 																	  **/
namespace FenbeDor {
    /// <summary>
    /// Wraps one PathGeometry element, reached through an XML navigator, and exposes its two kinds
    /// of children and its three attributes through typed getters, counters, creators and deleters.
    /// The child lookups walk the siblings under mNav and count only the children that pass a fixed
    /// compare code, so their index counts matching children only. Deletes and getChild use the raw
    /// child position instead. Setters add an attribute when it is absent and overwrite it
    /// otherwise; getters throw when it is absent, except FillRule, which falls back to EvenOdd.
    /// accept drives a visitor depth-first through the children in document order, wrapping each
    /// one as NAXCP_Transform or NAXPathFigure.
    /// </summary>
    internal class NAXPathGeometry : NAXBase {
        public NAXPathGeometry() {
        }

        /// <summary>
        /// Tags the wrapper as xPathGeometry; the element under pNav is not checked against that
        /// tag.
        /// </summary>
        public NAXPathGeometry(RalleRio.XMLNavigator pNav) : base(pNav, DravoTiaObjects.NXType.xPathGeometry) {
        }

        /// <summary>
        /// Re-wraps a generic NAXBase, such as one that getChild hands out, and throws
        /// ERR_OBJECT_TYPE_MISMATCH unless its tag is xPathGeometry.
        /// </summary>
        public NAXPathGeometry(NAXBase pBase) : base(pBase.mNav, pBase.mType) {
            if (mType != DravoTiaObjects.NXType.xPathGeometry) {
                throw new System.Exception("ERR_OBJECT_TYPE_MISMATCH");
            }
        }

        public NAXCP_Transform getPathGeometryTransform(uint pIndex) {
            // Works on a copy so mNav stays on the PathGeometry element. The result of toChild is
            // not checked, but with no children total is 0 and the loop never reads child.
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            child.toChild(0u);
            uint found = 0u;
            // total is read from mNav once. found counts only children passing compare(46u), so
            // pIndex is zero-based among those. Example: with children [Transform, PathFigure,
            // Transform] and pIndex 1, the walk skips the figure and returns the third child.
            for (uint total = mNav.getNumberOfChilds(), i = 0u; i < total; i++) {
                if (child.getName().compare(46u)) {
                    if (found == pIndex) {
                        return new NAXCP_Transform(child);
                    }
                    found++;
                }
                child.toSibling();
            }
            // Reached when fewer than pIndex+1 matching children exist, including when the element
            // has no children at all.
            throw new System.Exception("ERR_OBJECT_NOT_FOUND");
        }

        /// <summary>
        /// Runs the same walk as getPathGeometryTransform but counts every match, so valid indexes
        /// for that lookup run from 0 to this count minus 1.
        /// </summary>
        public uint getNumPathGeometryTransform() {
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            child.toChild(0u);
            uint found = 0u;
            for (uint total = mNav.getNumberOfChilds(), i = 0u; i < total; i++) {
                if (child.getName().compare(46u)) {
                    found++;
                }
                child.toSibling();
            }
            return found;
        }

        public NAXCP_Transform createPathGeometryTransform(uint pIndex) {
            // Delegates insertion to NAXCP_Transform.create under mNav, at position pIndex, with
            // the element name PathGeometry.Transform.
            return NAXCP_Transform.create(mNav, pIndex, "PathGeometry.Transform");
        }

        public bool deletePathGeometryTransform(uint pIndex) {
            // Here pIndex is a position among all children, not among transforms: with
            // [PathFigure, Transform], removing transform 0 needs pIndex 1. Because &&
            // short-circuits, nothing is deleted and false is returned when no child exists at
            // pIndex.
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            return child.toChild(pIndex) && child.deleteCurrent(true);
        }

        public NAXPathFigure getPathFigure(uint pIndex) {
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            child.toChild(0u);
            uint found = 0u;
            // Same counting walk as the transform lookup, but it matches compare(44u), the code
            // that accept wraps as NAXPathFigure.
            for (uint total = mNav.getNumberOfChilds(), i = 0u; i < total; i++) {
                if (child.getName().compare(44u)) {
                    if (found == pIndex) {
                        return new NAXPathFigure(child);
                    }
                    found++;
                }
                child.toSibling();
            }
            throw new System.Exception("ERR_OBJECT_NOT_FOUND");
        }

        public uint getNumPathFigure() {
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            child.toChild(0u);
            uint found = 0u;
            // Transform children mixed in with the figures are skipped, not counted.
            for (uint total = mNav.getNumberOfChilds(), i = 0u; i < total; i++) {
                if (child.getName().compare(44u)) {
                    found++;
                }
                child.toSibling();
            }
            return found;
        }

        public NAXPathFigure createPathFigure(uint pIndex) {
            // The new child goes at raw position pIndex among all children, so a figure created at
            // 0 lands before any transform.
            return NAXPathFigure.create(mNav, pIndex, "PathFigure");
        }

        public bool deletePathFigure(uint pIndex) {
            // Like deletePathGeometryTransform, this removes whatever child sits at position
            // pIndex, whatever its name.
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            return child.toChild(pIndex) && child.deleteCurrent(true);
        }

        public string getFigures() {
            // Unlike getFillRule there is no default, so callers test hasFigures first to avoid
            // ERR_OBJECT_ATTRIBUTE_NOT_FOUND.
            if (!mNav.hasAttributeValue("Figures")) {
                throw new System.Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            }
            RalleRio.XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            // The stored text is passed through getDecoded before it is returned.
            return nav.getAttributeValue("Figures").getDecoded();
        }

        public bool hasFigures() {
            return mNav.hasAttributeValue("Figures");
        }

        public bool removeFigures() {
            return mNav.removeAttribute("Figures");
        }

        public void setFigures(string pObject) {
            // Chooses addAttribute when the attribute is absent and setAttributeValueString when
            // it is present, so a second call takes the overwrite branch.
            if (!mNav.hasAttributeValue("Figures")) {
                mNav.addAttribute("Figures", pObject, true);
                return;
            }
            mNav.setAttributeValueString("Figures", pObject, true);
        }

        public NAXFillRule getFillRule() {
            // An absent FillRule yields a new EvenOdd rule instead of an error, the same value
            // getDefaultFillRule returns; only hasFillRule tells the two cases apart.
            if (!mNav.hasAttributeValue("FillRule")) {
                return new NAXFillRule(NAXFillRule.NAXFillRuleType.EvenOdd);
            }
            RalleRio.XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            // The decoded text is parsed by the string constructor of NAXFillRule.
            return new NAXFillRule(nav.getAttributeValue("FillRule").getDecoded());
        }

        public bool hasFillRule() {
            return mNav.hasAttributeValue("FillRule");
        }

        public bool removeFillRule() {
            return mNav.removeAttribute("FillRule");
        }

        public void setFillRule(NAXFillRule pObject) {
            if (!mNav.hasAttributeValue("FillRule")) {
                // Stored as the asString text of the rule, the form that getFillRule parses back.
                mNav.addAttribute("FillRule", pObject.asString(), true);
                return;
            }
            mNav.setAttributeValueString("FillRule", pObject.asString(), true);
        }

        public NAXFillRule getDefaultFillRule() {
            return new NAXFillRule(NAXFillRule.NAXFillRuleType.EvenOdd);
        }

        public string getTransform() {
            // Transform follows the Figures pattern: it throws when absent and decodes when
            // present.
            if (!mNav.hasAttributeValue("Transform")) {
                throw new System.Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND");
            }
            RalleRio.XMLNavigator nav = new RalleRio.XMLNavigator(mNav);
            return nav.getAttributeValue("Transform").getDecoded();
        }

        public bool hasTransform() {
            return mNav.hasAttributeValue("Transform");
        }

        public bool removeTransform() {
            return mNav.removeAttribute("Transform");
        }

        public void setTransform(string pObject) {
            if (!mNav.hasAttributeValue("Transform")) {
                mNav.addAttribute("Transform", pObject, true);
                return;
            }
            mNav.setAttributeValueString("Transform", pObject, true);
        }

        public static NAXPathGeometry create(RalleRio.XMLNavigator pNav, uint pIndex, string pName) {
            // Inserts the element on pNav and wraps pNav as it stands after insertChild. Unlike
            // StoryFragment.create, no attribute is added.
            pNav.insertChild(pName, pIndex, true);
            return new NAXPathGeometry(pNav);
        }

        /// <summary>
        /// Has an empty body, so calling it after create changes nothing.
        /// </summary>
        public void intialize() {
        }

        public NAXBase getChild(uint pIndex) {
            RalleRio.XMLNavigator child = new RalleRio.XMLNavigator(mNav);
            // pIndex is a raw child position; a position past the end throws ERR_OBJECT_NOT_FOUND.
            if (!child.toChild(pIndex)) {
                throw new System.Exception("ERR_OBJECT_NOT_FOUND");
            }
            RalleRio.XMLString name = child.getName();
            // Matches by literal name and returns a NAXBase tagged with the child's type, which
            // the typed constructors taking a NAXBase check. Any other name throws
            // ERR_OBJECT_PARSE_ERROR.
            if (name.compare("PathGeometry.Transform")) {
                return new NAXBase(child, DravoTiaObjects.NXType.xCP_Transform);
            }
            if (name.compare("PathFigure")) {
                return new NAXBase(child, DravoTiaObjects.NXType.xPathFigure);
            }
            throw new System.Exception("ERR_OBJECT_PARSE_ERROR");
        }

        public uint getNumChilds() {
            // Counts children of every name. If other elements are present, this exceeds the sum
            // of the two typed counts, and getChild and accept throw on those elements.
            return mNav.getNumberOfChilds();
        }

        public void accept(NAXVisitorBase pVisitor) {
            // A false return from visit skips both the children and leave.
            if (!pVisitor.visit(this)) {
                return;
            }
            uint childCount = mNav.getNumberOfChilds();
            RalleRio.XMLNavigator cursor = new RalleRio.XMLNavigator(mNav);
            cursor.toChild(0u);
            for (uint i = 0u; i < childCount; i++) {
                // current takes a copy before cursor moves on, so the child is wrapped at its own
                // position while cursor already points to the next sibling.
                RalleRio.XMLNavigator current = new RalleRio.XMLNavigator(cursor);
                // isLast is true when there is no next sibling; the break below then ends the walk
                // after this child, even if childCount was larger.
                bool isLast = !cursor.toSibling();
                RalleRio.XMLString name = current.getName();
                if (name.compare(46u)) {
                    NAXCP_Transform transform = new NAXCP_Transform(current);
                    transform.accept(pVisitor);
                } else if (name.compare(44u)) {
                    NAXPathFigure figure = new NAXPathFigure(current);
                    figure.accept(pVisitor);
                } else {
                    // An unknown child stops the walk with an exception after the earlier children
                    // have been visited, and leave is not called.
                    throw new System.Exception("ERR_OBJECT_PARSE_ERROR");
                }
                if (isLast) {
                    break;
                }
            }
            // Runs only after every child's accept has returned.
            pVisitor.leave(this);
        }
    }
}
