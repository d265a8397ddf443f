/*
 * Holds one string constant per icon glyph. Each is a single UTF-16 character in the Unicode
 * Private Use Area (U+E000 to U+F8FF), so it shows as an icon only when rendered in a font that
 * defines glyphs at those code points. The code points run in consecutive order from U+E900 to
 * U+E957, 88 values with no gaps. Their names and order match IconFontEnum from AzBack onward.
 */
using System.Collections.Generic;

namespace AlneTra.Fonts
{
    public static class NebulaIconFont
    {
        /// <summary>
        /// These are C# const values, so the compiler copies them into every assembly that reads
        /// them. If you change a code point, rebuild every assembly that uses it, or it keeps the
        /// old character.
        /// </summary>
        public const string AzBack = "\ue900";
        public const string AzExit = "\ue901";
        public const string AzLocation = "\ue902";
        public const string AzCampaigns = "\ue903";
        public const string AzBrand = "\ue904";
        public const string AzQR = "\ue905";
        public const string AzSupport = "\ue906";
        public const string AzNotification = "\ue907";
        public const string AzClose = "\ue908";
        /// <summary>
        /// Account continues the sequence right after AzClose (U+E908). Similar names here, such as
        /// Back and AzBack or Home and Home1, still map to different code points.
        /// </summary>
        public const string Account = "\ue909";
        public const string Add = "\ue90a";
        public const string Album = "\ue90b";
        public const string ArrowRight = "\ue90c";
        public const string Attach = "\ue90d";
        public const string Audio = "\ue90e";
        public const string Back = "\ue90f";
        public const string Bell = "\ue910";
        public const string BookmarkFill = "\ue911";
        public const string Bookmark_Line = "\ue912";
        public const string BurgerMenu = "\ue913";
        public const string Calendar = "\ue914";
        public const string Cart = "\ue915";
        public const string Cartwaiting = "\ue916";
        public const string Category = "\ue917";
        public const string ChangePassword = "\ue918";
        public const string Close = "\ue919";
        public const string ContactFill = "\ue91a";
        public const string Delete = "\ue91b";
        public const string Delivered = "\ue91c";
        public const string Document = "\ue91d";
        public const string Dropdown = "\ue91e";
        public const string Edit = "\ue91f";
        public const string Error = "\ue920";
        public const string FAQs = "\ue921";
        public const string Facebook = "\ue922";
        public const string Facebook1 = "\ue923";
        public const string Fav = "\ue924";
        public const string Favourite = "\ue925";
        public const string Filter = "\ue926";
        public const string Flashsale = "\ue927";
        public const string Group = "\ue928";
        public const string Help = "\ue929";
        public const string Hide = "\ue92a";
        public const string Home = "\ue92b";
        public const string Image = "\ue92c";
        public const string LinkAccount = "\ue92d";
        public const string List = "\ue92e";
        public const string Logout = "\ue92f";
        public const string Mail = "\ue930";
        public const string MapPin = "\ue931";
        public const string Merchant = "\ue932";
        public const string Message = "\ue933";
        public const string More = "\ue934";
        public const string More1 = "\ue935";
        public const string Music = "\ue936";
        public const string MyOrders = "\ue937";
        public const string NewMessage = "\ue938";
        public const string Next = "\ue939";
        public const string Offer = "\ue93a";
        public const string Ok = "\ue93b";
        public const string Packed = "\ue93c";
        public const string PaymentFailed = "\ue93d";
        public const string Phone = "\ue93e";
        public const string PhoneFill = "\ue93f";
        public const string Photo = "\ue940";
        public const string Photo1 = "\ue941";
        public const string PrivacyPolicy = "\ue942";
        public const string Rating = "\ue943";
        public const string Rating1 = "\ue944";
        public const string Search = "\ue945";
        public const string Send = "\ue946";
        public const string Sent = "\ue947";
        public const string Setting = "\ue948";
        public const string Share = "\ue949";
        public const string Shipped = "\ue94a";
        public const string Show = "\ue94b";
        public const string Sort = "\ue94c";
        public const string Termsofservice = "\ue94d";
        public const string UpArrow = "\ue94e";
        public const string VideoFill = "\ue94f";
        public const string VideoLine = "\ue950";
        public const string Viewed = "\ue951";
        public const string Whatsapp = "\ue952";
        public const string Food = "\ue953";
        public const string Home1 = "\ue954";
        public const string Qrcode = "\ue955";
        public const string User = "\ue956";
        /// <summary>
        /// Wallet is the last constant. A new glyph added here would take U+E958 to keep the
        /// sequence, and would need an IconFontEnum member placed in the same position.
        /// </summary>
        public const string Wallet = "\ue957";
    }
}
