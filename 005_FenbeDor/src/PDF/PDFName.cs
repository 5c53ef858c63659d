namespace PDF;

using NCommon;

/// <summary>
/// Name token read from a PDF buffer; it holds its own navigator copy, taken at initialize.
/// </summary>
class PDFName
{
    public PDFNavigator mNavigator;

    public void initialize(PDFNavigator pBuffer)
    {
        mNavigator = new PDFNavigator();
        mNavigator.initWithNavigator(pBuffer);
    }

    public bool isEqualTo(string pArgument)
    {
        PDFNavigator vNavigator = new PDFNavigator();
        // This assignment drops the new navigator and shares mNavigator, so skipWhites moves the
        // stored cursor too.
        vNavigator = mNavigator;
        vNavigator.skipWhites();
        return vNavigator.peekName(pArgument);
    }

    public string getName()
    {
        PDFNavigator vNavigator = new PDFNavigator();
        vNavigator = mNavigator;
        vNavigator.skipWhites();
        // The cursor is saved so that asString can read back from the start of the name once
        // advanceName has checked it.
        int vTempCursor = vNavigator.mCursor;
        if (vNavigator.advanceName()) {
            vNavigator.mCursor = vTempCursor;
            string vRet = vNavigator.asString();
            NStringAdapter vAdapter = new NStringAdapter();
            vAdapter.mString = vRet;
            // Skips the first character of the token (the slash of a PDF name); if the name cannot
            // be read, an empty string is returned.
            vAdapter = vAdapter.substr(1, vRet.Length);
            return vAdapter.mString;

        }
        return "";
    }
}
