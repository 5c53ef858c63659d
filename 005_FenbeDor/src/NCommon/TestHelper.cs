/*
 * Runs test functions that write output files, then compares each output with a stored reference
 * file while ignoring white space. RunTest and RunTest2File build an output name from the
 * delegate's method name, invoke the test, and pass that name to check. check opens the name under
 * ../output/ and ../reference/ and prints the result. Any exception from a test is caught and
 * printed, so the caller can keep running further tests. isDifferent runs the same comparison on
 * two given paths but prints no verdict.
 */
using System;
using System.IO;
using System.Text;

namespace NCommon
{
internal class TestHelper
{
    internal delegate void test_to_file(string pIn, string pOut);
    internal delegate void test_to_stream(NOutputStream os);

    //  ==================================================================================
    // Check outputs
    //  ==================================================================================
    public static bool isWhite(int x) {
        // Space, tab, line feed and carriage return count as white space; -1 (end of stream) does
        // not, so the skip loops stop there.
        return x == 32 || x == 9 || x == 10 || x == 13;
    }
    // Returns true when the two files differ (ignoring white space)
    public static bool isDifferent(string lOutFile, string lRefFile) {
        FileStream os;
        try {
            os = File.OpenRead(lOutFile);
        } catch(FileNotFoundException) {
            Console.WriteLine( "\tcheck: cannot open output file" );
            // A missing output file counts as a difference; only FileNotFoundException is caught
            // here, so other open errors reach the caller.
            return true;
        }
        FileStream rs;
        try {
            rs = File.OpenRead(lRefFile);
        } catch(FileNotFoundException) {
            Console.Write( "\tcheck: cannot open reference file:");
            Console.WriteLine (lRefFile);
            os.Close();
            return true;
        }

        int ro = 0;
        int rr = 0;
        // Each pass skips white space in both streams, then compares the next significant byte.
        // The loop ends at the first mismatch or when both streams return -1, so "a b\n" and "ab"
        // compare equal.
        do {
            ro = os.ReadByte();
            while(isWhite(ro) && ro > -1)
                ro = os.ReadByte();

            rr = rs.ReadByte();
            while(isWhite(rr) && rr > -1)
                rr = rs.ReadByte();
        } while( ro == rr && ro > -1);

        os.Close();
        rs.Close();

        // If one file runs out first, its -1 differs from the other's byte, so a shorter file is
        // reported as different.
        if(ro != rr)
            return true;
        return false;
    }
    // Returns true when the test output matches the expected output
    public static bool check(string pOut) {
        string bout = "../output/";
          bout += pOut;
        FileStream os;
        try {
            os = File.OpenRead(bout);
        } catch(FileNotFoundException) {
            Console.WriteLine( "\tcheck: cannot open output file" );
            return false;
        }
        string bref = "../reference/";
          bref += pOut;
        FileStream rs;
        try {
            rs = File.OpenRead(bref);
        } catch(FileNotFoundException) {
            Console.Write( "\tcheck: cannot open reference file:");
            Console.WriteLine (bref);
            os.Close();
            return false;
        }

        int ro = 0;
        int rr = 0;
        do {
            ro = os.ReadByte();
            while(isWhite(ro) && ro > -1)
                ro = os.ReadByte();

            rr = rs.ReadByte();
            while(isWhite(rr) && rr > -1)
                rr = rs.ReadByte();
        } while( ro == rr && ro > -1);

        os.Close();
        rs.Close();

        if(ro != rr) {
            Console.WriteLine( "\tcheck: >>>>> DIFFERENCE <<<<<" );
            return false;
        }
        Console.WriteLine( "\tcheck: OK" );
        return true;
    }

    public static void testWrite(FileStream os, string lMessage) {
        // Flush is needed because the writer is discarded without being closed, so buffered text
        // would otherwise never reach os.
        System.IO.StreamWriter ss = new StreamWriter( os, Encoding.Default );
        ss.Write( lMessage );
        ss.Flush();
    }
    public static void testWriteLine(FileStream os, string lMessage) {
        System.IO.StreamWriter ss = new StreamWriter( os, Encoding.Default );
        ss.WriteLine( lMessage );
        ss.Flush();
    }

    //  ==================================================================================
    // Head function
    //  ==================================================================================
    public static void RunTest( test_to_stream lFunc) {
        try
        {
            string lFuncName = lFunc.Method.Name;
            // The first five characters are dropped, e.g. "test_Foo" becomes "Foo". A name shorter
            // than five characters throws, and the catch below prints that.
            lFuncName = lFuncName.Substring( 5 );
            Console.WriteLine( "== " + lFuncName );

            // The using block closes the written file before check reads it.
            using (BinaryWriter writer = new BinaryWriter(File.Open(lFuncName+".out", FileMode.Create))) {
                NCommon.NOutputStream ss = new NCommon.NOutputStream();
                ss.setStream( writer );
                lFunc( ss ); // Invoke delegate
                writer.Close();
            }
            // The result of check is not used; check itself prints OK or DIFFERENCE.
            check(lFuncName+".out");
        }
        catch(System.Exception ex)
        {
            System.Console.WriteLine( "EXCEPTION: " + ex.ToString() );
        }
    }
    public static void RunTest2File( test_to_file pFunc, string pFileName) {
        try
        {
            string lFuncName = pFunc.Method.Name;
            lFuncName = lFuncName.Substring( 5 );
            Console.WriteLine( "== " + lFuncName + "[" + pFileName + "]");

            // The test gets the input name and an output name of the form Foo_a.pdf, which check
            // then looks up.
            pFunc(pFileName, lFuncName+"_"+pFileName);
            check(lFuncName+"_"+pFileName);
        }
        catch(System.Exception ex)
        {
            System.Console.WriteLine( "EXCEPTION: " + ex.ToString() );
        }
    }
} // class TestHelper {

} // namespace NCommon {
