/*
 * Gives typed, index-based access to a six-number PDF array through the navigator held in mNav.
 * Each getter wraps mNav in a new PDFArray and fetches one fixed index. If that item is an
 * indirect reference, the getter follows it in place and steps over the object header, then reads
 * the item as a number. Each setter wraps mNav the same way and writes one index. Nothing but mNav
 * is kept between calls, so the navigator must already sit on an array, through the navigator
 * constructor or through initialize, before any getter or setter is used.
 */
using System;

namespace PDF
{
	/// <summary>
	/// Six-number array [a b c d e f] in the PDF transformation-matrix layout. Items 0 to 5 map to
	/// a to f. For example, [1 0 0 1 72 144] is a translation by 72 across and 144 up.
	/// </summary>
	internal class NAPMatrix
    {
        /// <summary>
        /// The only state of the matrix; every accessor builds a new array view from this navigator
        /// on each call instead of caching one.
        /// </summary>
        public PDFNavigator mNav;

        /// <summary>
        /// The position of pNav is taken into a navigator owned by this matrix, rather than keeping
        /// pNav itself.
        /// </summary>
        public NAPMatrix(PDFNavigator pNav)
        {
            this.mNav = new PDFNavigator();
            this.mNav.initWithNavigator(pNav);
        }

        /// <summary>
        /// Leaves the navigator without an object, so initialize must run before any accessor,
        /// since each accessor wraps mNav as an array.
        /// </summary>
        public NAPMatrix()
        {
            this.mNav = new PDFNavigator();
        }

