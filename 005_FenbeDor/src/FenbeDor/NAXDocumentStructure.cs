/*
 * Wraps an XML navigator positioned on a DocumentStructure element. That element's children are
 * DocumentStructure.Outline and Story elements. Getters and counters copy the navigator and walk
 * the children in order, matching element names. Create and delete act on a child position under
 * the element. accept hands this element and then each child to a visitor. mNav is copied before
 * any movement, so this object's own position never changes.
 */
using System;
using NCommon;
using RalleRio;
using DravoTiaObjects;

namespace FenbeDor
{
    class NAXDocumentStructure : NAXBase
    {
        public NAXDocumentStructure()
        {
        }

        public NAXDocumentStructure(XMLNavigator pNav) :
            base(pNav, NXType.xDocumentStructure)
        {
        }

        /// <summary>
        /// Turns a generic NAXBase into this type. The check runs after the base constructor and
        /// throws if the wrapped node is another kind.
        /// </summary>
        public NAXDocumentStructure(NAXBase pBase) :
            base(pBase.mNav, pBase.mType)
        {
            if (mType != NXType.xDocumentStructure) {
                throw new Exception("ERR_OBJECT_TYPE_MISMATCH");
            }
        }

        /* CT_DocumentStructure/DocumentStructure.Outline element getter */
        public NAXCP_Outline getDocumentStructureOutline(
            uint pIndex)
        {
            XMLNavigator new_nav = new XMLNavigator(mNav);

            new_nav.toChild((uint)0);
            uint found_index = 0;

            // pIndex counts only Outline children. With children [Story, Outline, Story, Outline],
            // index 1 returns the fourth child.
            for (uint num_child = mNav.getNumberOfChilds(), i = 0; i < num_child; i++)
            {
                if (new_nav.getName().compare((uint)NiXMLDefinition.DocumentStructure_Outline)) {
                    if (found_index == pIndex) {
                        return new NAXCP_Outline(new_nav);
                    }
                    found_index++;
                }
                new_nav.toSibling();
            }

            // Reached when pIndex is at or beyond the number of matching children.
            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }

        /* CT_DocumentStructure/DocumentStructure.Outline element getter */
        public uint getNumDocumentStructureOutline()
        {
            XMLNavigator new_nav = new XMLNavigator(mNav);

            new_nav.toChild((uint)0);
            uint found_index = 0;

            for (uint num_child = mNav.getNumberOfChilds(), i = 0; i < num_child; i++)
            {
                if (new_nav.getName().compare((uint)NiXMLDefinition.DocumentStructure_Outline)) {
                    found_index++;
                }
                new_nav.toSibling();
            }
            return found_index;
        }

        public NAXCP_Outline createDocumentStructureOutline(uint pIndex)
        {
            // pIndex is passed on as the insertion position under this element.
            return NAXCP_Outline.create(mNav, pIndex, "DocumentStructure.Outline");
        }

        public bool deleteDocumentStructureOutline(uint pIndex)
        {
            XMLNavigator new_nav = new XMLNavigator(mNav);
            // Here pIndex is a position among all children, not a count of Outline children as in
            // the getter. The call returns false if no child exists there.
            return (new_nav.toChild(pIndex) && new_nav.deleteCurrent(true));
        }

        /* Story element getter */
        public NAXStory getStory(
            uint pIndex)
        {
            XMLNavigator new_nav = new XMLNavigator(mNav);

            new_nav.toChild((uint)0);
            uint found_index = 0;

            for (uint num_child = mNav.getNumberOfChilds(), i = 0; i < num_child; i++)
            {
                // Same per-kind counting as the Outline getter, but for Story children.
                if (new_nav.getName().compare((uint)NiXMLDefinition.Story)) {
                    if (found_index == pIndex) {
                        return new NAXStory(new_nav);
                    }
                    found_index++;
                }
                new_nav.toSibling();
            }

            throw new Exception("ERR_OBJECT_NOT_FOUND");
        }

        /* Story element getter */
        public uint getNumStory()
        {
            XMLNavigator new_nav = new XMLNavigator(mNav);

            new_nav.toChild((uint)0);
            uint found_index = 0;

            for (uint num_child = mNav.getNumberOfChilds(), i = 0; i < num_child; i++)
            {
                if (new_nav.getName().compare((uint)NiXMLDefinition.Story)) {
                    found_index++;
                }
                new_nav.toSibling();
            }

            return found_index;
        }

        public NAXStory createStory(uint pIndex)
        {
            return NAXStory.create(mNav, pIndex, "Story");
        }

        public bool deleteStory(uint pIndex)
        {
            XMLNavigator new_nav = new XMLNavigator(mNav);
            // Here too, pIndex is a position among all children.
            return (new_nav.toChild(pIndex) && new_nav.deleteCurrent(true));
        }

        /*CT_DocumentStructure constructor */
        public static NAXDocumentStructure create(XMLNavigator pNav, uint pIndex, string pName)
        {
            // The returned object wraps pNav after insertChild has run on it.
            pNav.insertChild(pName, pIndex, true);
            return new NAXDocumentStructure(pNav);
        }

        public void intialize()
        {
            return;
        }

        /// <summary>
        /// Returns a generic NAXBase typed by the child's element name. Any other name throws a
        /// parse error.
        /// </summary>
        public NAXBase getChild(uint pIndex)
        {
            XMLNavigator nav = new XMLNavigator(mNav);

            if (!nav.toChild(pIndex)) {
                throw new Exception("ERR_OBJECT_NOT_FOUND");
            }

            XMLString name = nav.getName();

            if (name.compare("DocumentStructure.Outline")) {
                return new NAXBase(nav, NXType.xCP_Outline);
            }

            if (name.compare("Story")) {
                return new NAXBase(nav, NXType.xStory);
            }

            throw new Exception("ERR_OBJECT_PARSE_ERROR");
        }

        public uint getNumChilds()
        {
            return mNav.getNumberOfChilds();
        }

        public void accept(NAXVisitorBase pVisitor)
        {
            // A visitor returning false skips the children and leave().
            if (!pVisitor.visit(this)) {
                return;
            }

            uint n_objs = mNav.getNumberOfChilds();

            XMLNavigator mnav = new XMLNavigator(mNav);
            mnav.toChild((uint)0);

            for (uint objs_it = 0; objs_it < n_objs; objs_it++) {
                // The current child is copied before mnav moves on. `last` records that no sibling
                // follows, which ends the loop even if n_objs is larger.
                XMLNavigator nav = new XMLNavigator(mnav);
                bool last = !mnav.toSibling();

                XMLString nxname = nav.getName();

                if (nxname.compare((uint)NiXMLDefinition.DocumentStructure_Outline)) {
                    NAXCP_Outline obj = new NAXCP_Outline(nav);
                    obj.accept(pVisitor);
                }
                else if (nxname.compare((uint)NiXMLDefinition.Story)) {
                    NAXStory obj = new NAXStory(nav);
                    obj.accept(pVisitor);
                }
                else {
                    // An unknown child aborts the walk, and leave() is not called.
                    throw new Exception("ERR_OBJECT_PARSE_ERROR");
                }

                if (last) {
                    break;
                }
            }

            pVisitor.leave(this);
        }
    }
}
