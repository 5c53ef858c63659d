using NCommon;
using PDF;

namespace FenbeDor
{
    /**
     * @brief visitor that prints the parts of a package in the document order
     *
     * @date 2005.06.01
     */
    class NAVPageList : NAPageVisitor
    {
        public NOutputStream mOut;

        /**
         * @brief Constructor, sets the stream.
         *
         * @param pProgressReporter <code>NProgressReporter</code>
         * @param pOut output stream
         */
        public NAVPageList(NProgressReporter pProgressReporter, NOutputStream pOut): base(pProgressReporter)
        {
            // All output lines go to this stream, in the order the parts are visited.
            mOut = pOut;
        }

        /**
         * @brief destructor
         *
         * @date 2003.11.09
         */
        ~NAVPageList() {
        }

        /**
         * @brief Override of visitor method to do sth. special for part like class.
         *
         * @param pObject <code>NAPart</code> to be handled.
         * @return Always true. Continue with content.
         */
        public override bool visit(NAPart pObject)
        {
            // Fallback for a generic part, with a placeholder tag because no specific type is
            // known.
            mOut.write("<?? part> ");
            mOut.writeLine(pObject.getName());

            // Returning true lets the visitor go on into the part's content.
            return true;
        }

        public override bool visit(NAFixedDocumentSequencePart pObject)
        {
            mOut.write("<FixedDocumentSequence part> ");
            mOut.writeLine(pObject.getName());

            return true;
        }

        public override bool visit(NAFixedDocumentPart pObject)
        {
            mOut.write("<FixedDocument part> ");
            mOut.writeLine(pObject.getName());

            return true;
        }

        public override bool visit(NAFixedPagePart pObject)
        {
            mOut.write("<FixedPage part> ");
            mOut.writeLine(pObject.getName());

            return true;
        }

        public override bool visit(NAThumbnailPart pObject)
        {
            mOut.write("<Thumbnail part> ");
            mOut.writeLine(pObject.getName());

            return true;
        }

        public override bool visit(NACorePropertiesPart pObject)
        {
            mOut.write("<Core Properties part> ");
            mOut.writeLine(pObject.getName());

            return true;
        }

        public override bool visit(NAExtendedPropertiesPart pObject)
        {
            mOut.write("<Extended Properties part> ");
            mOut.writeLine(pObject.getName());

            return true;
        }

        public override bool visit(NAContentTypesPart pObject)
        {
            mOut.write("<Content Types part> ");
            mOut.writeLine(pObject.getName());

            return true;
        }

        public override bool visit(NAPrintTicketPart pObject)
        {
            mOut.write("<Print Ticket part> ");
            mOut.writeLine(pObject.getName());

            return true;
        }

        public override bool visit(NAFontPart pObject)
        {
            mOut.write("<Font part> ");
            mOut.writeLine(pObject.getName());

            // Each flag adds its own indented line under the font name, so a font with both flags
            // prints two extra lines.
            if (pObject.isRestricted()) {
                mOut.writeLine("\t\t --> restricted");
            }
            if (pObject.isObfuscated()) {
                mOut.writeLine("\t\t --> obfuscated");
            }

            return true;
        }

        public override bool visit(NAImagePart pObject)
        {
            mOut.write("<Image part> ");
            mOut.writeLine(pObject.getName());

            return true;
        }

        /**
        * @brief Override of visitor method to do sth. special for part like class.
        *
        * @param pObject <code>NARelationship</code> to be handled. 
        * @return Always true. Continue with content.
        */
        public override bool visit(NARelationship pObject)
        {
            mOut.write("<Relationship> ");
            mOut.writeLine(pObject.getName());

            mOut.write("\t\t --> relates to ");
            // Prints the name of the relationship's source, so each relationship shows both ends.
            mOut.writeLine(pObject.getSource().getName());

            return true;
        }

        /**
        * @brief Override of visitor method to do sth. special for package relationship class.
        *
        * @param pObject <code>NAPackageRelationship</code> to be handled. 
        * @return Always true. Continue with content.
        */
        public override bool visit(NAPackageRelationship pObject)
        {
            mOut.write("<package relationship> ");
            mOut.writeLine(pObject.getName());

            return true;
        }
    }
}
