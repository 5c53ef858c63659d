/*
 * Generic containers over .NET collections: NVector wraps a List, NMap wraps a SortedDictionary,
 * and NNullable carries a value with a flag that NMap.find uses to report a miss. The fixed-type
 * maps add nothing to NMap.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NCommon
{
    class NVector<T>
    {
        List<T> mVector = new List<T>();

        public void push_back(T pArgument)
        {
            mVector.Add(pArgument);
        }

        /// <summary>
        /// Copies the list, not the elements, so reference-type items are shared with the original.
        /// </summary>
        public NVector<T> getCopy()
        {
            NVector<T> ret = new NVector<T>();
            ret.mVector = new List<T>( this.mVector );

            return ret;
        }

        public T pop_back()
        {
            // Throws on an empty vector, because index -1 is out of the array's range.
            T ret = mVector.ToArray()[mVector.Count - 1];

            mVector.RemoveAt(mVector.Count - 1);

            return ret;
        }

        public T last()
        {
            return (mVector.ToArray()[mVector.Count - 1]);
        }

        public T atIndex(UInt32 pIndex)
        {
            // Each indexed read first copies the whole list to an array, then indexes it; an
            // out-of-range index throws.
            return (mVector.ToArray()[(int)pIndex]);
        }

        public T atIndex(int pIndex)
        {
            return (mVector.ToArray()[pIndex]);
        }

        public T atIndex(long pIndex)
        {
            return mVector.ToArray()[(int)pIndex];
        }

        public void setAtIndex(int pPos, T pVal)
        {
            if (pPos >= mVector.Count)
            {
                // Past the end, the vector is padded with pVal until pPos exists: with 2 items,
                // setAtIndex(4, x) adds x three times, at positions 2, 3 and 4.
                while (pPos >= mVector.Count)
                {
                    mVector.Add(pVal);
                }
            }
            else
            {
                mVector[pPos] = pVal;
            }
        }

        public void setAtIndex(UInt32 pPos, T pVal)
        {
            if (pPos >= mVector.Count)
            {
                mVector.Capacity = (int)pPos;
            }

            mVector.Insert((int)pPos, pVal);
        }

        public int count()
        {
            return mVector.Count;
        }

        public void clear()
        {
            mVector.Clear();
        }

        public void RemoveRange(int index, int len)
        {
            mVector.RemoveRange((int)index, (int)len);
        }

        public void sort()
        {
            // Uses the default comparer of T, so a T with no ordering throws.
            mVector.Sort();
        }

        public bool contains(T pVal)
        {
            return mVector.Contains(pVal);
        }
    }
    class NNullable<T>
    {
        public bool mHasValue;
        public T mValue;
    }

    class NMap<Key, Value>
    {
        public SortedDictionary<Key, Value> mDictionary = new SortedDictionary<Key, Value>();

        public NNullable<Value> find(Key pKey)
        {
            NNullable<Value> ret = new NNullable<Value>();
            ret.mHasValue = false;
            ret.mValue = default(Value);
            
            // On a miss, TryGetValue leaves mValue at its default and mHasValue stays false.
            if (mDictionary.TryGetValue(pKey, out ret.mValue))
            {
                ret.mHasValue = true;
            }
            
            return ret;
        }

        public NVector<Key> allKeys()
        {
            NVector<Key> ret = new NVector<Key>();

            // A SortedDictionary yields keys in ascending order, so allKeys comes back sorted.
            foreach (KeyValuePair<Key, Value> pair in mDictionary)
            {
                ret.push_back(pair.Key);
            }

            return ret;
        }

        /// <summary>
        /// Takes the value before the key; an existing key is overwritten.
        /// </summary>
        public void setValueForKey(Value v, Key k)
        {
            mDictionary[k] = v;
        }

        public Value getValueForKey(Key k)
        {
            // Throws KeyNotFoundException for a missing key, unlike find.
            return mDictionary[k];
        }

        public void clear()
        {
            mDictionary.Clear();
        }
    }

    
    class NMapInt32Int32 : NMap<int, int>
    {
       
    }
    class NMapUInt32UInt32 : NMap<UInt32, UInt32>
    {
        
    }
    class NMapStringUInt32 : NMap<string, UInt32>
    {
        
    }
    class NMapStringString : NMap<string, string>
    {
        
    }

}