        /// <summary>
        /// Item 0. Throws when the array is shorter than one item.
        /// </summary>
        public double geta()
        {
            // A new PDFArray is built on every call, so a value written by seta is what the next
            // geta reads.
            PDFArray array = new PDFArray();
            array.initialize(this.mNav);
            PDFNavigator pObject;
            // getItem reports a missing index by returning false instead of throwing, and this
            // check turns that into the exception below.
            if (!array.getItem(0, out pObject))
            {
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            if (pObject.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference pdfindirectReference = new PDFIndirectReference();
                pdfindirectReference.initialize(pObject);
                // Unlike the dictionary accessors, the reference is resolved into the same
                // navigator that held the item, replacing it.
                if (!pdfindirectReference.resolve(pObject))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                // After resolution the navigator stands at the referenced object's header; without
                // this step asNumber would read the header instead of the value.
                pObject.advanceObjHeader();
            }
            // For a scale matrix [0.5 0 0 0.5 0 0] this returns 0.5, and getd returns the same,
            // halving both axes.
            return pObject.asNumber();
        }

        /// <summary>
        /// Only checks that item 0 exists; the value may still be a reference or something other
        /// than a number.
        /// </summary>
        public bool hasa()
        {
            PDFArray array = new PDFArray();
            array.initialize(this.mNav);
            // The out navigator is filled but discarded; only the found flag is returned to the
            // caller.
            PDFNavigator pObject;
            return array.getItem(0, out pObject);
        }

        public bool removea()
        {
            return true;
        }

        /// <summary>
        /// Writes item 0. The other setters differ only in the index.
        /// </summary>
        public void seta(double pObject)
        {
            PDFArray array = new PDFArray();
            array.initialize(this.mNav);
            array.setItem(0, pObject);
        }

        /// <summary>
        /// Item 1. Throws when the array has fewer than two items.
        /// </summary>
        public double getb()
        {
            PDFArray array = new PDFArray();
            array.initialize(this.mNav);
            PDFNavigator pObject;
            // getb follows the same steps as geta at index 1, so a short array or an unresolvable
            // reference throws the same two exceptions.
            if (!array.getItem(1, out pObject))
            {
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            if (pObject.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference pdfindirectReference = new PDFIndirectReference();
                pdfindirectReference.initialize(pObject);
                if (!pdfindirectReference.resolve(pObject))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                pObject.advanceObjHeader();
            }
            return pObject.asNumber();
        }

        public bool hasb()
        {
            PDFArray array = new PDFArray();
            array.initialize(this.mNav);
            PDFNavigator pObject;
            // A true result here does not make getb safe to call, because getb can still throw
            // when the item is a reference that cannot be resolved.
            return array.getItem(1, out pObject);
        }

        public bool removeb()
        {
            return true;
        }

        public void setb(double pObject)
        {
            PDFArray array = new PDFArray();
            array.initialize(this.mNav);
            array.setItem(1, pObject);
        }

        /// <summary>
        /// Item 2. Throws when the array has fewer than three items.
        /// </summary>
        public double getc()
        {
            PDFArray array = new PDFArray();
            array.initialize(this.mNav);
            PDFNavigator pObject;
            // With [1 0 0 1 72 144] this index holds 0, as index 1 does, so both getb and getc
            // return 0.
            if (!array.getItem(2, out pObject))
            {
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            if (pObject.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference pdfindirectReference = new PDFIndirectReference();
                pdfindirectReference.initialize(pObject);
                if (!pdfindirectReference.resolve(pObject))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                pObject.advanceObjHeader();
            }
            return pObject.asNumber();
        }

        public bool hasc()
        {
            PDFArray array = new PDFArray();
            array.initialize(this.mNav);
            PDFNavigator pObject;
            return array.getItem(2, out pObject);
        }

        public bool removec()
        {
            return true;
        }

        public void setc(double pObject)
        {
            PDFArray array = new PDFArray();
            array.initialize(this.mNav);
            array.setItem(2, pObject);
        }

        /// <summary>
        /// Item 3. Throws when the array has fewer than four items.
        /// </summary>
        public double getd()
        {
            PDFArray array = new PDFArray();
            array.initialize(this.mNav);
            PDFNavigator pObject;
            // Index 3 pairs with index 0 as the two diagonal items, so the identity matrix gives 1
            // from both geta and getd.
            if (!array.getItem(3, out pObject))
            {
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            if (pObject.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference pdfindirectReference = new PDFIndirectReference();
                pdfindirectReference.initialize(pObject);
                if (!pdfindirectReference.resolve(pObject))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                pObject.advanceObjHeader();
            }
            return pObject.asNumber();
        }

        public bool hasd()
        {
            PDFArray array = new PDFArray();
            array.initialize(this.mNav);
            PDFNavigator pObject;
            return array.getItem(3, out pObject);
        }

        public bool removed()
        {
            return true;
        }

        public void setd(double pObject)
        {
            PDFArray array = new PDFArray();
            array.initialize(this.mNav);
            array.setItem(3, pObject);
        }

        /// <summary>
        /// Item 4, the horizontal translation. Throws when the array has fewer than five items.
        /// </summary>
        public double gete()
        {
            PDFArray array = new PDFArray();
            array.initialize(this.mNav);
            PDFNavigator pObject;
            // For the identity matrix built by initialize(1, 0, 0, 1, 0, 0) this returns 0,
            // meaning no horizontal shift.
            if (!array.getItem(4, out pObject))
            {
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            if (pObject.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference pdfindirectReference = new PDFIndirectReference();
                pdfindirectReference.initialize(pObject);
                if (!pdfindirectReference.resolve(pObject))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                pObject.advanceObjHeader();
            }
            return pObject.asNumber();
        }

        public bool hase()
        {
            PDFArray array = new PDFArray();
            array.initialize(this.mNav);
            PDFNavigator pObject;
            return array.getItem(4, out pObject);
        }

        public bool removee()
        {
            return true;
        }

        public void sete(double pObject)
        {
            PDFArray array = new PDFArray();
            array.initialize(this.mNav);
            array.setItem(4, pObject);
        }

        /// <summary>
        /// Item 5, the vertical translation. Throws when the array has fewer than six items.
        /// </summary>
        public double getf()
        {
            PDFArray array = new PDFArray();
            array.initialize(this.mNav);
            PDFNavigator pObject;
            // Index 5 is the highest index any accessor in this class reads or writes, so a
            // seventh item in the array would never be reached through these methods.
            if (!array.getItem(5, out pObject))
            {
                throw new Exception("ERR_PDF_OPTIONAL_KEY_NOT_FOUND");
            }
            if (pObject.getType() == PDFObjectType.ePDFIndirectReference)
            {
                PDFIndirectReference pdfindirectReference = new PDFIndirectReference();
                pdfindirectReference.initialize(pObject);
                if (!pdfindirectReference.resolve(pObject))
                {
                    throw new Exception("ERR_PDF_CANNOT_RESOLVE_INDIRECT_REFERENCE");
                }
                pObject.advanceObjHeader();
            }
            return pObject.asNumber();
        }

        public bool hasf()
        {
            PDFArray array = new PDFArray();
            array.initialize(this.mNav);
            PDFNavigator pObject;
            return array.getItem(5, out pObject);
        }

        public bool removef()
        {
            return true;
        }

        public void setf(double pObject)
        {
            PDFArray array = new PDFArray();
            array.initialize(this.mNav);
            // As with the other setters, a fresh array view is built here, so this write goes
            // through mNav without depending on earlier setter calls.
            array.setItem(5, pObject);
        }

        /// <summary>
        /// Creates the array first, then writes the items in index order 0 to 5. initialize(1, 0,
        /// 0, 1, 0, 0) gives the identity matrix [1 0 0 1 0 0].
        /// </summary>
        public void initialize(double pa, double pb, double pc, double pd, double pe, double pf)
        {
            // The array must exist before the setters run, because each setter wraps mNav as an
            // array; without this line seta would have no array to write into.
            this.mNav.initializeObject(PDFObjectType.ePDFArray);
            // Each setter builds its own array view, so these six calls are six separate writes
            // through mNav, one index each.
            this.seta(pa);
            this.setb(pb);
            this.setc(pc);
            this.setd(pd);
            this.sete(pe);
            this.setf(pf);
        }
    }
}
