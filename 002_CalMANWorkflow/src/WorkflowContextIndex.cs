/*
 * Holds an immutable triple of integers and converts it to and from the text form
 * CONTEXT[a][b][c]. One TryParse overload builds an instance from three strings, the other from
 * the full path. ToString writes the same path back, so its output parses again. Equality is by
 * value over the three fields.
 */
using System;
using System.Linq;

namespace CalMAN_Workflow
{
    public class WorkflowContextIndex
    {
        public readonly int Index1;
        public readonly int Index2;
        public readonly int Index3;

        public WorkflowContextIndex(int Index1, int Index2, int Index3)
        {
            this.Index1 = Index1;
            this.Index2 = Index2;
            this.Index3 = Index3;
        }

        /// <summary>
        /// Parses indaces from three strings and returns a new obj (if parsable)
        /// </summary>
        public static bool TryParse(string index1, string index2, string index3, out WorkflowContextIndex newIndex)
        {
            // All three strings are parsed even after one fails, and newIndex stays null unless
            // all succeed. Int32.TryParse allows surrounding whitespace and a sign, so " -1 "
            // gives -1.
            newIndex = null;
            bool success = true;

            int val1;
            if (!Int32.TryParse(index1, out val1)) {success = false;}
            int val2;
            if (!Int32.TryParse(index2, out val2)) {success = false;}
            int val3;
            if (!Int32.TryParse(index3, out val3)) {success = false;}

            if (success)
            {
                newIndex = new WorkflowContextIndex(val1, val2, val3);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Parses a context index from a string - in format like : CONTEXT[0][0][0]
        /// </summary>
        public static bool TryParse(string path, out WorkflowContextIndex newIdex)
        {
            newIdex = null;
            char[] splitChars = {'[', ']'};
            // Splitting on both brackets and dropping empty pieces turns CONTEXT[0][1][2] into
            // CONTEXT, 0, 1, 2. CONTEXT[0][][1][2] gives the same four pieces, while CONTEXT[0][1]
            // gives three and fails. A null path throws here.
            string[] stringSplit = path.Split(splitChars, StringSplitOptions.RemoveEmptyEntries);

            if (stringSplit.Length > 0)
            {
            // Uppercased and trimmed, so "context [1][2][3]" also matches.
            string check1 = stringSplit[0].ToUpper().Trim();

            WorkflowContextIndex tmpNewIndex;
                if ("CONTEXT" == check1 && 
                    4 == stringSplit.Length &&
                    TryParse(stringSplit[1], stringSplit[2], stringSplit[3], out tmpNewIndex))
               {
                   newIdex = tmpNewIndex;
                   return true;
               }
            }
            return false;
        }


        public static bool operator == (WorkflowContextIndex lhObj, WorkflowContextIndex rhObj)
        {
            if (ReferenceEquals(lhObj, null) || ReferenceEquals(rhObj, null))
            {
                return ReferenceEquals(lhObj, rhObj);
            }

            if (lhObj.Index1 != rhObj.Index1) { return false; }
            if (lhObj.Index2 != rhObj.Index2) { return false; }
            if (lhObj.Index3 != rhObj.Index3) { return false; }
            return true;
        }

        public static bool operator != (WorkflowContextIndex lhObj, WorkflowContextIndex rhObj)
        {
            return !(lhObj == rhObj);
        }

        public override int GetHashCode()
        {
            // XOR of the fields: equal indexes share a hash, but so do reordered ones. For
            // example, (1,2,3) and (3,2,1) both give 0.
            return Index1 ^ Index2 ^ Index3;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            else
            {
                // Exact type match, so through Equals an instance of a derived class never equals
                // a plain one. The == operator compares the fields alone.
                if (obj.GetType() == typeof(WorkflowContextIndex))
                {
                    return this == (WorkflowContextIndex)obj;
                }
                else
                {
                    return false;
                }
            }
        }

        public override string ToString()
        {
            return string.Format("CONTEXT[{0}][{1}][{2}]",Index1, Index2, Index3);
        }
    
    }
}
