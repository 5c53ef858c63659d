/*
 * Treats one canvas element as a note. createNote adds a uniquely named child canvas with opacity
 * 0.7, and the constructor draws an outline path with a two-stop gradient fill when that canvas
 * has no path yet. The note's position is kept only in the path data: getPosition parses it back,
 * and setPosition rewrites the path and the gradient end point, then lays the text out again. The
 * text lives in Glyphs children of the canvas; setText replaces all of them and getText joins them
 * back. removeSelf and moveNoteToTop work through the parent element, finding this canvas among
 * its siblings by navigator ID.
 */
using System;
using NCommon;
using RalleRio;

namespace FenbeDor
{
    class NANote
    {
        /// <summary>
        /// Canvas holding this note's path and glyphs. moveNoteToTop reassigns it, so later calls
        /// act on the moved element.
        /// </summary>
        public NAXCanvas mCanvas;

        public NANote(NAXCanvas pCanvas)
        {
            mCanvas = pCanvas;
            // Only a canvas without any Path gets a new outline, so wrapping a canvas that already
            // has a note drawing leaves that drawing as it is.
            if (mCanvas.getNumPath() == 0)
            {
                NAXPath path = mCanvas.createPath(0);

                NStringStream data = new NStringStream();
                // The first outline starts at a default-constructed point; setPosition later moves
                // it by rewriting the whole path data.
                doublePoint position = new doublePoint();

                data.write("M ");
                data.write(position.x);
                data.write(" ");
                data.write(position.y);

                // Relative path commands for the note shape. setPosition writes the same string,
                // so both places must change together or a moved note changes shape.
                data.write(" l 155.244,0 c -4.2,131.47 -4.2,131.47 3.5,154.55 c -48.25,2.8 -93.01,5.59 -158.74,0.7 c 4.2,-28.67 0,-155.25 0,-155.25");

                path.setData(data.getUTF8String());
                NAXCP_Brush fill = path.createPathFill(0);
                NAXLinearGradientBrush lBrush = fill.createLinearGradientBrush(0);

                // The gradient runs straight down in absolute coordinates from the start point to
                // 150 units below it, e.g. from 0,0 to 0,150.
                NStringStream startPoint = new NStringStream();
                startPoint.write(position.x);
                startPoint.write(",");
                startPoint.write(position.y);
                String startPointString = startPoint.getUTF8String();

                NStringStream endPoint = new NStringStream();
                endPoint.write(position.x);
                endPoint.write(",");
                endPoint.write(position.y + 150);
                String endPointString = endPoint.getUTF8String();

                NAXMappingMode mode = new NAXMappingMode(NAXMappingMode.NAXMappingModeType.Absolute);

                lBrush.intialize(mode, startPointString, endPointString);

                NAXCP_GradientStops gStops = lBrush.createLinearGradientBrushGradientStops(0);
                gStops.intialize();

                // Two stops, at offsets 0 and 1, set the colors at the gradient's start and end
                // points.
                NAXGradientStop gStop = gStops.createGradientStop(0);

                String startColor = "#FFF0F080";
                gStop.setColor(startColor);
                gStop.setOffset(0);

                gStop = gStops.createGradientStop(1);
                String endColor = "#FFFFFF00";
                gStop.setColor(endColor);
                gStop.setOffset(1);
            }
        }

        ~NANote()
        {
        }

        public static NANote createNote(NAXCanvas pNoteCanvas)
        {
            // Each retry appends another random suffix to the name built so far. A collision
            // therefore makes the name longer ("marker" + r1, then "marker" + r1 + r2) until no
            // child canvas of pNoteCanvas carries it.
            String markerName = "marker";

            UInt32 canvases = pNoteCanvas.getNumCanvas();
            
            Boolean exists = true;

            while (exists)
            {
                exists = false;

                markerName += NTools.getRandomString();

                for (UInt32 i = 0; i < canvases; ++i)
                {
                    NAXCanvas canvas = pNoteCanvas.getCanvas(i);
                    // Unnamed canvases are skipped, because getName throws when the Name attribute
                    // is absent.
                    if(canvas.hasName() && (canvas.getName() == markerName))
                    {
                        exists = true;
                        break;
                    }
                }
            }

            // The note canvas goes in as the first child, and the NANote constructor then adds its
            // outline, since the new canvas has no path.
            NAXCanvas result = pNoteCanvas.createCanvas(0);
            result.intialize();

            result.setOpacity(0.7);
            result.setName(markerName);

            NANote note = new NANote(result);
            return note;
        }

        public void setPosition(doublePoint pPoint)
        {
            // Assumes the outline is the canvas's first Path; getPath throws if there is none.
            NAXPath path = mCanvas.getPath(0);

            NStringStream data = new NStringStream();

            // Rebuilds the path data as a move-to pPoint followed by the unchanged relative shape,
            // which moves the outline without resizing it.
            data.write("M ");
            data.write( pPoint.x );
            data.write(",");
            data.write( pPoint.y );

            data.write(" l 155.244,0 c -4.2,131.47 -4.2,131.47 3.5,154.55 c -48.25,2.8 -93.01,5.59 -158.74,0.7 c 4.2,-28.67 0,-155.25 0,-155.25");
            
            String pathData = data.getUTF8String();
            path.setData(pathData);
            
            NAXCP_Brush fill = path.getPathFill(0);
            NAXLinearGradientBrush lBrush = fill.getLinearGradientBrush(0);

            NStringStream startPointStream = new NStringStream();
            startPointStream.write(pPoint.x);
            startPointStream.write(",");
            startPointStream.write(pPoint.y);
            String startPointString = startPointStream.getUTF8String();

            // The gradient end point becomes pPoint shifted 150 down, matching the offset used in
            // the constructor.
            NStringStream endPointStream = new NStringStream();
            endPointStream.write(pPoint.x);
            endPointStream.write(",");
            endPointStream.write(pPoint.y + 150);
            String endPointString = endPointStream.getUTF8String();
            lBrush.setEndPoint(endPointString);

            // Lays the current text out again, because setText places the glyphs from getPosition,
            // which now reads the new point.
            setText(getText());
        }

