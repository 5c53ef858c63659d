/*
 * Defines a rendering backend whose members are all virtual and do almost nothing, so a subclass
 * overrides only the drawing calls it supports. Handle-returning members such as the gradient,
 * pattern and image creators return 0. Query members return fixed values: zeros from the point and
 * distance getters, a freshly built NAMatrix from the matrix getters, true from supportsArcs, and
 * false from hasFillPattern and getPDFA. snapToDevice hands its input coordinates back unchanged,
 * so the base class does no device snapping.
 */
using NCommon;

namespace FenbeDor
{
    class NAXRenderBackend
    {
        /// <summary>
        /// Discards the message; subclasses may override nothing here because log is not virtual.
        /// </summary>
        public void log(string pString)
        {
        }
        public NAXRenderBackend()
        {

        }

        virtual public void beginRenderPage(double pWidth,
                                            double pHeight)
        {
        }

        /// <summary>
        /// The base returns 0 as the page result.
        /// </summary>
        virtual public uint endRenderPage()
        {
            return 0;
        }

        virtual public void startVisualBrush(int pBrushID,
                                             doubleRect pViewBox,
                                             doubleRect pViewPort,
                                             int pTileMode)
        {
        }

        /// <summary>
        /// Both outputs are set to 0, because out parameters must be assigned before the method
        /// returns.
        /// </summary>
        virtual public void deviceToUser(out double pX,
                                        out double pY)
        {
            pX = 0;
            pY = 0;
        }

        virtual public void finalizeImage()
        {
        }

        virtual public void beginVisualBrush(int pBrushID,
                          doubleRect pViewBox,
                          doubleRect pViewPort,
                          int pTileMode)
        {

        }


        virtual public void endVisualBrush(int pBrushID,
                         doubleRect pViewBox,
                         doubleRect pViewPort,
                         int pTileMode)
        {
        }


        virtual public void generateText(double pWidth,
                       double pHeight)
        {
        }


        virtual public void setSize(double pWidth,
                  double pHeight)
        {
        }



        /// <summary>
        /// pIndex and pNumber give a stop's place among the stops of gradient pGradientID. The base
        /// ignores them all.
        /// </summary>
        virtual public void addColorStop(uint pGradientID,
                       uint pIndex,
                       uint pNumber,
                       double pOpacity,
                       double pOffset,
                       doubleColor pColor)
        {
        }


        /// <summary>
        /// Returns gradient handle 0; a caller passes such handles on to setFillPattern and the
        /// pattern methods.
        /// </summary>
        virtual public uint createLinearGradient(double x0,
                                         double y0,
                                         double x1,
                                         double y1,
                                         NAMatrix pPatternMatrix,
                                         int pSpreadMethod,
                                         double pOpacity)
        {
            return 0;
        }


        /// <summary>
        /// Like the linear case, the base returns handle 0 and records nothing.
        /// </summary>
        virtual public uint createRadialGradient(double cx0,
                                         double cy0,
                                         double radius0,
                                         double cx1,
                                         double cy1,
                                         double radius1,
                                         NAMatrix pPatternMatrix,
                                         int pSpreadMethod,
                                         double pOpacity)
        {
            return 0;
        }

        virtual public void setFillPattern(uint pPattern)
        {
        }


        /// <summary>
        /// Returns false, so callers see no fill pattern set even after setFillPattern.
        /// </summary>
        virtual public bool hasFillPattern()
        {
            return false;
        }


        virtual public void clipPreserve()
        {
        }
        /// <summary>
        /// A new NAMatrix is built on each call; nothing is stored for pPattern.
        /// </summary>
        virtual public NAMatrix getPatternMatrix(uint pPattern)
        {
            NAMatrix lMatrixRead = new NAMatrix();
            return lMatrixRead;
        }

        virtual public void resetClip()
        {
        }

        virtual public void popGroup()
        {
        }

        virtual public void mask(uint pMaskPattern)
        {
        }

        virtual public void fillPatternDone(uint pPattern)
        {
        }

        /// <summary>
        /// Returns 0 whatever pattern was set before.
        /// </summary>
        virtual public uint getFillPattern()
        {
            return 0;
        }


        /// <summary>
        /// Both distances come back as 0.
        /// </summary>
        virtual public void getMinimumVisibleDistance(out double x,
                                                        out double y)
        {
            x = 0;
            y = 0;
        }

        virtual public void transform(NAMatrix pAdapter)
        {
        }


        /// <summary>
        /// Returns true, so callers may issue arc and arcNegative even though the base versions
        /// draw nothing.
        /// </summary>
        virtual public bool supportsArcs()
        {
            return true;
        }


        /// <summary>
        /// A new NAMatrix is built on each call, so transform, rotate, scale and setMatrix have no
        /// effect on it.
        /// </summary>
        virtual public NAMatrix getCTM()
        {
            NAMatrix lMatrixRead = new NAMatrix();
            return lMatrixRead;
        }

        virtual public void rotate(double pAngleInRadials)
        {
        }

