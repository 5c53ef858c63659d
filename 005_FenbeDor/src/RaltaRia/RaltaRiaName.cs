namespace RaltaRia;

using NCommon;

/// <summary>
/// Name token read from a PDF buffer; it holds its own navigator copy, taken at initialize.
/// </summary>
class RaltaRiaName
{
    public RaltaRiaNavigator mNavigator;

    public void initialize(RaltaRiaNavigator pBuffer)
    {
        mNavigator = new RaltaRiaNavigator();
        mNavigator.initWithNavigator(pBuffer);
    }

    public bool isEqualTo(string pArgument)
    {
        RaltaRiaNavigator vNavigator = new RaltaRiaNavigator();
        // This assignment drops the new navigator and shares mNavigator, so skipWhites moves the
        // stored cursor too.
        vNavigator = mNavigator;
        vNavigator.skipWhites();
        return vNavigator.peekName(pArgument);
    }

    public string getName()
    {
        RaltaRiaNavigator vNavigator = new RaltaRiaNavigator();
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
