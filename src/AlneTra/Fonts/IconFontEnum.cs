using System.Collections.Generic;

namespace AlneTra.Fonts
{
    public enum IconFontEnum
    {
        /// <summary>
        /// None is the default value of an uninitialized field and has no matching glyph constant.
        /// </summary>
        None = 0,

        AzBack,
        AzExit,
        AzLocation,
        AzCampaigns,
        AzBrand,
        AzQR,
        AzSupport,
        AzNotification,
        AzClose,

        /// <summary>
        /// Numbering carries on without a gap after AzClose = 9, so Account is 10.
        /// </summary>
        Account,
        Add,
        Album,
        ArrowRight,
        Attach,
        Audio,
        Back,
        Bell,
        BookmarkFill,
        Bookmark_Line,
        BurgerMenu,
        Calendar,
        Cart,
        Cartwaiting,
        Category,
        ChangePassword,
        Close,
        ContactFill,
        Delete,
        Delivered,
        Document,
        Dropdown,
        Edit,
        Error,
        FAQs,
        Facebook,
        Facebook1,
        Fav,
        Favourite,
        Filter,
        Flashsale,
        Group,
        Help,
        Hide,
        Home,
        Image,
        LinkAccount,
        List,
        Logout,
        Mail,
        MapPin,
        Merchant,
        Message,
        More,
        More1,
        Music,
        MyOrders,
        NewMessage,
        Next,
        Offer,
        Ok,
        Packed,
        PaymentFailed,
        Phone,
        PhoneFill,
        Photo,
        Photo1,
        PrivacyPolicy,
        Rating,
        Rating1,
        Search,
        Send,
        Sent,
        Setting,
        Share,
        Shipped,
        Show,
        Sort,
        Termsofservice,
        UpArrow,
        VideoFill,
        VideoLine,
        Viewed,
        Whatsapp,
        Food,
        Home1,
        Qrcode,
        User,
        Wallet
    }
}