        virtual public void scale(double pScaleX,
                                    double pScaleY)
        {
        }


        virtual public void paintGroup(double pOpacity)
        {
        }


        virtual public void setFillColor(doubleColor pColor)
        {
        }

        virtual public void setStrokeColor(doubleColor pColor)
        {
        }

        virtual public void fillPreserve()
        {
        }

        virtual public void close()
        {
        }

        virtual public void saveState()
        {
        }

        virtual public void restoreState()
        {
        }


        virtual public void setMatrix(NAMatrix pAdapter)
        {
        }


        virtual public void setFillRule(ZeroWindingRuleType pType)
        {
        }


        virtual public void startGroup()
        {
        }

        virtual
        public void doClip()
        {
        }


        virtual public void setStrokeThickness(double pValue)
        {
        }

        /// <summary>
        /// Both coordinates come back as 0, whatever path calls were made before.
        /// </summary>
        virtual public void getCurrentPoint(out double pX,
                              out double pY)
        {
            pX = 0;
            pY = 0;
        }



        /// <summary>
        /// pRect is not an out parameter, and the base leaves it untouched.
        /// </summary>
        virtual public void getBoundingBox(doubleRect pRect)
        {

        }
        virtual
        public void curveTo(double x1, double y1,
                  double x2, double y2, double x3, double y3)
        {
        }

        virtual public void relativeCurveTo(double x1, double y1,
                          double x2, double y2,
                          double x3, double y3)
        {
        }

        /// <summary>
        /// Returns pattern handle 0 and ignores the image, view box, viewport and tile mode.
        /// </summary>
        virtual public uint createPatternFromImage(NAImageBase pImageBase,
                              doubleRect pViewbox,
                              doubleRect pViewport,
                              int pTileMode,
                              uint pImage)
        {
            return 0;
        }

        /// <summary>
        /// Returns image handle 0; the stride, buffer and pixel format are ignored.
        /// </summary>
        virtual public uint createImage(NAImageBase pImageBase,
                              uint lStride,
                             byte[] lImageBuffer,
                             PixelFormat lCairoFormat)
        {
            return 0;
        }


        virtual public void setTileMode(uint pImagePatternInt, int pTileMode)
        {
        }


        virtual
        public void arc(NAMatrix pMatrix, double xc, double yc,
                  double radius, double angle1, double angle2)
        {

        }

        virtual public bool getPDFA()
        {
            return false;
        }


        virtual public void arcNegative(NAMatrix pMatrix,
                          double xc,
                          double yc,
                          double radius,
                          double angle1,
                          double angle2)
        {
        }
        virtual public void newPath()
        {
        }

        /// <summary>
        /// Passes the input point through unchanged, so the output equals (pXIn, pYIn).
        /// </summary>
        virtual public void snapToDevice(double pXIn,
                                       double pYIn,
                                       out double pX,
                                       out double pY)
        {
            pX = pXIn;
            pY = pYIn;
        }
        virtual public void doRectangle(double px,
                              double py,
                              double w,
                              double h)
        {

        }
        virtual public void closePath()
        {
        }
        virtual public void clip()
        {
        }
        virtual public void lineTo(double x,
                       double y)
        {
        }
        virtual public void showGlyphs(NVector<glyphType> pGlyphs, string pString, bool pIsSideWays)
        {
        }
        virtual public void translate(double x,
                                        double y)
        {
        }
        virtual public void setFontFace(NAXFontFile pFontFile,
                                        double pFontSize)
        {
        }

        virtual public void relativeLineTo(double x,
                             double y)
        {

        }

        virtual public void moveTo(double x,
                                   double y)
        {
        }
        virtual public void moveToRelative(double x,
                                  double y)
        {
        }

        virtual public void setMiterLimit(double pMiterLimit)
        {
        }

        virtual public void setLineWidth(double pLineWidth)
        {
        }


        virtual public void setLineCap(int pLineCap)
        {
        }

        /// <summary>
        /// Returns 0 and does not change the pattern.
        /// </summary>
        virtual public uint patternSetMatrix(uint pPattern,
                                      NAMatrix pMatrix)
        {
            return 0;
        }

        virtual public void setLineJoin(int pJoinType)
        {
        }

        virtual public void glyphPath(glyphType pGlyph)
        {
        }

        virtual public void stroke()
        {
        }


        virtual public void glyphPath(NVector<glyphType> pGlyphs)
        {
        }

        virtual public void setDashCap(int pDashCap)
        {
        }
        /// <summary>
        /// The dash count comes in apart from the array, so a subclass must not assume it matches
        /// the length of lDashes.
        /// </summary>
        virtual public void setDashes(double[] lDashes, uint lNumberOfDashes, double pOffset)
        {
        }

        /// <summary>
        /// pPathOnStateIsEmpty is passed on to subclasses; the base ignores it.
        /// </summary>
        virtual public void strokePreserve(bool pPathOnStateIsEmpty)
        {
        }
    };
}
