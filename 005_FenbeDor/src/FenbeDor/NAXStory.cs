/*
 * Wraps an XML story element that has a StoryName attribute and child elements named
 * StoryFragmentReference. Lookup and counting walk the children with a copied navigator, starting
 * at the first child and stepping by siblings, and they count only children with the matching
 * name. getChild and deleteStoryFragmentReference use the raw child position instead. accept hands
 * each child to the visitor between visit and leave, and both accept and getChild throw
 * ERR_OBJECT_PARSE_ERROR on a child with any other name.
 */
using System;
using RalleRio;

namespace FenbeDor
{
    class NAXStory : NAXBase
    {
        public NAXStory()
        {

        }

        public NAXStory(XMLNavigator pNav )
        :base(pNav, DravoTiaObjects.NXType.xStory)
        {
        }

        public NAXStory(NAXBase pBase)
        : base(pBase.mNav, pBase.mType)
        {
            if (mType != DravoTiaObjects.NXType.xStory)
                throw (new Exception("ERR_OBJECT_TYPE_MISMATCH"));
        }

        /// <summary>
        /// pIndex counts only StoryFragmentReference children: with children [X, ref, ref], pIndex
        /// 1 returns the third child. Throws ERR_OBJECT_NOT_FOUND when fewer matches exist.
        /// </summary>
        public NAXStoryFragmentReference getStoryFragmentReference( UInt32 pIndex )
        {
            // A copy is moved, so mNav itself stays on the story element.
            XMLNavigator nav = new XMLNavigator(mNav);
            nav.toChild(0);
            
            UInt32 found = 0;

            for (UInt32 nump = mNav.getNumberOfChilds(), i = 0; i < nump; i += 1)
			{
			    if (nav.getName().compare(DravoTiaObjects.NXType.xStoryFragmentReference))
			    {
				    if (found == pIndex )
				    {
                        return new NAXStoryFragmentReference( nav );
				    }
				    found += 1;
			    }
                nav.toSibling();
            }
            
            throw (new Exception("ERR_OBJECT_NOT_FOUND"));
        }

        public UInt32 getNumStoryFragmentReference()
        {
            XMLNavigator nav = new XMLNavigator(mNav);
            nav.toChild(0);

            UInt32 i = 0;

            UInt32 ret = 0;

            for (UInt32 nump = mNav.getNumberOfChilds(); i < nump; i += 1)
            {
                if (nav.getName().compare(DravoTiaObjects.NXType.xStoryFragmentReference))
                {
                    ret += 1;
                }
                nav.toSibling();
            }
            return ret;
        }

        public NAXStoryFragmentReference createStoryFragmentReference( UInt32 pIndex )
        {
            // The new element is inserted at pIndex among the story's children, and it gets its
            // attributes from NAXStoryFragmentReference.create.
            return NAXStoryFragmentReference.create(mNav, pIndex, "StoryFragmentReference");
        }

        public bool deleteStoryFragmentReference( UInt32 pIndex )
        {
            XMLNavigator nav = new XMLNavigator(mNav);
            
            // pIndex is a raw child position, not a count of matching children as in
            // getStoryFragmentReference; an index past the last child returns false.
            if (nav.toChild(pIndex))
            {
                return nav.deleteCurrent(true);
            }
            return false;
        }

        public string getStoryName()
        {
            if (!mNav.hasAttributeValue("StoryName"))
            {
                throw (new Exception("ERR_OBJECT_ATTRIBUTE_NOT_FOUND"));
            }
            XMLNavigator nav = new XMLNavigator(mNav);
            
            return nav.getAttributeValue("StoryName").getDecoded();
        }

        public bool hasStoryName()
        {
            return mNav.hasAttributeValue("StoryName");
        }

        public bool removeStoryName()
        {
            return mNav.removeAttribute("StoryName");
        }

        public void setStoryName(string pObject)
        {
            if (!mNav.hasAttributeValue("StoryName"))
            {
                mNav.addAttribute("StoryName", pObject, true);
            }
            else
            {
                mNav.setAttributeValueString("StoryName", pObject, true);
            }
        }

        public static NAXStory create(XMLNavigator pNav, UInt32 pIndex, string pName )
        {
            pNav.insertChild(pName, pIndex, true);

            // Added at once so that getStoryName does not throw on a new story; the empty value is
            // set later by intialize or setStoryName.
            pNav.addAttribute("StoryName", "", true);
            return new NAXStory(pNav);
        }

        public void intialize(string pStoryName)
        {
            setStoryName(pStoryName);
        }

        public NAXBase getChild(UInt32 pIndex)
        {
            XMLNavigator nav = new XMLNavigator(mNav);

            if (!nav.toChild(pIndex))
            {
                throw (new Exception("ERR_OBJECT_NOT_FOUND"));
            }

            XMLString str = nav.getName();

            if (str.compare("StoryFragmentReference"))
            {
                return new NAXBase(nav, DravoTiaObjects.NXType.xStoryFragmentReference);
            }

            throw (new Exception("ERR_OBJECT_PARSE_ERROR"));
        }

        public UInt32 getNumChilds()
        {
            return mNav.getNumberOfChilds();
        }

        public void accept(NAXVisitorBase pVisitor)
        {
            if (!pVisitor.visit(this))
			    return;
		    
		    UInt32 numchilds = mNav.getNumberOfChilds();

            XMLNavigator child = new XMLNavigator(mNav);

            child.toChild(0);

            UInt32 i;

		    for (i = 0; i < numchilds; ++i)
		    {
                // The current child is copied before child is advanced, so the wrapper keeps
                // pointing at this child while the loop moves on.
                XMLNavigator liftchild = new XMLNavigator(child);
                
                // toSibling fails on the last child; the flag ends the loop after that child even
                // if the counted number of children was larger.
                bool breakit = !child.toSibling();

                XMLString name = liftchild.getName();

                if ( name.compare(DravoTiaObjects.NXType.xStoryFragmentReference))
			    {
				    NAXStoryFragmentReference obj = new NAXStoryFragmentReference( liftchild );
				    obj.accept(pVisitor);
			    }
			    else
			    {
				    throw (new Exception("ERR_OBJECT_PARSE_ERROR"));
			    }
			    if ( breakit )
			    {
				    break;
			    }
		    }
		    pVisitor.leave(this);
        }
    }
}