        public UInt32 getWrapPosition(String pText)
        {
            NStringAdapter stringAdapter = new NStringAdapter();
            stringAdapter.initWithString(pText);

            // Returns the full length of pText, so setText takes all remaining text as one line;
            // for "hello" it returns 5.
            return (UInt32)stringAdapter.length();
        }

        public void setText(String pText)
        {
            NAXCanvas canvas = mCanvas;
            // Walks the children from the last index down, so each deletion leaves the lower
            // indices still to be visited unchanged. With no children, 0 - 1 wraps to
            // UInt32.MaxValue and the loop does not run.
            UInt32 num = canvas.getNumChilds() - 1;
            for(; num != UInt32.MaxValue; --num)
            {
                NAXBase child = canvas.getChild(num);
                if(child.mType == DravoTiaObjects.NXType.xGlyphs)
                {
                    canvas.deleteGlyphs(num);
                }
            }

            // Glyphs are inserted from child position 1 onward, after the outline path at position
            // 0.
            num = 1;

            NStringAdapter StringObject = new NStringAdapter();
            StringObject.initWithString(pText);
            
            UInt32 wrapPosition = getWrapPosition( StringObject.mString );
            doublePoint lastPosition = getPosition();
            
            // Each pass cuts off the first wrapPosition characters as one line. For "hello" that
            // gives the line "hello" and an empty remainder, which ends the loop. An empty pText
            // creates no Glyphs.
            while(StringObject.mString != "")
            {
                NStringAdapter line = new NStringAdapter();
                line = StringObject.substr(0, (Int32)wrapPosition);
                StringObject = StringObject.substr((Int32)wrapPosition, (Int32)(StringObject.length() - wrapPosition));

                wrapPosition = getWrapPosition( StringObject.mString);

                NAXGlyphs glyphs = canvas.createGlyphs(num++);
                // Each line uses font size 12, inset 10 right of and 15 below the note position;
                // every further line is drawn 11 units lower.
                glyphs.intialize(12, "/Resources/Fonts/DravoTiaNotesFont.ttf", lastPosition.x + 10, lastPosition.y + 15);
                
                String fill = "#FF000000";
                glyphs.setFill(fill);

                glyphs.setUnicodeString(line.mString);

                lastPosition.y += 11;
            }
        }

        public String getText()
        {
            NAXCanvas canvas = mCanvas;
            // Counts down from the last Glyphs and prepends each string, so the joined text comes
            // out in document order. With no Glyphs the index wraps to UInt32.MaxValue at once and
            // "" is returned.
            UInt32 num = canvas.getNumGlyphs() - 1;
            String text = "";
            for(; num != UInt32.MaxValue; --num)
            {
                NAXGlyphs glyphs = canvas.getGlyphs(num);

                String unicodeString = glyphs.getUnicodeString();
                text = unicodeString + text;
            }
            return text;
        }

        public doublePoint getPosition()
        {
            NAXPath path = mCanvas.getPath(0);

            String data = path.getData();
            NAXPathAdapter adapter = new NAXPathAdapter(data);
            doublePoint result = new doublePoint();
            // The point is read only when the adapter's leading ID matches; otherwise the
            // default-constructed point is returned.
            if (adapter.getID() == 77)
            {
                adapter.getPoint(out result.x, out result.y);
            }
            
            return result;
        }

        public void removeSelf()
        {
            NAXCanvas canvas = mCanvas;
            RalleRio.XMLNavigator nav = canvas.mNav;

            // Does nothing if there is no parent or no child has a matching ID. deleteCanvas
            // receives i, the position among all of the parent's children.
            if (nav.toParent())
            {
                NAXCanvas parent = new NAXCanvas(nav);
                for (uint i = 0; i < parent.getNumChilds(); ++i)
                {
                    NAXCanvas child = new NAXCanvas(parent.getChild(i).mNav);
                    if (child.mNav.getCurrentID() == canvas.mNav.getCurrentID())
                    {
                        parent.deleteCanvas(i);
                        return;
                    }
                }
            }
        }

        public void moveNoteToTop()
        {
            NAXCanvas canvas = mCanvas;
            RalleRio.XMLNavigator nav = canvas.mNav;

            if (nav.toParent())
            {
                NAXCanvas parent = new NAXCanvas(nav);
                for (uint i = 0; i < parent.getNumChilds(); ++i)
                {
                    NAXCanvas child = new NAXCanvas(parent.getChild(i).mNav);
                    if (child.mNav.getCurrentID() == canvas.mNav.getCurrentID())
                    {
                        // Moves the matching child to the last child position. mCanvas is then
                        // fetched again from the parent instead of keeping the old wrapper.
                        parent.mNav.moveChildToBottom(i);
                        mCanvas = parent.getCanvas(parent.getNumChilds() - 1);
                        return;
                    }
                }
            }

        }

    }
}
