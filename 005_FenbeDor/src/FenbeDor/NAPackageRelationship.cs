/*
 * Represents the package's relationship part. The constructor hands the package, the fixed
 * package-relationship part name and the PackageRelationship part type to the base class, and
 * accept double-dispatches to the visitor's overload for this class.
 */
using System;

namespace FenbeDor
{
    class NAPackageRelationship : NARelationshipBase
    {
        public NAPackageRelationship(NAPackage pPackage)
            : base(pPackage, NAPart.kPartName_PackageRelationship, FenbeDor.Part.Type.PackageRelationship)
        {
        }

        ~NAPackageRelationship()
        {
        }

        public static NAPackageRelationship factory(NAPackage pPackage)
        {
            NAPackageRelationship result = new NAPackageRelationship(pPackage);
            if (result == null)
            {
                throw new Exception("ERR_OUT_OF_MEMORY");
            }
            return result;
        }

        /// return true iff underlying object is of given type
        public Boolean isPackageRelationship()
        {
            // Returns true unconditionally, since every instance of this class is a package
            // relationship.
            return true;
        }

        /// accept visitor pVisitor
        public override void accept(NAPackageVisitor pVisitor)
        {
            pVisitor.visit(this);
        }
    }
}
