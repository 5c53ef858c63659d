/*
 * Tracks which resource dictionaries are in scope while fixed pages and canvases are visited, so
 * that a named resource can be resolved. Visits to a canvas or fixed page push its first local
 * dictionary onto a stack. Dictionaries with a source record the resource names from the part they
 * point to. Lookups search the stack from the innermost entry outward, then fall back to those
 * remote parts, and leaving a fixed page empties the stack.
 */
using System;
using NCommon;

namespace FenbeDor
{
class NAXVisitor : NAXVisitorBase
{
    public UInt32 mValue;
    public NAPackage mPackage;
    public NVector<NAXResourceDictionary> mResourceDictionaryStack = new NVector<NAXResourceDictionary>();
    public NMap<String /*resource name*/, UInt16 /*partName */ > mRemoteDicts = new NMap<String /*resource name*/, UInt16 /*partName */ >();

    public NAXVisitor(NAPackage pPackage)
    {
        mPackage = pPackage;
    }
        
    //! destructor
    ~NAXVisitor()
    {
    }

    public virtual void visit(String pObject, String pName)
    {
        // Searching a copy lets entries be dropped during the lookup without changing the live
        // stack; the most recently pushed dictionary is tried first.
        NVector<NAXResourceDictionary> stack = mResourceDictionaryStack.getCopy();
        while (stack.count() > 0)
        {
            NAXResourceDictionary naxRD = stack.atIndex(stack.count()-1);
            if(NAHResourceDictionary.selectAndAccept(naxRD, this, pName))
            {
                return;
            }
            stack.RemoveRange(stack.count()-1,1);
        }
        // Reached only when no stacked dictionary accepted the name.
        if (mRemoteDicts.find(pName).mHasValue)
        {
            ((NAResourceDictionaryPart)mPackage.getPart(mRemoteDicts.getValueForKey(pName))).accept(this, pName);
        }
    }

    //! visit a X_Canvas element
    public override bool visit(NAXCanvas pObject)
    {
        if (pObject.getNumCanvasResources() > 0)
        {
            NAXBase res = pObject.getCanvasResources(0).getResourceDictionary(0);
            NAXResourceDictionary naxRD = new NAXResourceDictionary(res);
            mResourceDictionaryStack.push_back(naxRD);
        }
        return true;
    }

    //! visit a X_ResourceDictionary element
    public override bool visit(NAXResourceDictionary pObject)
    {
        if (pObject.hasSource())
        {
            UInt16 partName;
            // A source that matches no part in the package ends the visit with an exception.
            if (!mPackage.searchInParts(pObject.getSource(), out partName))
            {
                throw new Exception("ERR_OBJECT_RESOURCE_DICTIONARY_NOT_FOUND");
            }
            NVector<String> names = new NVector<String>();
            ((NAResourceDictionaryPart)mPackage.getPart(partName)).getResourceNames(names);
            for (UInt32 i = 0; i < names.count(); i++)
            {
                mRemoteDicts.setValueForKey(partName, names.atIndex(i));
            }
        }
        return false;
    }

    public override bool visit(NAXFixedPage pObject)
    {
        if (pObject.getNumFixedPageResources() > 0 && pObject.getFixedPageResources(0).getNumResourceDictionary() > 0)
        {
            NAXBase res = pObject.getFixedPageResources(0).getResourceDictionary(0);
            NAXResourceDictionary naxRD = new NAXResourceDictionary(res);
            mResourceDictionaryStack.push_back(naxRD);
        }
        return true;
    }

    public override void leave(NAXFixedPage pObject)
    {
        // Empties the whole stack, so any dictionaries pushed by canvases on this page are dropped
        // along with the page's own.
        while (mResourceDictionaryStack.count() > 0)
        {
            mResourceDictionaryStack.pop_back();
        }
    }
};
}
