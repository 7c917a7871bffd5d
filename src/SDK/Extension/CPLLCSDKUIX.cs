/*
 * Produces the fixed pieces of the UI definition XML. A well-formed definition joins them in this
 * order: header, page begin, button group begin, buttons, group end, page end, footer. Only the
 * page title is XML-escaped here.
 */
using System;
using System.Security;

namespace SOLNOTEC.SDK.Extension
{
    /// <summary>
    /// Holds a button's default text and UI text; the text also names its sequence action, and the
    /// UI text describes its event.
    /// </summary>
    public class CPLLCSDKUIXButton
    {
        public string text;
        public string uiText;
        public bool noAttributes;
    }

    /// <summary>
    /// Pieces that together give one XML UI definition; the ints are indents.
    /// </summary>
    public static class CPLLCSDKUIX
    {
        public static string uiHeader(bool home, bool room, bool click = false, bool tileOnly = false, bool flag = false)
        {
            // String.Format writes the booleans as True or False, giving for example home="True".
            return String.Format(RES.UIXHDR, home, room, click, tileOnly);
        }

        public static string uiPageBegin(string title, bool flag)
        {
            return String.Format(RES.UIXPGB, SecurityElement.Escape(title));
        }

        public static string uiButtonGroupBegin(int indent)
        {
            return new string(' ', indent) + RES.UIXGRB;
        }

        public static string uiButtonGroupEnd(int indent)
        {
            return new string(' ', indent) + RES.UIXGRE;
        }

        public static string uiPageEnd()
        {
            return RES.UIXPGE;
        }

        public static string uiFooter(string text)
        {
            return text + RES.UIXFTR;
        }
    }
}
